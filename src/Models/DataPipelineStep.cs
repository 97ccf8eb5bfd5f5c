/*
 * A single node of a pipeline; deriving from Entity lets typed per-step settings be stored on it
 * through DataPipelineStepSettings.
 */
using System;
using OrchardCore.Entities;

namespace OrchardCore.DataPipelines.Models;

public sealed class DataPipelineStep : Entity
{
    public string StepId { get; set; }

    public string Type { get; set; }

    public string Title { get; set; }

    public int X { get; set; }

    public int Y { get; set; }
}

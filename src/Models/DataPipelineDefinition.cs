/*
 * Describes a pipeline as a flat list of steps plus the connections between their ports; FindStep
 * looks a step up by its identifier.
 */
using System.Collections.Generic;
using System.Linq;

namespace OrchardCore.DataPipelines.Models;

public sealed class DataPipelineDefinition
{
    public List<DataPipelineStep> Steps { get; set; } = [];

    public List<DataPipelineConnection> Connections { get; set; } = [];

    /// <summary>
    /// A null or empty id returns null without scanning; if two steps share an id, the first one in
    /// Steps wins.
    /// </summary>
    public DataPipelineStep FindStep(string stepId)
        => string.IsNullOrEmpty(stepId)
            ? null
            : Steps.FirstOrDefault(step => step.StepId == stepId);
}

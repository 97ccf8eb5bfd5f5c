/*
 * Holds a log message from a run, tied to a step by StepId, with its level and UTC time.
 */
using System;
using Microsoft.Extensions.Logging;

namespace OrchardCore.DataPipelines.Steps;

public sealed class DataPipelineLogEntry
{
    public string StepId { get; set; }

    public LogLevel Level { get; set; }

    public string Message { get; set; }

    public DateTime CreatedUtc { get; set; }
}

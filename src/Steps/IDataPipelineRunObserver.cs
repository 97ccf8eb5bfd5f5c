/*
 * Receives progress from a pipeline run: when each step starts and finishes, and log entries along
 * the way.
 */
using System;
using OrchardCore.DataPipelines.Models;

namespace OrchardCore.DataPipelines.Steps;

public interface IDataPipelineRunObserver
{
    void StepStarted(DataPipelineStep step, DataPipelineStepMetrics metrics);

    /// <summary>
    /// Status carries the step's outcome; error is a separate argument for the failure detail.
    /// </summary>
    void StepCompleted(DataPipelineStep step, DataPipelineStepStatus status, Exception error);

    void Log(DataPipelineLogEntry entry);
}

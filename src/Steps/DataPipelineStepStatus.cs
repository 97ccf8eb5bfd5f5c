/*
 * Lists the states of a single step within a run, including Skipped alongside the run-level
 * outcomes.
 */
namespace OrchardCore.DataPipelines.Steps;

public enum DataPipelineStepStatus
{
    Pending,
    Running,
    Succeeded,
    Failed,
    Cancelled,
    Skipped,
}

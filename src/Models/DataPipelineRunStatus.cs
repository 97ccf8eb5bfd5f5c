/*
 * Lists the states a whole pipeline run can be in, from queued to a final outcome.
 */
namespace OrchardCore.DataPipelines.Models;

public enum DataPipelineRunStatus
{
    Queued,
    Running,
    Succeeded,
    Failed,
    Cancelled,
}

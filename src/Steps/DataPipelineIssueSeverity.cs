/*
 * Ranks issues found in a pipeline as either warnings or errors.
 */
namespace OrchardCore.DataPipelines.Steps;

public enum DataPipelineIssueSeverity
{
    Warning,
    Error,
}

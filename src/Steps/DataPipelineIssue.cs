/*
 * Holds one problem found while describing a step, with its severity.
 */
namespace OrchardCore.DataPipelines.Steps;

public sealed class DataPipelineIssue
{
    public DataPipelineIssueSeverity Severity { get; set; }

    public string Message { get; set; }
}

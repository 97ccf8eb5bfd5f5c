namespace OrchardCore.DataPipelines.Steps;

/// <summary>
/// A problem that a step type reports when it describes a step.
/// </summary>
public sealed class DataPipelineIssue
{
    public DataPipelineIssueSeverity Severity { get; set; }

    public string Message { get; set; }
}

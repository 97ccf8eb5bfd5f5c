namespace OrchardCore.DataPipelines.Steps;

/// <summary>
/// Counts of the records and files that a step has handled.
/// </summary>
public sealed class DataPipelineStepMetrics
{
    public long Records { get; set; }

    public long Files { get; set; }
}

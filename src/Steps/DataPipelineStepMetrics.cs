/*
 * Holds 64-bit counts of the records and files recorded for a step.
 */
namespace OrchardCore.DataPipelines.Steps;

public sealed class DataPipelineStepMetrics
{
    public long Records { get; set; }

    public long Files { get; set; }
}

/*
 * Distinguishes ports that carry records from ports that carry files.
 */
namespace OrchardCore.DataPipelines.Steps;

public enum DataPipelinePortKind
{
    Records,
    Files,
}

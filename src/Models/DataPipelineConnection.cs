/*
 * Joins a port on a source step to a port on a target step, naming each step by its StepId and
 * each port by name.
 */
namespace OrchardCore.DataPipelines.Models;

public sealed class DataPipelineConnection
{
    public string SourceStepId { get; set; }

    public string SourcePort { get; set; }

    public string TargetStepId { get; set; }

    public string TargetPort { get; set; }
}

namespace OrchardCore.DataPipelines.Steps;

/// <summary>
/// An input or output of a step; connections refer to it by Name.
/// </summary>
public sealed class DataPipelinePort
{
    public string Name { get; set; }

    public DataPipelinePortKind Kind { get; set; }
}

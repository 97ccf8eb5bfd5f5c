/*
 * Holds the feature identifiers for the data pipelines module and its core feature.
 */
namespace OrchardCore.DataPipelines;

public static class DataPipelinesConstants
{
    public const string FeatureId = "OrchardCore.DataPipelines";
    public const string CoreFeatureId = "OrchardCore.DataPipelines.Core";
}

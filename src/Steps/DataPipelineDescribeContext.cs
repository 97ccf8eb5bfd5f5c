/*
 * Passes a step and its pipeline to a step type's DescribeAsync, which adds any problems to
 * Issues.
 */
using System.Collections.Generic;
using OrchardCore.DataPipelines.Models;

namespace OrchardCore.DataPipelines.Steps;

public sealed class DataPipelineDescribeContext
{
    public DataPipelineDefinition Definition { get; set; }

    public DataPipelineStep Step { get; set; }

    public List<DataPipelineIssue> Issues { get; set; } = [];
}

/*
 * Passes to a step type's ExecuteAsync the step, its pipeline, the metrics to fill in, the run's
 * observer and the token that cancels it.
 */
using System.Threading;
using OrchardCore.DataPipelines.Models;

namespace OrchardCore.DataPipelines.Steps;

public sealed class DataPipelineStepContext
{
    public DataPipelineDefinition Definition { get; set; }

    public DataPipelineStep Step { get; set; }

    public DataPipelineStepMetrics Metrics { get; set; }

    public IDataPipelineRunObserver Observer { get; set; }

    public CancellationToken CancellationToken { get; set; }
}

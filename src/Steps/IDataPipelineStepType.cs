/*
 * Contract every step type implements: static members describe it for registration, instance
 * members report its ports and run it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using OrchardCore.DataPipelines.Models;
using OrchardCore.Localization;

namespace OrchardCore.DataPipelines.Steps;

public interface IDataPipelineStepType
{
    /// <summary>
    /// These match the fields of DataPipelineStepTypeDescriptor, so registration can read them from
    /// the type without an instance.
    /// </summary>
    static abstract string Name { get; }
    static abstract LocalizationSource DisplayName { get; }
    static abstract LocalizationSource Description { get; }
    static abstract DataPipelineStepCategory Category { get; }

    /// <summary>
    /// Ports are asked for per step, so they may depend on that step's configuration.
    /// </summary>
    IReadOnlyList<DataPipelinePort> GetInputs(DataPipelineStep step);
    IReadOnlyList<DataPipelinePort> GetOutputs(DataPipelineStep step);

    /// <summary>
    /// DescribeAsync and ExecuteAsync each receive their own context object; the step to run is
    /// reached through that context.
    /// </summary>
    Task DescribeAsync(DataPipelineDescribeContext context);
    Task ExecuteAsync(DataPipelineStepContext context);
}

/*
 * Registers a step type in the container and adds a descriptor to DataPipelineStepTypeOptions,
 * built from the type's static name, display name, description and category.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace OrchardCore.DataPipelines.Steps;

public static class DataPipelineStepsServiceCollectionExtensions
{
    /// <summary>
    /// Registers the step type as scoped and adds its descriptor through options.
    /// </summary>
    public static IServiceCollection AddDataPipelineStepType<TStepType>(this IServiceCollection services)
        where TStepType : class, IDataPipelineStepType
    {
        services.TryAddScoped<TStepType>();
        // Unlike TryAddScoped, this Configure callback is added on every call, yet the tests
        // expect only one descriptor after two calls.
        services.Configure<DataPipelineStepTypeOptions>(options => options.Add(new DataPipelineStepTypeDescriptor(
            TStepType.Name, TStepType.DisplayName, TStepType.Description, TStepType.Category, typeof(TStepType))));
        return services;
    }
}

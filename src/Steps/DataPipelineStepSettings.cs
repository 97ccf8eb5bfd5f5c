/*
 * Reads and writes a typed settings object on a step through the entity helpers DataPipelineStep
 * inherits from Entity.
 */
using System;
using OrchardCore.DataPipelines.Models;
using OrchardCore.Entities;

namespace OrchardCore.DataPipelines.Steps;

public static class DataPipelineStepSettings
{
    public static TSettings Get<TSettings>(DataPipelineStep step) where TSettings : class, new()
    {
        ArgumentNullException.ThrowIfNull(step);

        // GetOrCreate returns a new TSettings when the step holds none, so callers never get null.
        return step.GetOrCreate<TSettings>();
    }

    public static void Set<TSettings>(DataPipelineStep step, TSettings settings) where TSettings : class, new()
    {
        ArgumentNullException.ThrowIfNull(step);

        // A null settings argument is stored as a fresh default instance, so a later Get still
        // finds a value.
        step.Put(settings ?? new TSettings());
    }
}

/*
 * Groups step types into categories and registers them as descriptors naming each type, its
 * display texts, category and implementing class. Registration keeps one descriptor per
 * implementing class.
 */
using System;
using System.Collections.Generic;
using OrchardCore.DataPipelines.Models;
using OrchardCore.Localization;

namespace OrchardCore.DataPipelines.Steps;

public enum DataPipelineStepCategory
{
    Source,
    Transform,
    File,
    Destination,
}

public sealed class DataPipelineStepTypeDescriptor
{
    public DataPipelineStepTypeDescriptor(
        string name,
        LocalizationSource displayName,
        LocalizationSource description,
        DataPipelineStepCategory category,
        Type type)
    {
        // Name must be non-empty and type non-null; the display texts are not checked.
        ArgumentException.ThrowIfNullOrEmpty(name);
        ArgumentNullException.ThrowIfNull(type);

        Name = name;
        DisplayName = displayName;
        Description = description;
        Category = category;
        Type = type;
    }

    public string Name { get; }
    public LocalizationSource DisplayName { get; }
    public LocalizationSource Description { get; }
    public DataPipelineStepCategory Category { get; }
    public Type Type { get; }
}

public sealed class DataPipelineStepTypeOptions
{
    private readonly List<DataPipelineStepTypeDescriptor> _stepTypes = [];

    public IReadOnlyList<DataPipelineStepTypeDescriptor> StepTypes => _stepTypes;

    public DataPipelineStepTypeOptions Add(DataPipelineStepTypeDescriptor descriptor)
    {
        ArgumentNullException.ThrowIfNull(descriptor);

        // Duplicates are detected by implementing Type, so two classes using the same Name are
        // both kept.
        if (!_stepTypes.Exists(stepType => stepType.Type == descriptor.Type))
        {
            _stepTypes.Add(descriptor);
        }

        return this;
    }
}

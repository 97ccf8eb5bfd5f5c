/*
 * Tests how a definition finds a step by id, how step settings are stored per type, and how
 * AddDataPipelineStepType registers a step type. TestStepType provides the static name, display
 * name, description and category that the extension reads, with no ports and with DescribeAsync
 * and ExecuteAsync doing nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using OrchardCore.DataPipelines.Models;
using OrchardCore.DataPipelines.Steps;
using OrchardCore.Localization;
using Xunit;

namespace OrchardCore.DataPipelines.Tests;

public sealed class StepTests
{
    [Fact]
    public void FindStepMatchesStepIdOnly()
    {
        var step = new DataPipelineStep { StepId = "a" };
        var definition = new DataPipelineDefinition { Steps = [new DataPipelineStep(), step] };

        Assert.Same(step, definition.FindStep("a"));
        // The first step has no StepId, yet null and empty ids still find nothing, so an unset id
        // is never matched.
        Assert.Null(definition.FindStep(null));
        Assert.Null(definition.FindStep(""));
        Assert.Null(definition.FindStep("b"));
    }

    [Fact]
    public void SettingsAreStoredByTypeAndDefaultWhenMissingOrNull()
    {
        var step = new DataPipelineStep();
        // With nothing stored, Get returns a new TestSettings, whose initializer gives a Size of
        // 10.
        Assert.Equal(10, DataPipelineStepSettings.Get<TestSettings>(step).Size);

        DataPipelineStepSettings.Set(step, new TestSettings { Size = 3 });
        Assert.Equal(3, DataPipelineStepSettings.Get<TestSettings>(step).Size);

        // Storing null makes Get fall back to the default again instead of returning null.
        DataPipelineStepSettings.Set<TestSettings>(step, null);
        Assert.Equal(10, DataPipelineStepSettings.Get<TestSettings>(step).Size);
    }

    [Fact]
    public void AddingAStepTypeTwiceRegistersItOnce()
    {
        // Registering twice must leave one container entry and one descriptor.
        var services = new ServiceCollection().AddDataPipelineStepType<TestStepType>().AddDataPipelineStepType<TestStepType>();

        Assert.Single(services, service => service.ServiceType == typeof(TestStepType));
        var descriptor = Assert.Single(services.BuildServiceProvider().GetRequiredService<IOptions<DataPipelineStepTypeOptions>>().Value.StepTypes);
        // Description is DisplayName, so it gives "Test", and the localizer is ignored, so null
        // works.
        Assert.Equal(("test", DataPipelineStepCategory.File, "Test"), (descriptor.Name, descriptor.Category, descriptor.Description(null).Value));
        // An empty name is rejected with ArgumentException.
        Assert.Throws<ArgumentException>(() => new DataPipelineStepTypeDescriptor("", null, null, default, typeof(TestStepType)));
    }

    private sealed class TestSettings
    {
        public int Size { get; set; } = 10;
    }

    private sealed class TestStepType : IDataPipelineStepType
    {
        public static string Name => "test";
        public static LocalizationSource DisplayName => _ => new LocalizedString("Test", "Test");
        public static LocalizationSource Description => DisplayName;
        public static DataPipelineStepCategory Category => DataPipelineStepCategory.File;

        public IReadOnlyList<DataPipelinePort> GetInputs(DataPipelineStep step) => [];
        public IReadOnlyList<DataPipelinePort> GetOutputs(DataPipelineStep step) => [];
        public Task DescribeAsync(DataPipelineDescribeContext context) => Task.CompletedTask;
        public Task ExecuteAsync(DataPipelineStepContext context) => Task.CompletedTask;
    }
}

/*
 * Checks that a handler is registered once when added twice, that its descriptor is validated, and
 * the rules of SharedLink.IsActive and IsUsedUp.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using OrchardCore.DataPipelines.SharedLinks;
using Xunit;

namespace OrchardCore.DataPipelines.Tests;

public sealed class SharedLinkTests
{
    [Fact]
    public void AddingAHandlerTwiceRegistersItOnce()
    {
        var services = new ServiceCollection().AddSharedLinkHandler<TestHandler>().AddSharedLinkHandler<TestHandler>();

        Assert.Single(services, service => service.ServiceType == typeof(TestHandler));
        var descriptor = Assert.Single(services.BuildServiceProvider().GetRequiredService<IOptions<SharedLinkHandlerOptions>>().Value.Handlers);
        // The descriptor reads Kind and DisplayName from TestHandler's statics, and DisplayName
        // ignores its localizer, so null works.
        Assert.Equal(("report", typeof(TestHandler), "Report"), (descriptor.Kind, descriptor.Type, descriptor.DisplayName(null).Value));
        // An empty kind is rejected.
        Assert.Throws<ArgumentException>(() => new SharedLinkHandlerDescriptor("", null, typeof(TestHandler)));
    }

    [Fact]
    public void ActiveNeedsNotRevokedNotExpiredAndNotUsedUp()
    {
        var now = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // ExpiresUtc is one tick after now. MaxUses 0 sets no limit, so 5 uses leave the link
        // active.
        var link = new SharedLink { ExpiresUtc = now.AddTicks(1), MaxUses = 0, Uses = 5 };

        Assert.True(link.IsActive(now));
        // The link is inactive at the expiry instant itself.
        Assert.False(link.IsActive(link.ExpiresUtc));
        link.MaxUses = 5;
        // MaxUses 5 with 5 uses means used up. With MaxUses 6 it is not used up, but a RevokedUtc
        // still makes it inactive.
        Assert.True(link.IsUsedUp);
        Assert.False(link.IsActive(now));
        link.MaxUses = 6;
        link.RevokedUtc = now;
        Assert.False(link.IsUsedUp);
        Assert.False(link.IsActive(now));
    }
}

/*
 * Exercises the shared-link manager through a real service provider built by Startup, with a
 * movable clock and TestHandler. There are two users, and only ann has an email address. The tests
 * cover creation and mailing, each reason UseAsync gives for refusing, deletion, listing and
 * paging, and the controller. TestHandler.Deleted is static, so it gathers links from all tests.
 */
using System;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.DataPipelines.SharedLinks;
using OrchardCore.Email;
using OrchardCore.Users;
using Xunit;

namespace OrchardCore.DataPipelines.Tests;

public sealed class SharedLinkManagerTests
{
    private readonly TestClock _clock = new();
    private readonly IServiceProvider _services;
    private readonly ISharedLinkManager _manager;

    public SharedLinkManagerTests()
    {
        var users = new UserStore();
        users.Users.Add(new User { Id = "1", UserName = "ann", Email = "ann@example.com" });
        users.Users.Add(new User { Id = "2", UserName = "bob" });
        var services = new ServiceCollection()
            .AddLogging()
            .AddSingleton<TimeProvider>(_clock)
            .AddSingleton(users)
            .AddSingleton<MailService>()
            .AddSharedLinkHandler<TestHandler>();
        // TimeProvider is registered first, so Startup's TryAddSingleton finds _clock and adds no
        // system clock.
        new Startup().ConfigureServices(services);
        _services = services.BuildServiceProvider();
        _manager = _services.GetRequiredService<ISharedLinkManager>();
    }

    private static ClaimsPrincipal UserWithId(string id)
        => new(new ClaimsIdentity([new Claim(ClaimTypes.NameIdentifier, id)]));

    /// <summary>
    /// Takes everything after "token=", which assumes the token ends the Url.
    /// </summary>
    private static string TokenOf(SharedLinkResult result)
        => result.Url.Split("token=")[1];

    private Task<SharedLinkResult> CreateAsync(string title = "Sales", int maxUses = 0, params string[] recipients)
        => _manager.CreateAsync(new SharedLinkRequest { Kind = TestHandler.Kind, ResourceId = "r1", Title = title, MaxUses = maxUses, Recipients = recipients });

    [Fact]
    public async Task CreatedLinkIsUsedByItsRecipientAndMailedToThoseWithAnAddress()
    {
        // "BOB" finds bob because FindByName ignores case. Recipients are stored by Id and by
        // stored name, and only ann is notified because bob has no email. The expiry defaults to
        // seven days after the clock's time.
        var result = await CreateAsync("Sales", 0, "ann", "BOB");

        Assert.Equal(["1", "2"], result.Link.RecipientUserIds);
        Assert.Equal(["ann", "bob"], result.Link.RecipientNames);
        Assert.Equal(["ann"], result.Notified);
        Assert.Equal(_clock.Now.UtcDateTime.AddDays(7), result.Link.ExpiresUtc);

        var (access, link) = await _manager.UseAsync(result.Link.LinkId, TokenOf(result), UserWithId("2"));
        Assert.Equal(SharedLinkAccessResult.Allowed, access);
        // A successful use sets Uses to 1 and stamps LastUsedUtc with the clock's time.
        Assert.Equal((1, _clock.Now.UtcDateTime), (link.Uses, link.LastUsedUtc));
    }

    [Fact]
    public async Task UseRefusesWithTheReason()
    {
        var open = await CreateAsync();
        var once = await CreateAsync("Once", 1);
        var forAnn = await CreateAsync("Ann's", 0, "ann");
        var revoked = await CreateAsync("Revoked");
        // After revocation, a use reports Expired, with no reason of its own.
        await _manager.RevokeAsync(revoked.Link);

        async Task<SharedLinkAccessResult> UseAsync(SharedLinkResult result, string token = null, string userId = "2")
            => (await _manager.UseAsync(result.Link.LinkId, token ?? TokenOf(result), UserWithId(userId))).Result;

        // An unknown id gives NotFound even with a valid token of another link and no user.
        Assert.Equal(SharedLinkAccessResult.NotFound, (await _manager.UseAsync("none", TokenOf(open), null)).Result);
        Assert.Equal(SharedLinkAccessResult.InvalidToken, await UseAsync(open, "x"));
        // With a valid token, a revoked link reports Expired.
        Assert.Equal(SharedLinkAccessResult.Expired, await UseAsync(revoked));
        // User 2 is not ann's Id "1", so the use is refused as NotARecipient.
        Assert.Equal(SharedLinkAccessResult.NotARecipient, await UseAsync(forAnn));
        Assert.Equal(SharedLinkAccessResult.Allowed, await UseAsync(forAnn, userId: "1"));
        // MaxUses 1 allows one use. The second is UsedUp and is not counted, so Uses stays 1 on
        // the same link object the manager updated.
        Assert.Equal(SharedLinkAccessResult.Allowed, await UseAsync(once));
        Assert.Equal(SharedLinkAccessResult.UsedUp, await UseAsync(once));
        Assert.Equal(1, once.Link.Uses);

        // After exactly seven days the time equals ExpiresUtc, and the expiry is exclusive, so the
        // open link is Expired.
        _clock.Now = _clock.Now.AddDays(7);
        Assert.Equal(SharedLinkAccessResult.Expired, await UseAsync(open));
        // A recipient name that matches no user makes CreateAsync throw ArgumentException.
        await Assert.ThrowsAsync<ArgumentException>(() => CreateAsync("Sales", 0, "nobody"));
    }

    [Fact]
    public async Task DeleteRemovesTheLinkAndTellsItsHandler()
    {
        var result = await CreateAsync();

        await _manager.DeleteAsync(result.Link);

        Assert.Null(await _manager.GetAsync(result.Link.LinkId));
        Assert.Contains(result.Link, TestHandler.Deleted);
    }

    [Fact]
    public async Task ListsPageNewestFirstAndByResource()
    {
        await CreateAsync("Sales 2025");
        var second = await _manager.CreateAsync(new SharedLinkRequest { Kind = "other", ResourceId = "r1", SourceName = "sales" });
        await CreateAsync("Stock");
        await CreateAsync("SALES 2026");

        // "sales" matches "Sales 2025" and "SALES 2026" by title, ignoring case, and matches
        // second by SourceName because second has no title. Stock is left out, giving 3. Newest
        // first, page 0 of size 1 is SALES 2026, so page 1 is second, although the clock never
        // moved.
        var (links, totalCount) = await _manager.ListAsync("sales", 1, 1);
        Assert.Equal(3, totalCount);
        Assert.Equal([second.Link], links);
        // An empty query matches all four links.
        Assert.Equal(4, (await _manager.ListAsync("", 0, 10)).TotalCount);
        // Lists by kind and resource: second has kind "other", which leaves three.
        Assert.Equal(3, (await _manager.ListAsync(TestHandler.Kind, "r1")).Count);
    }

    [Fact]
    public async Task ControllerOpensTheLinkThroughItsHandlerOrSaysWhyNot()
    {
        var result = await CreateAsync();
        var controller = ActivatorUtilities.CreateInstance<SharedLinksController>(_services);
        // GetHandler resolves the handler from RequestServices, so the context needs a provider.
        controller.ControllerContext.HttpContext = new DefaultHttpContext { RequestServices = _services.CreateScope().ServiceProvider };

        Assert.Equal("r1", Assert.IsType<ContentResult>(await controller.Open(result.Link.LinkId, TokenOf(result))).Content);
        Assert.Equal(1, result.Link.Uses);
        // A token with "x" appended gives InvalidToken, sent as 404 with the name as the body.
        var refused = Assert.IsType<ObjectResult>(await controller.Open(result.Link.LinkId, TokenOf(result) + "x"));
        Assert.Equal((404, "InvalidToken"), (refused.StatusCode, refused.Value));
    }

    /// <summary>
    /// Returns a fixed time that tests move by setting Now.
    /// </summary>
    private sealed class TestClock : TimeProvider
    {
        public DateTimeOffset Now { get; set; } = new(2026, 1, 1, 0, 0, 0, TimeSpan.Zero);

        public override DateTimeOffset GetUtcNow() => Now;
    }
}

/*
 * Tests three layout components. MainLayout is rendered after a user has signed in through
 * AuthService; the test then drives the nav toggle and the logout button and checks session
 * storage and navigation. PortalMinimalPageLayout is checked for which of its brand text, brand
 * content, tagline, footer, Body and ChildContent end up in the markup. DashboardGrid is checked
 * for putting its column count, clamped to 1–4, into both a modifier class and a CSS variable.
 */
using Bunit.TestDoubles;
using Core.Blazor.Components.Common;
using Core.Blazor.Components.Layout;
using Core.Blazor.Extensions;
using Core.Blazor.Services;
using Core.Contracts;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace Core.Blazor.Tests;

public class MainLayoutTests : BunitContext
{
    [Fact]
    public async Task Main_layout_shows_app_nav_and_email_toggles_the_nav_and_logs_out_to_login()
    {
        // Kept in a variable so the test can check storage.Items once logout has run.
        var storage = new SessionStorageJsRuntime();
        Services.AddSessionStorage(storage);
        Services.AddBlazorAuthentication(new BlazorAuthOptions { JwtSecretKey = TestSupport.Secret });
        // Signs in before Render so the layout shows the signed-in user's email on its first
        // render.
        await Services.GetRequiredService<AuthService>().LoginAsync("token-1", new AuthUser("staff@example.com", "Staff"));

        var cut = Render<MainLayout>(p => p
            .Add(c => c.AppName, "Staff Portal")
            .Add(c => c.NavMenuItems, (RenderFragment)(b => b.AddMarkupContent(0, "<a class=\"nav-link\" href=\"/reports\">Reports</a>")))
            .Add(c => c.Body, (RenderFragment)(b => b.AddMarkupContent(0, "<p id=\"body\">Body</p>"))));

        Assert.Equal("Staff Portal", cut.Find(".navbar-brand").TextContent);
        Assert.Equal("staff@example.com", cut.Find(".top-row .me-3").TextContent);
        Assert.Equal("Body", cut.Find("article.content #body").TextContent);
        // The first click removes .nav-scrollable and the second brings it back with the menu
        // items, so each click flips the menu's visibility.
        cut.Find(".navbar-toggler").Click();
        Assert.Empty(cut.FindAll(".nav-scrollable"));
        cut.Find(".navbar-toggler").Click();
        Assert.Equal("Reports", cut.Find(".nav-scrollable nav a").TextContent);

        // The logout button is found by its k-button class; ClickAsync awaits the handler, so
        // storage and navigation are checked only after logout has finished.
        await cut.Find("button.k-button").ClickAsync(new());

        Assert.Empty(storage.Items);
        // Exactly one navigation is recorded: to /login with ForceLoad set, which means a full
        // page load instead of in-app routing.
        var navigation = Assert.Single(((BunitNavigationManager)Services.GetRequiredService<NavigationManager>()).History);
        Assert.Equal(("/login", true), (navigation.Uri, navigation.Options.ForceLoad));
    }
}

public class PortalMinimalPageLayoutTests : BunitContext
{
    [Fact]
    public void Minimal_layout_shows_brand_tagline_not_found_card_and_footer_note()
    {
        // The child content is the PortalNotFoundDefaultContent component, added through
        // OpenComponent and CloseComponent, so the card text comes from that component's defaults.
        var cut = Render<PortalMinimalPageLayout>(p => p
            .Add(c => c.BrandText, "Acme Portal")
            .Add(c => c.Tagline, "Secure app entry.")
            .Add(c => c.FooterNote, "Brand X")
            .Add(c => c.ChildContent, (RenderFragment)(b => { b.OpenComponent<PortalNotFoundDefaultContent>(0); b.CloseComponent(); })));

        var brand = cut.Find("a.core-portal-minimal-shell__brand-text");
        Assert.Equal(("Acme Portal", "/"), (brand.TextContent, brand.GetAttribute("href")));
        Assert.Equal("Secure app entry.", cut.Find(".core-portal-minimal-shell__tagline").TextContent);
        var card = cut.Find("main.core-portal-minimal-shell__card");
        Assert.Equal("Page not found", card.QuerySelector("h2.core-portal-minimal-card__title")!.TextContent);
        Assert.Equal("Sorry, that URL does not exist.", card.QuerySelector(".core-portal-minimal-card__lead")!.TextContent);
        Assert.Equal("/", card.QuerySelector("a.core-portal-minimal-card__link")!.GetAttribute("href"));
        Assert.Equal("Brand X", cut.Find("footer.core-portal-minimal-shell__footer span").TextContent);
    }

    [Fact]
    public void Brand_content_wins_over_brand_text_and_Body_fills_the_card_without_ChildContent()
    {
        // BrandText is set here as well, yet the assertions show it is not rendered once
        // BrandContent is given. Tagline and FooterNote are left unset, and neither of them
        // renders. Body fills the card because no ChildContent is passed.
        var cut = Render<PortalMinimalPageLayout>(p => p
            .Add(c => c.BrandText, "Acme Portal")
            .Add(c => c.BrandContent, (RenderFragment)(b => b.AddMarkupContent(0, "<img class=\"logo\" />")))
            .Add(c => c.Body, (RenderFragment)(b => b.AddMarkupContent(0, "<p id=\"body\">Body</p>"))));

        Assert.NotNull(cut.Find(".core-portal-minimal-shell__header img.logo"));
        Assert.Empty(cut.FindAll(".core-portal-minimal-shell__brand-text, .core-portal-minimal-shell__tagline, footer.core-portal-minimal-shell__footer"));
        Assert.Equal("Body", cut.Find("main.core-portal-minimal-shell__card #body").TextContent);
    }
}

public class DashboardGridTests : BunitContext
{
    [Fact]
    public void Demo_grids_carry_their_column_count_as_class_and_variable_around_their_tiles()
    {
        var cut = Render<DashboardGridDemo>();

        var grids = cut.FindAll(".core-dashboard-grid");
        // Each style reads like "--core-dashboard-grid-max-columns: 3;"; splitting on ':' and
        // trimming ';' leaves " 3", which int.Parse accepts with its leading space.
        Assert.Equal([1, 2, 3, 4], grids.Select(g => int.Parse(g.GetAttribute("style")!.Split(':')[1].TrimEnd(';'))));
        Assert.Equal(["core-dashboard-grid core-dashboard-grid--max-1", "core-dashboard-grid core-dashboard-grid--max-2",
            "core-dashboard-grid core-dashboard-grid--max-3", "core-dashboard-grid core-dashboard-grid--max-4"], grids.Select(g => g.ClassName));
        Assert.Equal([3, 4, 6, 8], grids.Select(g => g.QuerySelectorAll(".core-dashboard-grid-demo-tile").Length));
    }

    /// <summary>
    /// MaxColumns 0 is raised to 1 and 7 is lowered to 4; the extra Class value is appended after
    /// the modifier class.
    /// </summary>
    [Theory]
    [InlineData(0, 1)]
    [InlineData(7, 4)]
    public void Columns_are_clamped_to_1_through_4(int maxColumns, int expected)
    {
        var cut = Render<DashboardGrid>(p => p.Add(c => c.MaxColumns, maxColumns).Add(c => c.Class, "extra"));

        Assert.Equal($"core-dashboard-grid core-dashboard-grid--max-{expected} extra", cut.Find("div").ClassName);
        Assert.Equal($"--core-dashboard-grid-max-columns: {expected};", cut.Find("div").GetAttribute("style"));
    }
}

using Core.Blazor.Components.Common;
using Core.Blazor.Components.Layout;
using Microsoft.AspNetCore.Components;

namespace Core.Blazor.Tests;

/// <summary>
/// Inheriting BunitContext gives each test its own renderer and service container, reached through
/// Render&lt;T&gt;.
/// </summary>
public class BuildingBlockTests : BunitContext
{
    /// <summary>
    /// Wraps raw HTML as a RenderFragment so tests can fill slots without writing a component;
    /// sequence number 0 is enough because each fragment adds a single frame.
    /// </summary>
    private static RenderFragment Markup(string html) => b => b.AddMarkupContent(0, html);

    [Fact]
    public void Each_building_block_renders_its_parameters_and_content()
    {
        // An exact markup comparison: the title becomes an h1 inside the header div, and the child
        // content follows it directly with no wrapper.
        Assert.Equal("<div class=\"core-page-header\"><h1 class=\"core-page-header-title\">Orders</h1><p>Sub</p></div>",
            Render<PageHeader>(p => p.Add(c => c.Title, "Orders").Add(c => c.ChildContent, Markup("<p>Sub</p>"))).Markup);
        Assert.Equal("<section class=\"core-page-section\"><p>S</p></section>",
            Render<PageSection>(p => p.Add(c => c.ChildContent, Markup("<p>S</p>"))).Markup);

        // AddUnmatched passes "id", which SectionHeader does not declare as a parameter; the
        // assertion on the header's Id shows that such extra attributes end up on the header
        // element.
        var section = Render<SectionHeader>(p => p.Add(c => c.Title, "Recent").Add(c => c.Subtitle, "Last 7 days")
            .Add(c => c.Actions, Markup("<button>Add</button>")).AddUnmatched("id", "recent"));
        Assert.Equal(("recent", "Recent", "Last 7 days", "Add"), (section.Find("header").Id, section.Find("h2").TextContent,
            section.Find(".core-section-header__subtitle").TextContent, section.Find(".core-section-header__actions button").TextContent));

        var filter = Render<FilterBar>(p => p.Add(c => c.AriaLabel, "Order filters").Add(c => c.ChildContent, Markup("<input />")));
        // The filter bar is a div with role=group, and its AriaLabel parameter becomes the
        // aria-label attribute.
        Assert.Equal("Order filters", filter.Find("div.core-filter-bar[role=group]").GetAttribute("aria-label"));
        Assert.NotNull(filter.Find(".core-filter-bar input"));

        // NavMenuFragment goes into the nav element and ChildContent into main.
        var shell = Render<AppShell>(p => p.Add(c => c.NavMenuFragment, Markup("<a>Nav</a>")).Add(c => c.ChildContent, Markup("<p>Main</p>")));
        Assert.Equal(("Nav", "Main"), (shell.Find("nav.core-app-shell-nav a").TextContent, shell.Find("main.core-app-shell-main p").TextContent));

        Assert.NotNull(Render<IdentityBar>(p => p.Add(c => c.ChildContent, Markup("<b>Id</b>"))).Find(".core-identity-bar b"));
        Assert.NotNull(Render<NavMenuBase>(p => p.Add(c => c.MenuItems, Markup("<a>Item</a>"))).Find("nav.core-navmenu a"));
        Assert.NotNull(Render<MarketingFooter>(p => p.Add(c => c.ChildContent, Markup("<p>Foot</p>"))).Find("footer.core-marketing-footer p"));

        var error = Render<ErrorPanel>(p => p.Add(c => c.Message, "Failed to load").Add(c => c.ChildContent, Markup("<button>Retry</button>")));
        Assert.Equal(("Failed to load", "Retry"), (error.Find(".core-error-panel-message").TextContent, error.Find(".core-error-panel button").TextContent));
        Assert.Equal("Fetching...", Render<LoadingPanel>(p => p.Add(c => c.LoadingText, "Fetching...")).Find(".core-loading-panel span").TextContent);

        // Only Navigation is given, and the next assertion shows that no logo element is rendered
        // in that case.
        var header = Render<MarketingHeader>(p => p.Add(c => c.Navigation, Markup("<a>Pricing</a>")));
        Assert.Empty(header.FindAll(".core-marketing-header-logo"));
        Assert.Equal("Pricing", header.Find("nav.core-marketing-header-nav a").TextContent);
    }

    /// <summary>
    /// Traces the name fallback: a non-blank PlatformName is shown as it is; a whitespace-only one
    /// (" ") falls back to ProductArea ("Catalog"); when both are empty, the link shows the
    /// component's built-in default name.
    /// </summary>
    [Theory]
    [InlineData("Acme Cloud", "Catalog", "Acme Cloud")]
    [InlineData(" ", "Catalog", "Catalog")]
    [InlineData("", "", "OfferRunner")]
    public void Powered_by_footer_resolves_the_platform_name(string platformName, string productArea, string expected)
    {
        var cut = Render<PoweredByFooter>(p => p.Add(c => c.PlatformName, platformName).Add(c => c.ProductArea, productArea).Add(c => c.CopyrightYear, 2030));

        Assert.Equal(expected, cut.Find("a.core-powered-by-link").TextContent);
        Assert.Contains("Copyright ©2030 by", cut.Find("footer").TextContent);
        Assert.Equal("Powered by", cut.Find("footer").GetAttribute("aria-label"));
    }

    [Fact]
    public void Powered_by_footer_without_its_line_is_a_site_footer_for_the_current_year()
    {
        var cut = Render<PoweredByFooter>(p => p.Add(c => c.ShowPoweredByLine, false).Add(c => c.ChildContent, Markup("<a>Privacy</a>")));

        // Turning off the powered-by line also switches the footer's aria-label from "Powered by"
        // to "Site footer".
        Assert.Equal("Site footer", cut.Find("footer").GetAttribute("aria-label"));
        Assert.DoesNotContain("Powered by", cut.Find("footer").TextContent);
        Assert.Contains($"Copyright ©{DateTime.UtcNow.Year} by", cut.Find("footer").TextContent);
        // ChildContent lands inside .core-powered-by-extra.
        Assert.Equal("Privacy", cut.Find(".core-powered-by-extra a").TextContent);
    }
}

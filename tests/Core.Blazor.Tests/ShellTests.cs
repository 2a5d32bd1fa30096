/*
 * Exercises the layout components with bUnit: PortalShell with its identity bar, app bar, drawer
 * and footer; DrawerHost on its own; AppBar menus and its font and theme buttons; and
 * WebsiteShell. Each test class runs the bUnit context's JS interop in loose mode, so calls into
 * the CoreUIBlazor script succeed without setup and are recorded in JSInterop.Invocations. The
 * tests read that record to check what theme and accessibility values reached the browser.
 * Branding and accessibility services are registered only where a test needs them, and the drawer
 * theory, which registers neither, asserts that no JS call is made.
 */
using System.Net;
using Core.Blazor.Components.Layout;
using Core.Blazor.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace Core.Blazor.Tests;

public class PortalShellTests : BunitContext
{
    /// <summary>
    /// Loose mode makes unplanned JS invocations return default values instead of throwing, which
    /// the shell's theme and accessibility calls rely on since none is set up here.
    /// </summary>
    public PortalShellTests() => JSInterop.Mode = JSRuntimeMode.Loose;

    /// <summary>
    /// Renders a PortalShell with a fixed tenant, a fixed user, one Reports nav link and a page
    /// paragraph, always showing the viewport drawer toggle; the two flags feed
    /// DrawerInitiallyExpanded and CompactNavRail so the theory can vary the drawer's starting
    /// state.
    /// </summary>
    private IRenderedComponent<PortalShell> RenderShell(bool initiallyExpanded = true, bool compactNavRail = false) =>
        Render<PortalShell>(p => p
            .Add(c => c.TenantName, "Acme")
            .Add(c => c.UserName, "staff@example.com")
            .Add(c => c.NavMenu, (RenderFragment)(b => b.AddMarkupContent(0, "<a href=\"/reports\">Reports</a>")))
            .Add(c => c.ChildContent, (RenderFragment)(b => b.AddMarkupContent(0, "<p id=\"page\">Page</p>")))
            .Add(c => c.ShowViewportDrawerToggle, true)
            .Add(c => c.DrawerInitiallyExpanded, initiallyExpanded)
            .Add(c => c.CompactNavRail, compactNavRail));

    [Fact]
    public void Shell_renders_its_bars_drawer_and_footer_loads_theme_and_accessibility_and_toggles_the_drawer()
    {
        // The brand override gives the primary colour a known value, so the test can find it among
        // the variables the shell sends through applyCssVariables.
        Services.AddTenantBranding(o => o.PortalBrandOverride = new Dictionary<string, string> { ["--core-semantic-primary"] = "#123456" });
        Services.AddUserAccessibility();

        var cut = RenderShell();

        Assert.NotNull(cut.Find(".core-identity-bar"));
        Assert.Equal("Acme", cut.Find(".core-appbar-tenant").TextContent);
        Assert.Equal("Reports", cut.Find(".core-drawer-nav a").TextContent);
        Assert.Equal("Page", cut.Find(".core-drawer-content main.portal-content #page").TextContent);
        Assert.NotNull(cut.Find("footer.core-powered-by"));
        // Takes the first applyCssVariables call; its first argument is the variable dictionary,
        // cast here so the overridden primary colour can be read back.
        var theme = JSInterop.Invocations["CoreUIBlazor.applyCssVariables"][0];
        Assert.Equal("#123456", ((IDictionary<string, string>)theme.Arguments[0]!)["--core-semantic-primary"]);
        // VerifyInvoke checks for exactly one applyAccessibility call, and its first argument is
        // "System" here.
        Assert.Equal("System", JSInterop.VerifyInvoke("CoreUIBlazor.applyAccessibility").Arguments[0]);

        // The shell starts expanded, so the first click collapses the drawer: the nav fragment
        // leaves the markup and the host gains the collapsed class, and the second click brings
        // the nav back.
        cut.Find(".core-drawer-viewport-toggle").Click();
        Assert.Empty(cut.FindAll(".core-drawer-nav"));
        Assert.Contains("core-drawer-collapsed", cut.Find(".core-drawer-host").ClassName);
        cut.Find(".core-drawer-viewport-toggle").Click();
        Assert.Equal("Reports", cut.Find(".core-drawer-nav a").TextContent);
    }

    /// <summary>
    /// Case one has the drawer not expanded and no rail, so it starts collapsed with the toggle
    /// shown and no nav in the mini rail. Case two has CompactNavRail win over a true
    /// DrawerInitiallyExpanded, giving a collapsed host, no toggle and the nav rendered inside the
    /// k-drawer-mini rail.
    /// </summary>
    [Theory]
    [InlineData(false, false, "core-drawer-collapsed", true, false)]
    [InlineData(true, true, "core-drawer-collapsed", false, true)]
    public void Drawer_start_follows_DrawerInitiallyExpanded_and_CompactNavRail_keeps_a_fixed_rail(
        bool initiallyExpanded, bool compact, string stateClass, bool hasToggle, bool navInRail)
    {
        var cut = RenderShell(initiallyExpanded, compact);

        Assert.Contains(stateClass, cut.Find(".core-drawer-host").ClassName);
        Assert.Equal(hasToggle, cut.FindAll(".core-drawer-viewport-toggle").Count == 1);
        Assert.Equal(navInRail, cut.FindAll(".k-drawer-mini .core-drawer-nav").Count == 1);
        // Neither branding nor accessibility services are registered in this test, and the shell
        // then makes no JS call at all.
        Assert.Empty(JSInterop.Invocations);
    }

    [Fact]
    public void DrawerHost_toggle_raises_ExpandedChanged_unless_the_rail_is_fixed()
    {
        var raised = new List<bool>();
        // DrawerHost is rendered alone with the toggle shown, and every value it raises through
        // ExpandedChanged is collected.
        var cut = Render<DrawerHost>(p => p
            .Add(c => c.ShowViewportDrawerToggle, true)
            .Add(c => c.ExpandedChanged, (bool v) => raised.Add(v)));

        cut.Find(".core-drawer-viewport-toggle").Click();
        cut.Find(".core-drawer-viewport-toggle").Click();
        // Re-rendering with FixedNavRail set turns the host into a fixed rail; the assertions
        // below show that this raises no further ExpandedChanged value.
        cut.Render(p => p.Add(c => c.FixedNavRail, true));

        // The first click raises false, so the host starts expanded; the second raises true.
        Assert.Equal([false, true], raised);
        // With the rail fixed, the toggle is removed, and the host is collapsed and carries the
        // fixed-rail modifier class.
        Assert.Empty(cut.FindAll(".core-drawer-viewport-toggle"));
        Assert.Contains("core-drawer-collapsed", cut.Find(".core-drawer-host").ClassName);
        Assert.Contains("core-drawer-host--fixed-rail", cut.Find(".core-drawer-host").ClassName);
    }
}

public class AppBarTests : BunitContext
{
    public AppBarTests() => JSInterop.Mode = JSRuntimeMode.Loose;

    [Fact]
    public void AppBar_renders_menus_and_cycles_font_scale_and_theme_through_CoreUIBlazor()
    {
        // Home has an empty Url, and Reports has only a Sales child, so the menu covers both a
        // primary link and a dropdown.
        var cut = Render<AppBar>(p => p
            .Add(c => c.TenantName, "Acme")
            .Add(c => c.UserName, "staff@example.com")
            .Add(c => c.ShowUserMenu, true)
            .Add(c => c.ShowTenantAdministration, true)
            .Add(c => c.TopMenuItems, new List<PortalTopMenuItem>
            {
                new() { Text = "Home", Url = "" },
                new() { Text = "Reports", Items = [new() { Text = "Sales", Url = "/reports/sales" }] }
            }));

        Assert.Equal("Acme", cut.Find(".core-appbar-tenant").TextContent);
        // An empty Url renders as "#" rather than as an empty href.
        Assert.Equal("#", cut.Find("a.core-appbar-primary-link").GetAttribute("href"));
        Assert.Equal("/reports/sales", cut.Find(".core-appbar-menu-dropdown a.core-appbar-menu-dropdown__item").GetAttribute("href"));
        // With ShowTenantAdministration set, the user menu lists the profile, portal users,
        // company and sign-out links in this order.
        Assert.Equal(["/admin/my-profile", "/admin/portal-users", "/admin/company", "/Account/Logout"],
            cut.FindAll("a.core-appbar-user-menu__item").Select(a => a.GetAttribute("href")));

        var fontButton = cut.Find("button[title='Adjust font size']");
        // Three clicks send three applyCssVariables calls whose font-scale values go 1.10, 0.90,
        // then 1.00, so the scale cycles back to 1.00. They are the only applyCssVariables calls,
        // since no branding is registered here.
        for (var i = 0; i < 3; i++)
            fontButton.Click();
        Assert.Equal(["1.10", "0.90", "1.00"], JSInterop.Invocations["CoreUIBlazor.applyCssVariables"]
            .Select(i => ((IDictionary<string, string?>)i.Arguments[0]!)["--core-user-font-scale"]));

        // After one click the button reads Light while the value sent is Dark, so the label names
        // the mode that the next click selects.
        cut.Find("button[title='Toggle dark mode']").Click();
        Assert.Equal("Light", cut.Find("button[title='Toggle dark mode']").TextContent.Trim());
        cut.Find("button[title='Toggle dark mode']").Click();
        // Skip(3) passes over the applyAccessibility calls made before the theme button is
        // pressed; the two clicks then send Dark and Light.
        Assert.Equal(["Dark", "Light"], JSInterop.Invocations["CoreUIBlazor.applyAccessibility"].Skip(3).Select(i => i.Arguments[0]));
        // The last call's three remaining arguments are booleans, all false in this test.
        Assert.Equal([false, false, false], JSInterop.Invocations["CoreUIBlazor.applyAccessibility"][^1].Arguments.Skip(1));
    }

    [Fact]
    public void Brand_content_replaces_the_tenant_label_and_without_a_user_menu_the_name_stands_alone()
    {
        // BrandContent is given together with TenantName, and ShowUserMenu is left unset.
        var cut = Render<AppBar>(p => p
            .Add(c => c.TenantName, "Acme")
            .Add(c => c.BrandContent, (RenderFragment)(b => b.AddMarkupContent(0, "<img class=\"logo\" />")))
            .Add(c => c.UserName, "staff@example.com"));

        // The brand content takes the place of the tenant label, and with no user menu the user
        // name is rendered as plain text.
        Assert.Empty(cut.FindAll(".core-appbar-tenant"));
        Assert.NotNull(cut.Find("img.logo"));
        Assert.Equal("staff@example.com", cut.Find(".core-appbar-user").TextContent);
        Assert.Empty(cut.FindAll(".core-appbar-user-menu"));
    }

    [Fact]
    public void User_menu_leaves_out_tenant_administration_unless_asked()
    {
        var cut = Render<AppBar>(p => p.Add(c => c.ShowUserMenu, true));

        // With no UserName given, both the menu's name and its heading read "Account", and without
        // ShowTenantAdministration only the profile and sign-out items remain.
        Assert.Equal(["Account", "Account"], cut.FindAll(".core-appbar-user-menu__name, .core-appbar-user-menu__heading").Select(e => e.TextContent));
        Assert.Equal(["My Profile", "Sign Out"], cut.FindAll("a.core-appbar-user-menu__item").Select(a => a.TextContent));
    }
}

public class WebsiteShellTests : BunitContext
{
    public WebsiteShellTests()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        // Branding with a primary colour override and accessibility are registered once here, so
        // both theory cases share the same services and only the flag differs.
        Services.AddTenantBranding(o => o.PortalBrandOverride = new Dictionary<string, string> { ["--core-semantic-primary"] = "#123456" });
        Services.AddUserAccessibility();
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Website_shell_renders_header_content_and_footers_and_applies_the_theme_only_when_asked(bool applyTenantTheme)
    {
        var cut = Render<WebsiteShell>(p => p
            .Add(c => c.Logo, "/logo.svg")
            .Add(c => c.Navigation, (RenderFragment)(b => b.AddMarkupContent(0, "<a href=\"/login\">Sign in</a>")))
            .Add(c => c.ChildContent, (RenderFragment)(b => b.AddMarkupContent(0, "<h1>Welcome</h1>")))
            .Add(c => c.ApplyTenantThemeWhenAuthenticated, applyTenantTheme));

        Assert.Equal("/logo.svg", cut.Find(".core-marketing-header-logo img").GetAttribute("src"));
        Assert.Equal("/login", cut.Find(".core-marketing-header-nav a").GetAttribute("href"));
        Assert.Equal("Welcome", cut.Find("main.website-content h1").TextContent);
        Assert.NotNull(cut.Find("footer.core-marketing-footer"));
        Assert.NotNull(cut.Find("footer.core-powered-by"));
        // Accessibility is applied in both cases, while the primary colour is sent exactly when
        // ApplyTenantThemeWhenAuthenticated is true.
        JSInterop.VerifyInvoke("CoreUIBlazor.applyAccessibility");
        Assert.Equal(applyTenantTheme, JSInterop.Invocations["CoreUIBlazor.applyCssVariables"]
            .Any(i => ((IDictionary<string, string>)i.Arguments[0]!).ContainsKey("--core-semantic-primary")));
    }
}

using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Core.Blazor.Components.Layout;

/// <summary>
/// Navigation entry rendered in the application top bar, optionally with submenu entries.
/// </summary>
public sealed class PortalTopMenuItem
{
    /// <summary>
    /// Gets or sets the display label.
    /// </summary>
    public string Text { get; set; } = "";

    /// <summary>
    /// Gets or sets the destination URL. Leave empty on a root item with <see cref="Items"/> for a dropdown-only parent.
    /// </summary>
    public string? Url { get; set; }

    /// <summary>
    /// Gets or sets submenu entries when this item has subpages.
    /// </summary>
    public IReadOnlyList<PortalTopMenuItem>? Items { get; set; }
}

public partial class AppBar
{
    /// <summary>
    /// Index 1 (1.00) is the starting scale. Cycling goes 1.00, 1.10, 0.90 and then back to 1.00,
    /// so the order of entries sets the click sequence.
    /// </summary>
    private static readonly double[] FontScales = [0.90, 1.00, 1.10];

    /// <summary>
    /// This must always be a valid index into FontScales. It starts on the 1.00 entry.
    /// </summary>
    private int _fontScaleIndex = 1;
    /// <summary>
    /// This starts false, so the first toggle requests "Dark".
    /// </summary>
    private bool _isDarkMode;

    [Inject]
    private IJSRuntime JS { get; set; } = default!;

    /// <summary>
    /// Gets or sets the optional custom content.
    /// </summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Gets or sets optional branding markup rendered before the tenant label.
    /// </summary>
    [Parameter]
    public RenderFragment? BrandContent { get; set; }

    /// <summary>
    /// Gets or sets optional custom content rendered inside the primary navigation region.
    /// Use this when only a small, route-specific set of links should be rendered.
    /// </summary>
    [Parameter]
    public RenderFragment? AppBarPrimaryNavContent { get; set; }

    /// <summary>
    /// Gets or sets the optional tenant name; rendered as the tenant label when <see cref="BrandContent"/> is not provided.
    /// </summary>
    [Parameter]
    public string? TenantName { get; set; }

    /// <summary>
    /// Gets or sets top-level navigation entries rendered in the horizontal pill area.
    /// </summary>
    [Parameter]
    public IReadOnlyList<PortalTopMenuItem>? TopMenuItems { get; set; }

    /// <summary>
    /// Gets or sets whether to show the font-size toggle button.
    /// </summary>
    [Parameter]
    public bool ShowFontSizeControl { get; set; } = true;

    /// <summary>
    /// Gets or sets whether to show the dark/light mode toggle button.
    /// </summary>
    [Parameter]
    public bool ShowThemeToggle { get; set; } = true;

    /// <summary>
    /// Gets or sets the signed-in user display name.
    /// </summary>
    [Parameter]
    public string? UserName { get; set; }

    /// <summary>
    /// Gets or sets whether the right side should render a user profile/sign-out quick menu.
    /// </summary>
    [Parameter]
    public bool ShowUserMenu { get; set; }

    /// <summary>
    /// Gets or sets profile menu item label.
    /// </summary>
    [Parameter]
    public string ProfileLabel { get; set; } = "My Profile";

    /// <summary>
    /// Gets or sets profile page URL.
    /// </summary>
    [Parameter]
    public string ProfileUrl { get; set; } = "/admin/my-profile";

    /// <summary>
    /// Gets or sets a value indicating whether to show tenant administration actions.
    /// </summary>
    [Parameter]
    public bool ShowTenantAdministration { get; set; } = false;

    /// <summary>
    /// Gets or sets company profile menu item label.
    /// </summary>
    [Parameter]
    public string CompanyProfileLabel { get; set; } = "Company Profile";

    /// <summary>
    /// Gets or sets company profile page URL.
    /// </summary>
    [Parameter]
    public string CompanyProfileUrl { get; set; } = "/admin/company";

    /// <summary>
    /// Gets or sets portal users menu item label.
    /// </summary>
    [Parameter]
    public string PortalUsersLabel { get; set; } = "Users";

    /// <summary>
    /// Gets or sets portal users page URL.
    /// </summary>
    [Parameter]
    public string PortalUsersUrl { get; set; } = "/admin/portal-users";

    /// <summary>
    /// Gets or sets sign-out menu item label.
    /// </summary>
    [Parameter]
    public string SignOutLabel { get; set; } = "Sign Out";

    /// <summary>
    /// Gets or sets sign-out endpoint URL.
    /// </summary>
    [Parameter]
    public string SignOutUrl { get; set; } = "/Account/Logout";

    private async Task CycleFontScale()
    {
        // The modulo wraps the last index back to the first. With three entries, index 2 becomes
        // 0.
        _fontScaleIndex = (_fontScaleIndex + 1) % FontScales.Length;
        // The field is advanced before the JS call. If that call fails, the new index is kept and
        // sent again with the next change.
        await ApplyUiPreferencesAsync();
    }

    private async Task ToggleThemeMode()
    {
        _isDarkMode = !_isDarkMode;
        await ApplyUiPreferencesAsync();
    }

    private async Task ApplyUiPreferencesAsync()
    {
        try
        {
            // Both the font scale and the theme are sent on every change, so each call carries the
            // full current state. InvariantCulture with F2 always yields a dot separator, for
            // example "0.90", whatever the current culture.
            var cssVariables = new Dictionary<string, string?>
            {
                ["--core-user-font-scale"] = FontScales[_fontScaleIndex].ToString("F2", CultureInfo.InvariantCulture)
            };

            await JS.InvokeVoidAsync("CoreUIBlazor.applyCssVariables", cssVariables);
            // The theme is passed as the strings "Dark" or "Light".
            await JS.InvokeVoidAsync("CoreUIBlazor.applyAccessibility", _isDarkMode ? "Dark" : "Light", false, false, false);
        }
        catch
        {
            // Prerender/reconnect windows can temporarily lack module functions.
        }
    }

    /// <summary>
    /// A null or whitespace-only tenant name falls back to "Tenant".
    /// </summary>
    private string DisplayTenantName => string.IsNullOrWhiteSpace(TenantName) ? "Tenant" : TenantName;

    /// <summary>
    /// A null or whitespace-only user name falls back to "Account".
    /// </summary>
    private string DisplayUserName => string.IsNullOrWhiteSpace(UserName) ? "Account" : UserName;

    /// <summary>
    /// A null list and an empty list both mean the item renders with no submenu.
    /// </summary>
    private static bool HasChildren(PortalTopMenuItem item) =>
        item.Items is not null && item.Items.Count > 0;

    /// <summary>
    /// Returns the given URL, or "#" when it is empty.
    /// </summary>
    private static string ResolveUrl(string? url)
    {
        // Whitespace-only URLs count as empty, so dropdown-only parents still get a non-empty
        // href.
        if (string.IsNullOrWhiteSpace(url))
        {
            return "#";
        }

        return url;
    }
}

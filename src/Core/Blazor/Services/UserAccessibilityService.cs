using System.Text.Json;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using System.Globalization;

namespace Core.Blazor.Services;

/// <summary>
/// Loads the signed-in user's accessibility preferences and applies them as CSS variables.
/// </summary>
public interface IUserAccessibilityService
{
    /// <summary>
    /// Loads preferences from the preferences endpoint (if configured) and applies them to the portal.
    /// </summary>
    /// <returns>Task</returns>
    Task LoadAndApplyAsync(CancellationToken cancellationToken = default);
}

/// <summary>
/// Options for loading the signed-in user's preferences (theme mode + accessibility flags).
/// </summary>
public sealed class UserAccessibilityOptions
{
    /// <summary>Base address (e.g. Core API) for personalization preferences.</summary>
    public string? BaseAddress { get; set; }

    /// <summary>
    /// Endpoint returning a JSON object for the current user, for example
    /// <c>/api/core/personalization-settings/me</c>.
    /// </summary>
    public string? PreferencesEndpointPath { get; set; }
}

/// <summary>
/// Minimal client-side model of the user's stored preferences.
/// </summary>
public sealed class UserAccessibilityPreferences
{
    /// <summary>Light, Dark, or System.</summary>
    public string ThemeMode { get; init; } = "System";

    /// <summary>Increase contrast when true.</summary>
    public bool HighContrast { get; init; }

    /// <summary>Reduce motion and transitions when true.</summary>
    public bool ReducedMotion { get; init; }

    /// <summary>Use a dyslexia-friendly font stack when true.</summary>
    public bool DyslexiaFriendlyFont { get; init; }

    /// <summary>Global UI scale multiplier (for example 1.0 or 1.25).</summary>
    public double FontScale { get; init; } = 1.0;
}

/// <summary>
/// Applies user accessibility and presentation preferences by pushing CSS variables.
/// </summary>
public sealed class UserAccessibilityService : IUserAccessibilityService
{
    private readonly HttpClient? _httpClient;
    private readonly IJSRuntime _jsRuntime;
    private readonly UserAccessibilityOptions _options;

    /// <summary>
    /// Initializes a new instance of the <see cref="UserAccessibilityService"/> class.
    /// </summary>
    public UserAccessibilityService(
        IJSRuntime jsRuntime,
        IOptions<UserAccessibilityOptions>? options = null,
        IHttpClientFactory? httpClientFactory = null)
    {
        _jsRuntime = jsRuntime;
        _options = options?.Value ?? new UserAccessibilityOptions();
        // The client is only created when an endpoint path is set and a factory was injected.
        // Otherwise no request is made and the defaults are applied.
        _httpClient = !string.IsNullOrEmpty(_options.PreferencesEndpointPath) && httpClientFactory != null
            ? httpClientFactory.CreateClient("Core.Blazor.UserAccessibility")
            : null;
    }

    /// <inheritdoc />
    public async Task LoadAndApplyAsync(CancellationToken cancellationToken = default)
    {
        UserAccessibilityPreferences? prefs = null;

        if (_httpClient != null && !string.IsNullOrEmpty(_options.PreferencesEndpointPath))
        {
            try
            {
                // Relative path off HttpClient.BaseAddress, consistent with tenant theme HTTP calls
                var path = _options.PreferencesEndpointPath.TrimStart('/');
                var response = await _httpClient.GetAsync(path, cancellationToken);
                if (response.IsSuccessStatusCode)
                {
                    // A JSON null body yields null here, and malformed JSON throws into the catch;
                    // both end in the defaults below.
                    prefs = JsonSerializer.Deserialize<UserAccessibilityPreferences>(
                        await response.Content.ReadAsStringAsync(cancellationToken));
                }
            }
            catch
            {
                // Best-effort presentation; swallow errors like tenant theme loading does.
            }
        }

        // Every failed or skipped load ends here, so the defaults are still applied.
        prefs ??= new UserAccessibilityPreferences();

        var cssVars = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        // 1.0 is the default and writes nothing, and zero or negative scales are ignored.
        // Invariant culture with F2 gives 1.25 → "1.25" and 1.234 → "1.23", with a dot under any
        // locale.
        if (prefs.FontScale > 0 && prefs.FontScale != 1.0)
        {
            // User-level multiplier.
            cssVars["--core-user-font-scale"] = prefs.FontScale.ToString("F2", CultureInfo.InvariantCulture);
        }

        if (prefs.HighContrast)
        {
            cssVars["--core-user-high-contrast"] = "1";
        }

        if (prefs.ReducedMotion)
        {
            cssVars["--core-user-reduced-motion"] = "1";
        }

        if (prefs.DyslexiaFriendlyFont)
        {
            cssVars["--core-user-dyslexia-font"] = "1";
        }

        cssVars["--core-user-theme-mode"] = prefs.ThemeMode;

        if (cssVars.Count == 0)
        {
            return;
        }

        try
        {
            // Both calls share one try, so if the first throws, the second is skipped.
            await _jsRuntime.InvokeVoidAsync("CoreUIBlazor.applyCssVariables", cancellationToken, cssVars);

            await _jsRuntime.InvokeVoidAsync(
                    "CoreUIBlazor.applyAccessibility",
                    cancellationToken,
                    prefs.ThemeMode,
                    prefs.HighContrast,
                    prefs.ReducedMotion,
                    prefs.DyslexiaFriendlyFont);
        }
        catch
        {
            // Not in Blazor with JS; ignore.
        }
    }
}

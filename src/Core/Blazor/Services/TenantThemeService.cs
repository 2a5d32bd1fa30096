using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;

namespace Core.Blazor.Services;

/// <summary>
/// Loads tenant theme slots (from API or preferences) and applies them as CSS variables.
/// </summary>
public interface ITenantThemeService
{
    /// <summary>
    /// Loads theme from preferences endpoint (if configured) and applies to portal.
    /// </summary>
    /// <returns>Task</returns>
    Task LoadAndApplyAsync(CancellationToken cancellationToken = default);
}

/// <summary>
/// Options for tenant theme loading.
/// </summary>
public sealed class TenantThemeOptions
{
    /// <summary>
    /// Base address for the tenant preferences endpoint (e.g. Core API). Null = skip API load.
    /// </summary>
    public string? BaseAddress { get; set; }

    /// <summary>
    /// Path to preferences endpoint; override for flexibility.
    /// </summary>
    public string ThemeEndpointPath { get; set; } = "/api/core/tenants/me/preferences";

    /// <summary>
    /// Portal-wide brand theme override; merged under tenant API values.
    /// </summary>
    public IReadOnlyDictionary<string, string>? PortalBrandOverride { get; set; }

    /// <summary>
    /// Returns the current tenant UID for preferences lookup; null = skip.
    /// </summary>
    public Func<string?>? TenantUidProvider { get; set; }
}

/// <summary>
/// Default implementation: optional HTTP GET preferences, then apply keys starting with "theme." to CSS.
/// </summary>
public sealed class TenantThemeService : ITenantThemeService
{
    private readonly HttpClient? _httpClient;
    private readonly IJSRuntime _jsRuntime;
    private readonly TenantThemeOptions _options;

    /// <summary>
    /// Initializes a new instance of the <see cref="TenantThemeService"/> class.
    /// </summary>
    /// <param name="jsRuntime">JS runtime for applying CSS variables.</param>
    /// <param name="options">Theme options.</param>
    /// <param name="httpClientFactory">Optional HTTP client factory for fetching slots from API.</param>
    public TenantThemeService(
        IJSRuntime jsRuntime,
        IOptions<TenantThemeOptions>? options = null,
        IHttpClientFactory? httpClientFactory = null)
    {
        _jsRuntime = jsRuntime;
        _options = options?.Value ?? new TenantThemeOptions();
        // BaseAddress only decides whether a client is created; it is not assigned to the named
        // client here.
        _httpClient = _options.BaseAddress != null && httpClientFactory != null
            ? httpClientFactory.CreateClient("Core.Blazor.TenantTheme")
            : null;
    }

    /// <inheritdoc />
    public async Task LoadAndApplyAsync(CancellationToken cancellationToken = default)
    {
        // Keys are case-insensitive, so keys differing only in case collapse into one entry, and
        // the later write wins.
        var merged = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        // The brand override is written first, so tenant preference values merged afterwards
        // overwrite matching keys.
        if (_options.PortalBrandOverride is not null)
        {
            foreach (var kvp in _options.PortalBrandOverride)
                merged[kvp.Key] = kvp.Value;
        }

        // A null or empty tenant UID skips the request; the UID itself is not put into the request
        // path.
        if (_httpClient != null && _options.TenantUidProvider?.Invoke() is { Length: > 0 } tenantUid)
        {
            try
            {
                var path = _options.ThemeEndpointPath.TrimStart('/');
                var response = await _httpClient.GetAsync(path, cancellationToken);
                // A non-success status leaves only the brand override values.
                if (response.IsSuccessStatusCode)
                {
                    var prefs = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(
                        await response.Content.ReadAsStringAsync(cancellationToken));
                    if (prefs != null)
                        MergeThemeFromPreferences(prefs, merged);
                }
            }
            catch
            {
                // Theme is best-effort; tenant API values win over the brand override
            }
        }

        // With nothing to apply, the JS call is skipped.
        if (merged.Count == 0)
            return;

        try
        {
            await _jsRuntime.InvokeVoidAsync("CoreUIBlazor.applyCssVariables", cancellationToken, merged);
        }
        catch
        {
            // Not in Blazor with JS; ignore
        }
    }

    private static void MergeThemeFromPreferences(Dictionary<string, JsonElement> prefs, Dictionary<string, string> merged)
    {
        foreach (var kvp in prefs)
        {
            var key = kvp.Key;
            if (!key.StartsWith("theme.", StringComparison.OrdinalIgnoreCase))
                continue;
            // Turns a preference key into a CSS variable name, e.g. "theme.primary" becomes
            // "--core-semantic-primary".
            var cssVar = key.Replace("theme.", "--core-semantic-", StringComparison.OrdinalIgnoreCase);
            // Only JSON string values are applied; numbers, booleans and nulls are skipped.
            if (kvp.Value.ValueKind == JsonValueKind.String)
            {
                merged[cssVar] = kvp.Value.GetString() ?? "";
            }
        }
    }
}

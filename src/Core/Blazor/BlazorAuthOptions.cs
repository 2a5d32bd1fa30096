namespace Core.Blazor;

/// <summary>
/// Base URL of the Core API and the <c>X-API-Key</c> value Core's API key middleware expects in <c>apiKeys.json</c>.
/// Blazor <c>AuthApiClient</c> and static HTTP clients both use these values so login, HTTPS upstream calls, and Core enforcement stay aligned.
/// </summary>
/// <remarks>
/// <para>
/// <strong>Host URL:</strong> <c>ApiBaseUrl</c> must be a reachable absolute base URL (scheme + host + optional port), for example
/// <c>"http://localhost:5000"</c>. Do not rely on a browser page URL being the API URL (that would call the BFF or Blazor Server, not Core).
/// If unset, the default is <c>http://localhost:5000</c>.
/// </para>
/// <para>
/// <strong>Pattern — <c>builder.Configuration</c> then <c>builder.Services</c>:</strong> read <c>Configuration["…"]</c> wherever values come from — <c>appsettings.json</c>, environment variables,
/// user secrets, <c>KeyVault</c>, etc. Assign into this options instance, then pass it to <c>builder.Services.AddBlazorAuthentication(options)</c>.
/// Typical JSON section name is <see cref="SectionName"/> (<c>"BlazorAuth"</c>).
/// </para>
/// </remarks>
public sealed class BlazorAuthOptions
{
    /// <summary>Configuration root key for binding this type.</summary>
    public const string SectionName = "BlazorAuth";

    /// <summary>Base URL only. Used for login and <c>/api/core</c> calls. Default dev: <c>http://localhost:5000</c>.</summary>
    public string ApiBaseUrl { get; set; } = "http://localhost:5000";

    /// <summary>Sent as <c>X-API-Key</c> on Core requests; must match a key enabled for the portal in Core <c>apiKeys.json</c>.</summary>
    public string ApiKey { get; set; } = "default-api-key";

    // --- JWT validation (server-side; must match Core API issuer signing) ---

    /// <summary>Shared HMAC secret; must equal Core API <c>Jwt:SecretKey</c> for the same deployment.</summary>
    public string JwtSecretKey { get; set; } = "";

    /// <summary>Expected <c>iss</c> claim (matches Core API JWT issuer).</summary>
    public string JwtIssuer { get; set; } = "core.api";

    /// <summary>Expected <c>aud</c> claim (matches Core API JWT audience).</summary>
    public string JwtAudience { get; set; } = "core.api";
}

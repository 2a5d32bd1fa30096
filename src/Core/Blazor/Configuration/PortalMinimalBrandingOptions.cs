namespace Core.Blazor.Configuration;

/// <summary>
/// Optional minimal portal copy for the website shell / anonymous login wordmark footer, bound from configuration.
/// </summary>
/// <example>
/// Example appsettings.json:
/// "PortalMinimalBranding": { "Tagline": "Secure app entry.", "FooterNote": "Copyright 2026 Brand X" }
/// Wire via AddPortalMinimalBranding on IServiceCollection in your Program.cs.
/// </example>
public sealed class PortalMinimalBrandingOptions
{
    /// <summary>
    /// Typical configuration section key (configure your Program.cs to the same value or point at a different section name).
    /// </summary>
    public const string SectionName = "PortalMinimalBranding";

    /// <summary>
    /// Short tagline rendered under the anonymous lock icon.
    /// </summary>
    public string Tagline { get; set; } = "";

    /// <summary>
    /// Optional footer line. Empty means no special line in the layout.
    /// </summary>
    public string FooterNote { get; set; } = "";
}

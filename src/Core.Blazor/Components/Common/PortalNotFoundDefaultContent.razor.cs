using Microsoft.AspNetCore.Components;

namespace Core.Blazor.Components.Common;

/// <summary>
/// Default 404 body: centered minimal card (title, lead, primary home link).
/// </summary>
public partial class PortalNotFoundDefaultContent
{
    /// <summary>
    /// These defaults apply when the host passes no value. HomeHref defaults to the site root.
    /// </summary>
    [Parameter]
    public string Title { get; set; } = "Page not found";

    [Parameter]
    public string Description { get; set; } = "Sorry, that URL does not exist.";

    [Parameter]
    public string HomeLabel { get; set; } = "Back to home";

    [Parameter]
    public string HomeHref { get; set; } = "/";
}

using Microsoft.AspNetCore.Components;

namespace Core.Blazor.Components.Common;

/// <summary>
/// Displays an error banner for a component or page.
/// </summary>
public partial class ErrorPanel
{
    /// <summary>
    /// Gets or sets the error message to display.
    /// </summary>
    [Parameter]
    public string? Message { get; set; }

    /// <summary>
    /// Gets or sets optional markup to render below the message.
    /// </summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }
}

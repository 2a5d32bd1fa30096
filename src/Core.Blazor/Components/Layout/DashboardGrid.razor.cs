/*
 * Renders a grid container whose column limit is clamped to 1–4 and emitted both as a modifier
 * class and as a CSS custom property.
 */
using Microsoft.AspNetCore.Components;


namespace Core.Blazor.Components.Layout;


/// <summary>
/// Responsive container for dashboard cards and panels.
/// </summary>
public partial class DashboardGrid : ComponentBase
{
    private const int MinColumns    = 1;
    private const int MaxAllowedColumns = 4;

    [Parameter] public RenderFragment? ChildContent { get; set; }
    [Parameter] public string? Class { get; set; }
    /// <summary>Maximum column count (1–4). Default 3.</summary>
    [Parameter] public int MaxColumns { get; set; } = 3;
    [Parameter(CaptureUnmatchedValues = true)] public IReadOnlyDictionary<string, object>? AdditionalAttributes { get; set; }

    /// <summary>
    /// For example, MaxColumns 0 becomes 1, 7 becomes 4, and 3 stays 3.
    /// </summary>
    private int NormalizedColumns => Math.Clamp(MaxColumns, MinColumns, MaxAllowedColumns);

    private string CssClass
    {
        get
        {
            var parts = new List<string> { "core-dashboard-grid", $"core-dashboard-grid--max-{NormalizedColumns}" };
            // A blank or whitespace-only Class is skipped, so no trailing space is joined in.
            if (!string.IsNullOrWhiteSpace(Class))
                parts.Add(Class);
            return string.Join(" ", parts);
        }
    }

    private string Style => $"--core-dashboard-grid-max-columns: {NormalizedColumns};";
}

/*
 * Filter bar wrapper component taking child content, any unmatched attributes and an accessible
 * label that defaults to "Filters".
 */
using Microsoft.AspNetCore.Components;


namespace Core.Blazor.Components.Layout;


public partial class FilterBar : ComponentBase
{
    [Parameter] public RenderFragment? ChildContent { get; set; }
    [Parameter(CaptureUnmatchedValues = true)] public IReadOnlyDictionary<string, object>? AdditionalAttributes { get; set; }

    [Parameter] public string AriaLabel { get; set; } = "Filters";
}

/*
 * Marketing header component taking an optional logo string and a navigation fragment.
 */
using Microsoft.AspNetCore.Components;

namespace Core.Blazor.Components.Layout;


public partial class MarketingHeader : ComponentBase
{
    [Parameter] public string? Logo { get; set; }
    [Parameter] public RenderFragment? Navigation { get; set; }
}

/*
 * Identity bar component with a single child-content slot and no logic.
 */
using Microsoft.AspNetCore.Components;


namespace Core.Blazor.Components.Layout;


public partial class IdentityBar : ComponentBase
{
    [Parameter] public RenderFragment? ChildContent { get; set; }
}

/*
 * Layout shell component that takes page content and navigation menu render fragments.
 */
using Microsoft.AspNetCore.Components;


namespace Core.Blazor.Components.Layout;


public partial class AppShell : ComponentBase
{
    [Parameter] public RenderFragment? ChildContent { get; set; }

    [Parameter] public RenderFragment? NavMenuFragment { get; set; }
}

using Microsoft.AspNetCore.Components;


namespace Core.Blazor.Components.Layout;


public partial class DashboardGridDemo : ComponentBase
{
    // No code-behind logic needed. This page exists to showcase DashboardGrid at various MaxColumns settings.
}

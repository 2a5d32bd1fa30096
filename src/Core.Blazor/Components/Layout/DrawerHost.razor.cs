using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace Core.Blazor.Components.Layout;


public partial class DrawerHost : ComponentBase
{
    /// <summary>
    /// StarterApp uses a one-element array as a trigger-only Telerik data source
    /// so the template receives an argument and always renders DrawerContent.
    /// </summary>
    private static readonly object[] _drawerData = [new object()];

    [Parameter] public RenderFragment? NavMenuFragment { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }
    [Parameter] public bool Expanded { get; set; } = true;
    [Parameter] public EventCallback<bool> ExpandedChanged { get; set; }
    [Parameter] public DrawerMode Mode { get; set; } = DrawerMode.Push;
    [Parameter] public string DrawerWidth { get; set; } = "var(--core-drawer-width, 256px)";
    [Parameter] public bool MiniMode { get; set; }

    /// <summary>When true, shows a floating toggle at the left edge of the viewport so the drawer can be expanded/collapsed without scrolling.</summary>
    [Parameter] public bool ShowViewportDrawerToggle { get; set; }

    /// <summary>
    /// When true, always shows the nav rail (no collapse toggle). Used for the App Builder subsite so the nav bar is permanently visible.
    /// </summary>
    [Parameter] public bool FixedNavRail { get; set; }

    private bool _isExpanded = true;

    protected override void OnInitialized()
    {
        SyncExpandedFromParameters();
    }

    protected override void OnParametersSet()
    {
        SyncExpandedFromParameters();
    }

    /// <summary>
    /// This runs on init and on every parameter set, so each parent re-render replaces any local
    /// toggle state with Expanded.
    /// </summary>
    private void SyncExpandedFromParameters()
    {
        // FixedNavRail always shows the rail — never sync from Expanded.
        _isExpanded = !FixedNavRail && Expanded;
    }

    private Task OnExpandedChanged(bool value)
    {
        // With a fixed rail, toggles are ignored. The state is forced to false and ExpandedChanged
        // is never raised.
        if (FixedNavRail)
        {
            _isExpanded = false;
            return Task.CompletedTask;
        }

        // Local state is set before notifying, so the drawer follows the toggle even when no
        // parent handles ExpandedChanged.
        _isExpanded = value;
        return ExpandedChanged.InvokeAsync(value);
    }

    private Task ToggleFromViewportAsync()
    {
        // This flips the local state, not the Expanded parameter, so it stays right after internal
        // toggles.
        return OnExpandedChanged(!_isExpanded);
    }
}

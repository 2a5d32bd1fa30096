using Microsoft.AspNetCore.Components;

namespace Core.Blazor.Components.Common;

public partial class LoadingPanel
{
    /// <summary>
    /// Text that is displayed alongside the loading icon.
    /// </summary>
    [Parameter]
    public string LoadingText { get; set; } = "Loading...";
}

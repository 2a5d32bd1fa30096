// Stand-in for Telerik UI for Blazor: the enums Core.Blazor passes to the stand-in components.
namespace Telerik.Blazor;

/// <summary>How the drawer pane sits beside its content.</summary>
public enum DrawerMode
{
    Push,
    Overlay
}

/// <summary>The rendered <c>type</c> of a <see cref="Components.TelerikButton"/>.</summary>
public enum ButtonType
{
    Button,
    Submit
}

/// <summary>The rendered <c>type</c> of a <see cref="Components.TelerikTextBox"/> input.</summary>
public enum InputType
{
    Text,
    Password
}

/*
 * Wraps LoginForm in a div with class core-login and passes each submission on, unchanged, to the
 * parent's OnSubmit.
 */
using Core.Blazor.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Core.Blazor.Components.Identity;

public class Login : ComponentBase
{
    [Parameter]
    public EventCallback<LoginSubmitArgs> OnSubmit { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "core-login");
        builder.OpenComponent<LoginForm>(2);
        builder.AddComponentParameter(3, "OnSubmit", EventCallback.Factory.Create<LoginSubmitArgs>(this, HandleSubmit));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Awaiting lets the parent's async handler finish within this event; with no handler bound,
    /// the call completes without doing anything.
    /// </summary>
    private async Task HandleSubmit(LoginSubmitArgs args)
    {
        await OnSubmit.InvokeAsync(args);
    }
}

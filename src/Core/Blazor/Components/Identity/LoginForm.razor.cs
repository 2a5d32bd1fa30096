/*
 * Renders a plain HTML login form whose user name, password and remember-me inputs are two-way
 * bound to private fields. On submit it packs the current field values into LoginSubmitArgs for
 * the parent's OnSubmit. The binding uses onchange, so a value reaches its field when the input
 * commits a change, not on every keystroke.
 */
using Core.Blazor.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace Core.Blazor.Components.Identity;

public class LoginForm : ComponentBase
{
    [Parameter]
    public EventCallback<LoginSubmitArgs> OnSubmit { get; set; }

    /// <summary>
    /// These start as empty strings and false, so submitting without touching the inputs passes
    /// those values on.
    /// </summary>
    private string userName = "";
    private string password = "";
    private bool rememberMe;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "form");
        builder.AddAttribute(1, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, HandleSubmit));
        builder.AddAttribute(2, "class", "core-login-form");
        builder.OpenElement(3, "input");
        builder.AddAttribute(4, "type", "text");
        builder.AddAttribute(5, "placeholder", "User name");
        builder.AddAttribute(6, "value", BindConverter.FormatValue(userName));
        // The binder converts the event's value and assigns it to the field, then re-renders the
        // component.
        builder.AddAttribute(7, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => userName = value, userName));
        // Marks "value" as updated by the browser, so diffing does not overwrite what the user
        // typed with a stale field value.
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.AddMarkupContent(8, "\n    ");
        builder.OpenElement(9, "input");
        builder.AddAttribute(10, "type", "password");
        builder.AddAttribute(11, "placeholder", "Password");
        builder.AddAttribute(12, "value", BindConverter.FormatValue(password));
        builder.AddAttribute(13, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => password = value, password));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.AddMarkupContent(14, "\n    ");
        builder.OpenElement(15, "label");
        builder.OpenElement(16, "input");
        builder.AddAttribute(17, "type", "checkbox");
        builder.AddAttribute(18, "checked", BindConverter.FormatValue(rememberMe));
        builder.AddAttribute(19, "onchange", EventCallback.Factory.CreateBinder(this, (bool value) => rememberMe = value, rememberMe));
        // The checkbox reports its state through "checked" rather than "value", so that attribute
        // is the one marked.
        builder.SetUpdatesAttributeName("checked");
        builder.CloseElement();
        builder.AddContent(20, " Remember me");
        builder.CloseElement();
        builder.AddMarkupContent(21, "\n    ");
        builder.AddMarkupContent(22, "<button type=\"submit\">Sign in</button>");
        builder.CloseElement();
    }

    private async Task HandleSubmit()
    {
        // Reads the fields at submit time, so whatever was bound last is what the parent receives.
        await OnSubmit.InvokeAsync(new LoginSubmitArgs(userName, password, rememberMe));
    }
}

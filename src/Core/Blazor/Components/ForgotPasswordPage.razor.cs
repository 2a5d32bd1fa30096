/*
 * Renders a password-reset request page by building its render tree directly: a browser title, a
 * card header, and then either an email form or a confirmation, depending on _emailSent. The form
 * binds one email field to a private model that data annotations validate. EditForm calls
 * HandleForgotPassword only when validation passes, and that handler flips _emailSent so the next
 * render shows a success alert with a button back to /login. A danger alert appears under the form
 * only while _errorMessage holds text. The page's CSS is emitted inline after the markup.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace Core.Blazor.Components;

public class ForgotPasswordPage : ComponentBase
{
    [Inject] private NavigationManager Navigation { get; set; } = null!;

    /// <summary>
    /// Appended to the browser title, so the default gives "Forgot Password - Portal".
    /// </summary>
    [Parameter] public string AppName { get; set; } = "Portal";
    [Parameter] public string ApiKeyConfigPath { get; set; } = "Api:ApiKey";

    /// <summary>
    /// The same instance is the EditForm Model and the target of the text box's ValueChanged, so
    /// validation always checks what the user typed.
    /// </summary>
    private ForgotPasswordModel _forgotPasswordModel = new();
    private EditContext? _editContext;
    private string? _errorMessage;
    /// <summary>
    /// Selects which branch BuildRenderTree emits; nothing in this class sets it back to false, so
    /// once true the form stays hidden for this component instance.
    /// </summary>
    private bool _emailSent;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed per source position and the renderer diffs by them, so each
        // must stay a literal, unique and increasing, even across the two branches below.
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder =>
        {
            titleBuilder.AddContent(2, "Forgot Password - ");
            titleBuilder.AddContent(3, AppName);
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(4, "\n\n");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "login-container");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "login-card");
        builder.AddMarkupContent(9, "<div class=\"login-header\"><h2>Reset Password</h2>\n            <p class=\"text-muted\">Enter your email address and we'll send you a password reset link</p></div>");
        if (_emailSent)
        {
            builder.AddMarkupContent(10, "<div class=\"alert alert-success\"><h5>Email Sent!</h5>\n                <p>If an account exists with that email address, you will receive a password reset link shortly.</p></div>\n            ");
            builder.OpenComponent<TelerikButton>(11);
            builder.AddComponentParameter(12, "ThemeColor", "primary");
            builder.AddComponentParameter(13, "Class", "w-100");
            // Navigates within the app to the login route without a full page reload.
            builder.AddComponentParameter(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Navigation.NavigateTo("/login")));
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                buttonBuilder.AddMarkupContent(16, "\n                Back to Login\n            ");
            }));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<EditForm>(17);
            builder.AddComponentParameter(18, "Model", _forgotPasswordModel);
            // EditForm invokes this only after the validators report no errors; an invalid submit
            // just shows the ValidationMessage text instead.
            builder.AddComponentParameter(19, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleForgotPassword));
            builder.AddAttribute(20, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
            {
                // Must sit inside the EditForm so it attaches to the cascaded EditContext and
                // applies the Required and EmailAddress rules on the model.
                formBuilder.OpenComponent<DataAnnotationsValidator>(21);
                formBuilder.CloseComponent();
                formBuilder.AddMarkupContent(22, "\n                ");
                formBuilder.OpenElement(23, "div");
                formBuilder.AddAttribute(24, "class", "mb-3");
                formBuilder.OpenComponent<TelerikTextBox>(25);
                formBuilder.AddComponentParameter(26, "Value", _forgotPasswordModel.Email);
                // Writes each new value back into the model, since the text box itself holds no
                // state between renders.
                formBuilder.AddComponentParameter(27, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { _forgotPasswordModel.Email = value; }));
                // Identifies which model field this input edits, so the EditContext can track
                // changes and validation results for Email.
                formBuilder.AddComponentParameter(28, "ValueExpression", (Expression<Func<string>>)(() => _forgotPasswordModel.Email));
                formBuilder.AddComponentParameter(29, "Placeholder", "Email address");
                formBuilder.CloseComponent();
                formBuilder.AddMarkupContent(30, "\n                    ");
                formBuilder.OpenComponent<ValidationMessage<string>>(31);
                // Must point at the same field as ValueExpression above, or the message will not
                // show that field's errors.
                formBuilder.AddComponentParameter(32, "For", (Expression<Func<string>>)(() => _forgotPasswordModel.Email));
                formBuilder.CloseComponent();
                formBuilder.CloseElement();
                formBuilder.AddMarkupContent(33, "\n                ");
                formBuilder.OpenComponent<TelerikButton>(34);
                // A submit button makes a click submit the EditForm and run validation.
                formBuilder.AddComponentParameter(35, "ButtonType", ButtonType.Submit);
                formBuilder.AddComponentParameter(36, "ThemeColor", "primary");
                formBuilder.AddComponentParameter(37, "Class", "w-100");
                formBuilder.AddAttribute(38, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.AddContent(39, "Send Reset Link");
                }));
                formBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            // Shown only while there is error text, and only in the form branch.
            if (!string.IsNullOrEmpty(_errorMessage))
            {
                builder.OpenElement(40, "div");
                builder.AddAttribute(41, "class", "alert alert-danger mt-3");
                builder.AddContent(42, _errorMessage);
                builder.CloseElement();
            }
            builder.AddMarkupContent(43, "<div class=\"mt-3 text-center\"><a href=\"/login\" class=\"text-decoration-none\">Back to Login</a></div>");
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(44, "\n\n\n");
        builder.AddMarkupContent(45, "<style>\n    .login-container {\n        display: flex;\n        justify-content: center;\n        align-items: center;\n        min-height: 100vh;\n        background: linear-gradient(135deg, #667eea 0%, #764ba2 100%);\n    }\n\n    .login-card {\n        background: white;\n        padding: 2rem;\n        border-radius: 8px;\n        box-shadow: 0 4px 6px rgba(0, 0, 0, 0.1);\n        width: 100%;\n        max-width: 400px;\n    }\n\n    .login-header {\n        text-align: center;\n        margin-bottom: 2rem;\n    }\n\n    .login-header h2 {\n        color: #333;\n        margin-bottom: 0.5rem;\n    }\n</style>");
    }

    protected override void OnInitialized()
    {
        _editContext = new EditContext(_forgotPasswordModel);
    }

    /// <summary>
    /// Clears any earlier error and sets the flag synchronously; Blazor re-renders after the event
    /// callback completes, which swaps the form for the confirmation.
    /// </summary>
    private Task HandleForgotPassword()
    {
        _errorMessage = null;
        _emailSent = true;
        return Task.CompletedTask;
    }

    private class ForgotPasswordModel
    {
        /// <summary>
        /// An empty value fails Required, and a value without an '@' fails EmailAddress, so either
        /// one blocks OnValidSubmit.
        /// </summary>
        [Required(ErrorMessage = "Email is required")]
        [EmailAddress(ErrorMessage = "Invalid email address")]
        public string Email { get; set; } = string.Empty;
    }
}

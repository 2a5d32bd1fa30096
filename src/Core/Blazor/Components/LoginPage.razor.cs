/*
 * Renders a sign-in page whose EditForm collects an email and password into a private model that
 * data annotations check, then calls HandleLogin on a valid submit. HandleLogin sends the
 * credentials, together with an API key read from configuration, through AuthApiClient. It
 * optionally rejects accounts whose user type differs from RequiredUserType, hands the returned
 * token and user to AuthService, and navigates to /dashboard only when AuthService reports
 * success. Every failure path inside HandleLogin sets _errorMessage instead of letting an
 * exception escape, and the next render shows that message in an alert under the form.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Core.Api.Clients;
using Core.Blazor.Services;
using Core.Contracts;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace Core.Blazor.Components;

public class LoginPage : ComponentBase
{
    [Inject] private AuthService AuthService { get; set; } = null!;
    [Inject] private ILogger<LoginPage> Logger { get; set; } = null!;
    [Inject] private NavigationManager Navigation { get; set; } = null!;
    [Inject] private IConfiguration Configuration { get; set; } = null!;
    [Inject] private AuthApiClient AuthApi { get; set; } = null!;

    [Parameter] public string AppName { get; set; } = "Portal";
    [Parameter] public string AppSubtitle { get; set; } = "Sign in to access your account";
    /// <summary>
    /// Empty means any user type is accepted. Otherwise the comparison uses string inequality,
    /// which is ordinal and case-sensitive, so "Admin" does not match "admin".
    /// </summary>
    [Parameter] public string RequiredUserType { get; set; } = string.Empty;
    /// <summary>
    /// A configuration key read on each login attempt; the colon is the IConfiguration section
    /// separator, so "Api:ApiKey" reads ApiKey under the Api section.
    /// </summary>
    [Parameter] public string ApiKeyConfigPath { get; set; } = "Api:ApiKey";
    [Parameter] public string ApiBaseUrlConfigPath { get; set; } = "Api:BaseUrl";
    /// <summary>
    /// Collects any attributes the parent passes that match no declared parameter, so those
    /// attributes do not raise an error when parameters are set.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object>? AdditionalAttributes { get; set; }

    private LoginModel _loginModel = new();
    private EditContext? _editContext;
    /// <summary>
    /// Cleared at the start of every attempt, so a message from an earlier attempt never outlives a
    /// new one.
    /// </summary>
    private string? _errorMessage;
    /// <summary>
    /// Assigned by the reference capture only when the error branch renders, so it is null until
    /// the first error.
    /// </summary>
    private TelerikNotification? _notificationRef;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // With the defaults, the browser title becomes "Login - Portal".
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder =>
        {
            titleBuilder.AddContent(2, "Login - ");
            titleBuilder.AddContent(3, AppName);
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(4, "\n\n");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "login-container");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "login-card");
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "login-header");
        builder.OpenElement(11, "h2");
        builder.AddContent(12, AppName);
        builder.CloseElement();
        builder.AddMarkupContent(13, "\n            ");
        builder.OpenElement(14, "p");
        builder.AddAttribute(15, "class", "text-muted");
        builder.AddContent(16, AppSubtitle);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(17, "\n\n        ");
        builder.OpenComponent<EditForm>(18);
        builder.AddComponentParameter(19, "Model", _loginModel);
        // EditForm calls HandleLogin only after both fields pass their annotations; otherwise the
        // per-field ValidationMessage components show the errors.
        builder.AddComponentParameter(20, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleLogin));
        builder.AddAttribute(21, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
        {
            formBuilder.OpenComponent<DataAnnotationsValidator>(22);
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(23, "\n            ");
            formBuilder.OpenElement(24, "div");
            formBuilder.AddAttribute(25, "class", "mb-3");
            formBuilder.OpenComponent<TelerikTextBox>(26);
            formBuilder.AddComponentParameter(27, "Value", _loginModel.Email);
            formBuilder.AddComponentParameter(28, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { _loginModel.Email = value; }));
            // Ties this input to the Email field, so the EditContext validates it and the
            // ValidationMessage below shows its errors.
            formBuilder.AddComponentParameter(29, "ValueExpression", (Expression<Func<string>>)(() => _loginModel.Email));
            formBuilder.AddComponentParameter(30, "Placeholder", "Email address");
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(31, "\n                ");
            formBuilder.OpenComponent<ValidationMessage<string>>(32);
            formBuilder.AddComponentParameter(33, "For", (Expression<Func<string>>)(() => _loginModel.Email));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(34, "\n            ");
            formBuilder.OpenElement(35, "div");
            formBuilder.AddAttribute(36, "class", "mb-3");
            formBuilder.OpenComponent<TelerikTextBox>(37);
            // Masks the typed characters; binding and validation work the same as for the email
            // box.
            formBuilder.AddComponentParameter(38, "InputType", InputType.Password);
            formBuilder.AddComponentParameter(39, "Value", _loginModel.Password);
            formBuilder.AddComponentParameter(40, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { _loginModel.Password = value; }));
            formBuilder.AddComponentParameter(41, "ValueExpression", (Expression<Func<string>>)(() => _loginModel.Password));
            formBuilder.AddComponentParameter(42, "Placeholder", "Password");
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(43, "\n                ");
            formBuilder.OpenComponent<ValidationMessage<string>>(44);
            formBuilder.AddComponentParameter(45, "For", (Expression<Func<string>>)(() => _loginModel.Password));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(46, "\n            ");
            formBuilder.OpenComponent<TelerikButton>(47);
            formBuilder.AddComponentParameter(48, "ButtonType", ButtonType.Submit);
            formBuilder.AddComponentParameter(49, "ThemeColor", "primary");
            formBuilder.AddComponentParameter(50, "Class", "w-100");
            formBuilder.AddAttribute(51, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                buttonBuilder.AddContent(52, "Sign In");
            }));
            formBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        // The notification and the alert are both emitted only while there is error text.
        if (!string.IsNullOrEmpty(_errorMessage))
        {
            builder.OpenComponent<TelerikNotification>(53);
            builder.AddComponentReferenceCapture(54, value => _notificationRef = (TelerikNotification)value);
            builder.CloseComponent();
            builder.AddMarkupContent(55, "\n            ");
            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "alert alert-danger mt-3");
            builder.AddContent(58, _errorMessage);
            builder.CloseElement();
        }
        // This link shows in both the success and error states, below any alert.
        builder.AddMarkupContent(59, "<div class=\"mt-3 text-center\"><a href=\"/forgot-password\" class=\"text-decoration-none\">Forgot your password?</a></div>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(60, "\n\n\n");
        builder.AddMarkupContent(61, "<style>\n    .login-container {\n        display: flex;\n        justify-content: center;\n        align-items: center;\n        min-height: 100vh;\n        background: linear-gradient(135deg, #667eea 0%, #764ba2 100%);\n    }\n\n    .login-card {\n        background: white;\n        padding: 2rem;\n        border-radius: 8px;\n        box-shadow: 0 4px 6px rgba(0, 0, 0, 0.1);\n        width: 100%;\n        max-width: 400px;\n    }\n\n    .login-header {\n        text-align: center;\n        margin-bottom: 2rem;\n    }\n\n    .login-header h2 {\n        color: #333;\n        margin-bottom: 0.5rem;\n    }\n</style>");
    }

    protected override void OnInitialized()
    {
        _editContext = new EditContext(_loginModel);
    }

    /// <summary>
    /// Blazor re-renders once the synchronous part of this handler reaches its first await and
    /// again when it finishes, so the cleared error disappears while the request is pending. The
    /// new message appears afterward.
    /// </summary>
    private async Task HandleLogin()
    {
        _errorMessage = null;
        try
        {
            var apiKey = Configuration[ApiKeyConfigPath] ?? "default-api-key";
            var loginRequest = new LoginRequest(_loginModel.Email, _loginModel.Password);

            // A null result is treated as rejected credentials; any exception thrown here or later
            // in the try goes to the catch block.
            var result = await AuthApi.LoginAsync(loginRequest, null, apiKey);
            if (result is not null)
            {
                // Check user type if required
                if (!string.IsNullOrEmpty(RequiredUserType) && result.User.UserType != RequiredUserType)
                {
                    // For example, with RequiredUserType "Admin" and a returned UserType
                    // "Customer", the message reads "This portal is for Admins only. Your account
                    // type is Customer." AuthService is never called in that case.
                    _errorMessage = $"This portal is for {RequiredUserType}s only. Your account type is {result.User.UserType}.";
                    return;
                }

                // AuthService reports storage success as a bool; navigation happens only when it
                // returns true.
                var tokenStored = await AuthService.LoginAsync(result.Token, result.User);
                if (!tokenStored)
                {
                    _errorMessage = "Failed to store authentication token. Please try again.";
                    return;
                }

                // forceLoad false keeps the navigation inside the running app instead of doing a
                // full page reload.
                Navigation.NavigateTo("/dashboard", forceLoad: false);
            }
            else
            {
                _errorMessage = "Invalid email or password";
            }
        }
        catch (Exception ex)
        {
            // The full exception goes to the log, while the user sees only a generic message.
            Logger.LogError(ex, "Login error");
            _errorMessage = "An error occurred during login. Please try again.";
        }
    }

    private class LoginModel
    {
        /// <summary>
        /// An empty email fails Required, and a value without an '@' fails EmailAddress; the
        /// password only has to be non-empty.
        /// </summary>
        [Required(ErrorMessage = "Email is required")]
        [EmailAddress(ErrorMessage = "Invalid email address")]
        public string Email { get; set; } = string.Empty;

        [Required(ErrorMessage = "Password is required")]
        public string Password { get; set; } = string.Empty;
    }
}

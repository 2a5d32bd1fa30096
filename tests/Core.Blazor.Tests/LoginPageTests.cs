/*
 * Drives LoginPage end to end against a CoreApiHandler that plays the Core API login endpoint and
 * records each request. AuthApiClient is wired through AddBlazorAuthentication, and the outcome is
 * read from AuthService and NavigationManager. The cases cover a good login, logins that are
 * refused or that fail, and form validation that stops any request from being sent.
 * ForgotPasswordPage is checked for its email validation and for its way back to /login.
 */
using System.Net;
using Bunit.TestDoubles;
using Core.Api.Clients;
using Core.Blazor.Components;
using Core.Blazor.Extensions;
using Core.Blazor.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Core.Blazor.Tests;

public class LoginPageTests : BunitContext
{
    /// <summary>
    /// A token carrying email and UserType claims; the handler returns it, and the good-login test
    /// expects AuthService to give back this same string.
    /// </summary>
    private readonly string _token = TestSupport.CreateToken(new("email", "staff@example.com"), new("UserType", "Staff"));
    private readonly CoreApiHandler _api;

    public LoginPageTests()
    {
        // Answers 200 with the token and user only when X-API-Key is "configured-key" and the body
        // holds the expected password; any other request gets 401. The $$$ raw string interpolates
        // through triple braces, so the single braces stay literal JSON.
        _api = new CoreApiHandler((request, body) =>
            request.Headers.GetValues("X-API-Key").Single() == "configured-key" && body!.Contains("\"password\":\"Staff123!\"")
                ? CoreApiHandler.Json($$$"""{"token":"{{{_token}}}","user":{"email":"staff@example.com","userType":"Staff"}}""")
                : new HttpResponseMessage(HttpStatusCode.Unauthorized));
        // No ApiKey is set in these options, but the handler needs "configured-key", so the
        // good-login test only passes if the page sends the key from the "Api:ApiKey"
        // configuration entry.
        Services.AddBlazorAuthentication(new BlazorAuthOptions { ApiBaseUrl = "http://core.test", JwtSecretKey = TestSupport.Secret });
        // Swaps in the recording handler as AuthApiClient's primary handler, so no network is
        // used.
        Services.AddHttpClient<AuthApiClient>().ConfigurePrimaryHttpMessageHandler(() => _api);
        Services.AddSessionStorage();
        Services.AddSingleton<IConfiguration>(new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string?> { ["Api:ApiKey"] = "configured-key" }).Build());
    }

    private async Task<IRenderedComponent<LoginPage>> SubmitAsync(string email, string password, string requiredUserType = "")
    {
        // An empty RequiredUserType is used by the cases that do not test the user-type check; the
        // good login passes "Staff" to match the returned user.
        var cut = Render<LoginPage>(p => p.Add(c => c.RequiredUserType, requiredUserType));
        cut.Find("input[placeholder='Email address']").Input(email);
        cut.Find("input[type=password]").Input(password);
        // Input fires the fields' input bindings; SubmitAsync awaits the async submit handler
        // before the test looks at the result.
        await cut.Find("form").SubmitAsync();
        return cut;
    }

    [Fact]
    public async Task A_good_pair_goes_through_the_Core_API_stores_token_and_user_and_goes_to_the_dashboard()
    {
        await SubmitAsync("staff@example.com", "Staff123!", requiredUserType: "Staff");

        var nav = Services.GetRequiredService<NavigationManager>();
        Assert.Equal("http://localhost/dashboard", nav.Uri);
        var (request, body) = Assert.Single(_api.Requests);
        Assert.Equal("http://core.test/api/core/auth/login", request.RequestUri!.ToString());
        // The body is camelCase JSON holding only the email and password.
        Assert.Equal("""{"email":"staff@example.com","password":"Staff123!"}""", body);

        var auth = Services.GetRequiredService<AuthService>();
        Assert.Equal(_token, await auth.GetTokenAsync());
        Assert.Equal("Staff", (await auth.GetUserInfoAsync())!.UserType);
    }

    /// <summary>
    /// Three failure paths: the right password with RequiredUserType "Student" while the API
    /// returns a Staff user gives the portal-type message; a wrong password gets a 401 and gives
    /// the invalid-credentials message; a null password selects a handler that throws, which gives
    /// the generic error.
    /// </summary>
    [Theory]
    [InlineData("Staff123!", "Student", "This portal is for Students only. Your account type is Staff.")]
    [InlineData("wrong", "", "Invalid email or password")]
    [InlineData(null, "", "An error occurred during login. Please try again.")]
    public async Task A_refused_login_shows_its_message_and_stays_on_the_page(string? password, string requiredUserType, string message)
    {
        // Configuring the primary handler again after the constructor did makes this throwing
        // handler the one AuthApiClient uses.
        if (password is null)
            Services.AddHttpClient<AuthApiClient>().ConfigurePrimaryHttpMessageHandler(() =>
                new CoreApiHandler((_, _) => throw new HttpRequestException("Connection refused")));

        var cut = await SubmitAsync("staff@example.com", password ?? "Staff123!", requiredUserType);

        // WaitForAssertion retries until the alert appears, since it can show up on a later async
        // re-render.
        cut.WaitForAssertion(() => Assert.Equal(message, cut.Find(".alert-danger").TextContent));
        Assert.Equal("http://localhost/", Services.GetRequiredService<NavigationManager>().Uri);
        // Even the case where the API accepted the credentials but the user type did not match
        // leaves no user stored.
        Assert.Null(await Services.GetRequiredService<AuthService>().GetUserInfoAsync());
    }

    [Theory]
    [InlineData("", "", "Email is required|Password is required")]
    [InlineData("not-an-email", "x", "Invalid email address")]
    public async Task An_invalid_form_shows_its_messages_and_calls_nothing(string email, string password, string messages)
    {
        var cut = await SubmitAsync(email, password);

        // Messages are compared in order: an empty form shows both required messages, while a
        // malformed email shows only the format message and the password "x" passes.
        Assert.Equal(messages.Split('|'), cut.FindAll(".validation-message").Select(m => m.TextContent));
        Assert.Empty(_api.Requests);
    }
}

public class ForgotPasswordPageTests : BunitContext
{
    [Fact]
    public void A_valid_email_shows_Email_Sent_and_a_button_back_to_login()
    {
        // No API client is registered here; the test checks only the page's own validation,
        // success panel and navigation.
        var cut = Render<ForgotPasswordPage>();
        cut.Find("input[placeholder='Email address']").Input("someone@example.com");
        cut.Find("form").Submit();

        Assert.Equal("Email Sent!", cut.Find(".alert-success h5").TextContent);
        // The success panel's button leads back to /login.
        cut.Find("button").Click();
        Assert.Equal("http://localhost/login", Services.GetRequiredService<NavigationManager>().Uri);
    }

    [Theory]
    [InlineData("", "Email is required")]
    [InlineData("someone", "Invalid email address")]
    public void An_invalid_email_stays_on_the_form_with_its_message(string email, string message)
    {
        var cut = Render<ForgotPasswordPage>();
        cut.Find("input[placeholder='Email address']").Input(email);
        cut.Find("form").Submit();

        Assert.Equal(message, cut.Find(".validation-message").TextContent);
        Assert.Empty(cut.FindAll(".alert-success"));
    }
}

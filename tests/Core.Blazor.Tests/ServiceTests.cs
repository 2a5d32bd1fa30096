/*
 * Tests the services that Core.Blazor registers. The tenant theme and user accessibility services
 * fetch preferences over named HttpClients routed to CoreApiHandler and push the results to the
 * browser through JS interop calls that bUnit records and the tests verify. AuthService keeps the
 * token and user in session storage. The registration extensions wire up the auth client, JWT
 * bearer validation, the session timeout, user-type policies and branding options.
 */
using System.Net;
using System.Security.Claims;
using Core.Api.Clients;
using Core.Blazor.Configuration;
using Core.Blazor.Extensions;
using Core.Blazor.Services;
using Core.Contracts;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using Microsoft.JSInterop;

namespace Core.Blazor.Tests;

public class TenantThemeServiceTests : BunitContext
{
    /// <summary>
    /// Only the string "theme." entries reach the CSS variables, whatever their letter case:
    /// "THEME.accent" still maps. The numeric theme.radius and the non-theme locale entry are
    /// dropped.
    /// </summary>
    private const string Preferences = """{"theme.primary":"#0b7a75","theme.radius":4,"locale":"en-US","THEME.accent":"#f2a541"}""";

    /// <summary>
    /// In loose mode, JS calls that were not set up return default results instead of failing, and
    /// are still recorded for VerifyInvoke.
    /// </summary>
    public TenantThemeServiceTests() => JSInterop.Mode = JSRuntimeMode.Loose;

    /// <summary>
    /// Registers tenant branding with a fixed brand override of primary and surface colours. It
    /// routes the "Core.Blazor.TenantTheme" named client to a handler that replies with whatever
    /// the test passes in as the answer.
    /// </summary>
    private CoreApiHandler AddTenantBranding(string? baseAddress, string? tenantUid, Func<HttpResponseMessage> answer)
    {
        var api = new CoreApiHandler((_, _) => answer());
        Services.AddTenantBranding(o =>
        {
            o.BaseAddress = baseAddress;
            o.TenantUidProvider = () => tenantUid;
            o.PortalBrandOverride = new Dictionary<string, string> { ["--core-semantic-primary"] = "#000000", ["--core-semantic-surface"] = "#ffffff" };
        });
        Services.AddHttpClient("Core.Blazor.TenantTheme").ConfigurePrimaryHttpMessageHandler(() => api);
        return api;
    }

    /// <summary>
    /// VerifyInvoke asserts exactly one applyCssVariables call and returns it; its first argument
    /// is the dictionary of variables that was applied.
    /// </summary>
    private IDictionary<string, string> Applied() =>
        (IDictionary<string, string>)JSInterop.VerifyInvoke("CoreUIBlazor.applyCssVariables").Arguments[0]!;

    [Fact]
    public async Task Tenant_theme_strings_override_the_brand_and_are_applied_as_semantic_variables()
    {
        var api = AddTenantBranding("http://core.test", "tenant-1", () => CoreApiHandler.Json(Preferences));

        await Services.GetRequiredService<ITenantThemeService>().LoadAndApplyAsync();

        Assert.Equal("http://core.test/api/core/tenants/me/preferences", Assert.Single(api.Requests).Request.RequestUri!.ToString());
        // Worked result: the override gives primary #000000 and surface #ffffff; the tenant's
        // theme.primary replaces primary with #0b7a75, surface is left as it was, and THEME.accent
        // adds accent #f2a541.
        Assert.Equal(new Dictionary<string, string>
        {
            ["--core-semantic-primary"] = "#0b7a75",
            ["--core-semantic-surface"] = "#ffffff",
            ["--core-semantic-accent"] = "#f2a541"
        }, Applied());
    }

    /// <summary>
    /// With no base address or an empty tenant uid, no request is sent. With both present, one
    /// request is sent and the API throws. In every case the override's primary #000000 is still
    /// applied.
    /// </summary>
    [Theory]
    [InlineData(null, "tenant-1", false)]
    [InlineData("http://core.test", "", false)]
    [InlineData("http://core.test", "tenant-1", true)]
    public async Task Without_base_address_or_tenant_nothing_is_fetched_and_API_errors_leave_the_brand(
        string? baseAddress, string tenantUid, bool apiFails)
    {
        var api = AddTenantBranding(baseAddress, tenantUid, () => throw new HttpRequestException("down"));

        await Services.GetRequiredService<ITenantThemeService>().LoadAndApplyAsync();

        Assert.Equal(apiFails, api.Requests.Count == 1);
        Assert.Equal("#000000", Applied()["--core-semantic-primary"]);
    }
}

/// <summary>
/// Checks that personalization preferences fetched from the API become CSS variables and an
/// applyAccessibility call, and that a failing or unreadable response falls back to defaults.
/// </summary>
public class UserAccessibilityServiceTests : BunitContext
{
    public UserAccessibilityServiceTests() => JSInterop.Mode = JSRuntimeMode.Loose;

    /// <summary>
    /// Registers the service against a fixed endpoint, routes its named client to a handler with
    /// the given answer, runs the load, and returns the variables passed to the single
    /// applyCssVariables call.
    /// </summary>
    private async Task<IDictionary<string, string>> LoadAsync(Func<HttpResponseMessage> answer)
    {
        Services.AddUserAccessibility(o =>
        {
            o.BaseAddress = "http://core.test";
            o.PreferencesEndpointPath = "/api/core/personalization-settings/me";
        });
        Services.AddHttpClient("Core.Blazor.UserAccessibility").ConfigurePrimaryHttpMessageHandler(() => new CoreApiHandler((_, _) => answer()));

        await Services.GetRequiredService<IUserAccessibilityService>().LoadAndApplyAsync();
        return (IDictionary<string, string>)JSInterop.VerifyInvoke("CoreUIBlazor.applyCssVariables").Arguments[0]!;
    }

    [Fact]
    public async Task Preferences_from_the_API_become_CSS_variables_and_accessibility_flags()
    {
        var variables = await LoadAsync(() => CoreApiHandler.Json(
            """{"ThemeMode":"Dark","HighContrast":true,"ReducedMotion":true,"DyslexiaFriendlyFont":true,"FontScale":1.25}"""));

        // Worked mapping: FontScale 1.25 gives "1.25", each true flag gives "1", and ThemeMode
        // "Dark" passes through unchanged.
        Assert.Equal(new Dictionary<string, string>
        {
            ["--core-user-font-scale"] = "1.25",
            ["--core-user-high-contrast"] = "1",
            ["--core-user-reduced-motion"] = "1",
            ["--core-user-dyslexia-font"] = "1",
            ["--core-user-theme-mode"] = "Dark"
        }, variables);
        // applyAccessibility gets the theme mode first, then the high-contrast, reduced-motion and
        // dyslexia-font flags, in that order.
        Assert.Equal(["Dark", true, true, true], JSInterop.VerifyInvoke("CoreUIBlazor.applyAccessibility").Arguments);
    }

    /// <summary>
    /// FontScale 1.0 and false flags are left out, leaving only the theme mode. A 500 status or a
    /// body that is not JSON gives the defaults: theme "System", every flag false and no scale.
    /// </summary>
    [Theory]
    [InlineData("""{"ThemeMode":"Light","FontScale":1.0}""", HttpStatusCode.OK, "Light")]
    [InlineData("{}", HttpStatusCode.InternalServerError, "System")]
    [InlineData("not json", HttpStatusCode.OK, "System")]
    public async Task Font_scale_1_is_left_out_and_a_failing_API_gives_the_defaults(string json, HttpStatusCode status, string themeMode)
    {
        var variables = await LoadAsync(() => CoreApiHandler.Json(json, status));

        Assert.Equal(new Dictionary<string, string> { ["--core-user-theme-mode"] = themeMode }, variables);
        Assert.Equal([themeMode, false, false, false], JSInterop.VerifyInvoke("CoreUIBlazor.applyAccessibility").Arguments);
    }
}

/// <summary>
/// Builds AuthService from a plain ServiceCollection, without bUnit.
/// </summary>
public class AuthServiceTests
{
    /// <summary>
    /// The given IJSRuntime becomes the backing for session storage, so a test can watch what is
    /// stored or make storage fail.
    /// </summary>
    private static AuthService Create(IJSRuntime? jsRuntime = null)
    {
        var services = new ServiceCollection().AddSessionStorage(jsRuntime);
        services.AddBlazorAuthentication(new BlazorAuthOptions { JwtSecretKey = TestSupport.Secret });
        return services.BuildServiceProvider().GetRequiredService<AuthService>();
    }

    [Fact]
    public async Task Token_and_user_are_stored_protected_read_back_and_cleared()
    {
        var storage = new SessionStorageJsRuntime();
        var auth = Create(storage);

        Assert.True(await auth.LoginAsync("token-1", new AuthUser("staff@example.com", "Staff")));
        // No stored value contains the plain email, which shows that the user is stored protected
        // and not as readable JSON.
        Assert.DoesNotContain(storage.Items.Values, v => v.Contains("staff@example.com"));
        Assert.Equal("token-1", await auth.GetTokenAsync());
        Assert.Equal(new AuthUser("staff@example.com", "Staff"), await auth.GetUserInfoAsync());

        // Logout removes every stored entry, not just the token.
        await auth.LogoutAsync();
        Assert.Empty(storage.Items);
        Assert.Null(await auth.GetTokenAsync());
        Assert.Null(await auth.GetUserInfoAsync());
    }

    /// <summary>
    /// Every storage call throws; the test shows that LoginAsync returns false, that both reads
    /// return null, and that LogoutAsync completes without throwing.
    /// </summary>
    [Fact]
    public async Task Storage_failures_give_false_and_null()
    {
        var auth = Create(new BrokenJsRuntime());

        Assert.False(await auth.LoginAsync("token-1", new AuthUser("staff@example.com", "Staff")));
        Assert.Null(await auth.GetTokenAsync());
        Assert.Null(await auth.GetUserInfoAsync());
        await auth.LogoutAsync();
    }

    /// <summary>
    /// A token built with CreateToken yields its email and UserType claims; a malformed string
    /// gives null instead of an exception.
    /// </summary>
    [Fact]
    public void Claims_come_from_the_token_and_a_bad_token_gives_null()
    {
        var auth = Create();
        var principal = auth.GetClaimsPrincipalFromToken(TestSupport.CreateToken(new("email", "staff@example.com"), new("UserType", "Staff")));

        Assert.Equal("Staff", principal!.FindFirst("UserType")!.Value);
        Assert.Equal("staff@example.com", principal.FindFirst("email")!.Value);
        Assert.Null(auth.GetClaimsPrincipalFromToken("not-a-jwt"));
    }

    /// <summary>
    /// Throws JSException on every call, whichever overload is used.
    /// </summary>
    private sealed class BrokenJsRuntime : IJSRuntime
    {
        public ValueTask<TValue> InvokeAsync<TValue>(string identifier, object?[]? args) => throw new JSException("circuit gone");
        public ValueTask<TValue> InvokeAsync<TValue>(string identifier, CancellationToken cancellationToken, object?[]? args) => throw new JSException("circuit gone");
    }
}

/// <summary>
/// Checks what the registration extensions put into a service collection by resolving the services
/// and options that result.
/// </summary>
public class RegistrationTests
{
    [Fact]
    public async Task AddBlazorAuthentication_wires_the_API_client_JWT_validation_session_and_AuthService()
    {
        // Refuses every login with 401, so LoginAsync returns null; only the recorded request's
        // shape is checked.
        var api = new CoreApiHandler((_, _) => new HttpResponseMessage(HttpStatusCode.Unauthorized));
        var services = new ServiceCollection().AddSessionStorage();
        // ApiBaseUrl ends with a slash, and the expected URI below still has a single slash before
        // "api".
        services.AddBlazorAuthentication(new BlazorAuthOptions
        {
            ApiBaseUrl = "http://core.test/",
            ApiKey = "portal-key",
            JwtSecretKey = TestSupport.Secret,
            JwtIssuer = "issuer.test",
            JwtAudience = "audience.test"
        });
        services.AddHttpClient<AuthApiClient>().ConfigurePrimaryHttpMessageHandler(() => api);
        var provider = services.BuildServiceProvider();

        // No baseUrl or apiKey is passed, so the address and the X-API-Key header must come from
        // the client set up by AddBlazorAuthentication.
        Assert.Null(await provider.GetRequiredService<AuthApiClient>().LoginAsync(new LoginRequest("a@b.c", "x")));
        var request = Assert.Single(api.Requests).Request;
        Assert.Equal("http://core.test/api/core/auth/login", request.RequestUri!.ToString());
        Assert.Equal("portal-key", request.Headers.GetValues("X-API-Key").Single());

        // "Bearer" is the default JwtBearer scheme name. A ClockSkew of zero means tokens are
        // rejected right at their expiry, and the signing key's bytes are the UTF-8 encoding of
        // the configured secret.
        var validation = provider.GetRequiredService<IOptionsMonitor<JwtBearerOptions>>().Get("Bearer").TokenValidationParameters;
        Assert.Equal(("issuer.test", "audience.test", TimeSpan.Zero), (validation.ValidIssuer, validation.ValidAudience, validation.ClockSkew));
        Assert.Equal(TestSupport.Secret, System.Text.Encoding.UTF8.GetString(((SymmetricSecurityKey)validation.IssuerSigningKey).Key));
        Assert.True(validation.ValidateIssuer && validation.ValidateAudience && validation.ValidateLifetime && validation.ValidateIssuerSigningKey);

        // Registration also sets the session idle timeout to 30 minutes.
        Assert.Equal(TimeSpan.FromMinutes(30), provider.GetRequiredService<IOptions<SessionOptions>>().Value.IdleTimeout);
        Assert.NotNull(provider.GetRequiredService<AuthService>());
    }

    /// <summary>
    /// With one user-type policy, the default policy requires that type, and an identity with no
    /// UserType claim fails the named policy. With two, the default accepts either type but not a
    /// third, while each named policy still accepts only its own type.
    /// </summary>
    [Fact]
    public async Task User_type_policy_requires_the_UserType_claim_and_is_the_default_policy()
    {
        // Logging is added because the authorization service takes a logger.
        var provider = new ServiceCollection().AddLogging().AddBlazorUserTypePolicy("StaffOnly", "Staff").BuildServiceProvider();
        var authorization = provider.GetRequiredService<IAuthorizationService>();
        var policy = await provider.GetRequiredService<IAuthorizationPolicyProvider>().GetDefaultPolicyAsync();
        // Builds an authenticated principal, through the "jwt" authentication type, carrying a
        // single UserType claim.
        ClaimsPrincipal User(string userType) => new(new ClaimsIdentity([new Claim("UserType", userType)], "jwt"));

        Assert.True((await authorization.AuthorizeAsync(User("Staff"), null, policy)).Succeeded);
        Assert.False((await authorization.AuthorizeAsync(User("Student"), null, policy)).Succeeded);
        Assert.False((await authorization.AuthorizeAsync(new ClaimsPrincipal(new ClaimsIdentity("jwt")), null, "StaffOnly")).Succeeded);

        provider = new ServiceCollection().AddLogging().AddBlazorUserTypePolicy("StaffOnly", "Staff").AddBlazorUserTypePolicy("StudentOnly", "Student").BuildServiceProvider();
        authorization = provider.GetRequiredService<IAuthorizationService>();
        policy = await provider.GetRequiredService<IAuthorizationPolicyProvider>().GetDefaultPolicyAsync();
        Assert.True((await authorization.AuthorizeAsync(User("Staff"), null, policy)).Succeeded);
        Assert.True((await authorization.AuthorizeAsync(User("Student"), null, policy)).Succeeded);
        Assert.False((await authorization.AuthorizeAsync(User("Org"), null, policy)).Succeeded);
        Assert.False((await authorization.AuthorizeAsync(User("Student"), null, "StaffOnly")).Succeeded);
    }

    [Fact]
    public void Portal_ceremony_calls_stay_no_ops_and_minimal_branding_binds_from_configuration()
    {
        var services = new ServiceCollection();
        var app = new object();
        // These service extensions return the same collection and register nothing, as the empty
        // assertion below confirms.
        Assert.Same(services, services.AddCoreUIBlazor().AddPortalShell().AddWebsiteShell());
        Assert.Empty(services);
        // These extensions work on any object, and each returns the very instance it was called
        // on.
        Assert.Same(app, app.UseCoreUIBlazorTheme().MapCoreUILogin("/auth/login"));

        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["Branding:Tagline"] = "Secure app entry.",
            ["Branding:FooterNote"] = "Brand X"
        }).Build();
        // Binds the "Branding" section into PortalMinimalBrandingOptions, so Tagline and
        // FooterNote come from configuration.
        var options = services.AddPortalMinimalBranding(configuration, "Branding").BuildServiceProvider()
            .GetRequiredService<IOptions<PortalMinimalBrandingOptions>>().Value;
        Assert.Equal(("Secure app entry.", "Brand X"), (options.Tagline, options.FooterNote));
    }
}

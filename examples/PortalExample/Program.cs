/*
 * Configures and runs the example portal by registering interactive server components and the Core
 * portal, auth, branding and accessibility services, then serving App with not-found re-execution,
 * antiforgery and static assets.
 */
using Core.Blazor;
using Core.Blazor.Extensions;
using PortalExample.Components;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddRazorComponents().AddInteractiveServerComponents();

// When the section is absent, default options are used, so ApiBaseUrl below takes its default
// value.
var authOptions = builder.Configuration.GetSection(BlazorAuthOptions.SectionName).Get<BlazorAuthOptions>() ?? new BlazorAuthOptions();
builder.Services.AddPortalShell();
builder.Services.AddBlazorAuthentication(authOptions);
builder.Services.AddTenantBranding(options =>
{
    options.BaseAddress = authOptions.ApiBaseUrl;
    // The lambda reads configuration each time it is invoked, not once at startup.
    options.TenantUidProvider = () => builder.Configuration["Tenant:Uid"];
});
builder.Services.AddUserAccessibility(options =>
{
    options.BaseAddress = authOptions.ApiBaseUrl;
    options.PreferencesEndpointPath = "/api/core/personalization-settings/me";
});
builder.Services.AddPortalMinimalBranding(builder.Configuration);

var app = builder.Build();

app.UseStatusCodePagesWithReExecute("/not-found", createScopeForStatusCodePages: true);
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();

app.Run();

using Core.Blazor.Configuration;
using Core.Blazor.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Core.Blazor.Extensions;

/// <summary>
/// Portal-style ceremony for Core Blazor apps (pairs with <c>Microsoft.AspNetCore.Components.Web</c> <c>AddRazorComponents</c> in projects that use it).
/// </summary>
public static class PortalBuilderExtensions
{
    /// <summary>
    /// Call site for shared Core.Blazor service registration; registers nothing today.
    /// Call once near the start of your <c>Program.cs</c>.
    /// </summary>
    /// <param name="services">DI container.</param>
    /// <returns>The same <see cref="IServiceCollection"/> for chaining.</returns>
    public static IServiceCollection AddCoreUIBlazor(this IServiceCollection services)
    {
        // AddPortalShell and AddWebsiteShell both delegate here, so a registration added in this
        // method reaches all three entry points.
        return services;
    }

    /// <summary>
    /// Optional dev hook for future middleware such as localization or feature flags; no-op today so apps can wire the same call site early.
    /// </summary>
    /// <param name="app">Application builder (passed through).</param>
    /// <returns>The application builder.</returns>
    public static object UseCoreUIBlazorTheme(this object app)
    {
        // This extends object, so the call is offered on any value once this namespace is
        // imported. The argument comes back typed as object, so further typed chaining needs a
        // cast.
        return app;
    }

    /// <summary>
    /// Call site for the shared login page route (default <c>/login</c>); returns the builder unchanged today.
    /// </summary>
    /// <param name="builder">Endpoint route builder (<see cref="IEndpointRouteBuilder"/> or similar).</param>
    /// <param name="path">Route path, for example <c>/login</c> or <c>/auth/login</c>.</param>
    /// <returns>The same builder.</returns>
    public static T MapCoreUILogin<T>(this T builder, string path = "/login") where T : class
    {
        // The path argument is ignored. The generic T keeps the caller's static type, so chaining
        // continues without a cast.
        return builder;
    }

    /// <summary>
    /// Extended alias for <see cref="AddCoreUIBlazor"/> for apps that want an explicit portal ceremony name.
    /// </summary>
    /// <param name="services">DI container.</param>
    /// <returns>The same <see cref="IServiceCollection"/> for chaining.</returns>
    public static IServiceCollection AddPortalShell(this IServiceCollection services)
    {
        services.AddCoreUIBlazor();
        return services;
    }

    /// <summary>
    /// Public marketing-style shell: same core registration as <see cref="AddPortalShell"/>; layout shells differ by app.
    /// </summary>
    /// <param name="services">DI container.</param>
    /// <returns>The same <see cref="IServiceCollection"/> for chaining.</returns>
    public static IServiceCollection AddWebsiteShell(this IServiceCollection services)
    {
        services.AddCoreUIBlazor();
        return services;
    }

    /// <summary>
    /// Registers <see cref="TenantThemeService"/> and its HTTP client for CSS variable load on app start.
    /// </summary>
    /// <param name="services">DI container.</param>
    /// <param name="configure">Optional configuration for theme endpoint and tenant UID.</param>
    /// <returns>The same <see cref="IServiceCollection"/> for chaining.</returns>
    public static IServiceCollection AddTenantBranding(
        this IServiceCollection services,
        Action<TenantThemeOptions>? configure = null)
    {
        // Without a delegate, options come from whatever else configures TenantThemeOptions, or
        // else from a default instance.
        if (configure != null)
            services.Configure(configure);
        services.AddHttpClient("Core.Blazor.TenantTheme", (sp, client) =>
        {
            // This runs each time a client is created. An empty or missing BaseAddress leaves the
            // client without one. A value that is not an absolute URI makes new Uri throw at
            // creation.
            var opts = sp.GetService<IOptions<TenantThemeOptions>>()?.Value;
            if (!string.IsNullOrEmpty(opts?.BaseAddress))
                client.BaseAddress = new Uri(opts.BaseAddress);
        });
        services.AddScoped<ITenantThemeService, TenantThemeService>();
        return services;
    }

    /// <summary>
    /// Registers <see cref="UserAccessibilityService"/> and its HTTP client for CSS variable load on app start.
    /// </summary>
    /// <param name="services">DI container.</param>
    /// <param name="configure">Optional configuration for accessibility/preferences endpoint.</param>
    /// <returns>The same <see cref="IServiceCollection"/> for chaining.</returns>
    public static IServiceCollection AddUserAccessibility(
        this IServiceCollection services,
        Action<UserAccessibilityOptions>? configure = null)
    {
        if (configure != null)
            services.Configure(configure);
        // The name must match the one UserAccessibilityService passes to CreateClient; any other
        // name gets a default client without this base address.
        services.AddHttpClient("Core.Blazor.UserAccessibility", (sp, client) =>
        {
            var opts = sp.GetService<IOptions<UserAccessibilityOptions>>()?.Value;
            if (!string.IsNullOrEmpty(opts?.BaseAddress))
                client.BaseAddress = new Uri(opts.BaseAddress);
        });
        services.AddScoped<IUserAccessibilityService, UserAccessibilityService>();
        return services;
    }

    /// <summary>
    /// Binds <see cref="PortalMinimalBrandingOptions"/> for minimal footer/login wordmark text used by website shell / portal minimal layout.
    /// </summary>
    /// <param name="services">DI container.</param>
    /// <param name="configuration">Configuration root.</param>
    /// <param name="sectionName">Config section name; defaults to <see cref="PortalMinimalBrandingOptions.SectionName"/>.</param>
    /// <returns>The same <see cref="IServiceCollection"/> for chaining.</returns>
    public static IServiceCollection AddPortalMinimalBranding(
        this IServiceCollection services,
        IConfiguration configuration,
        string? sectionName = null)
    {
        // Only null selects the default section name. A missing section binds nothing and leaves
        // the option defaults in place.
        var name = sectionName ?? PortalMinimalBrandingOptions.SectionName;
        var section = configuration.GetSection(name);
        services.AddOptions<PortalMinimalBrandingOptions>()
            .Bind(section);
        return services;
    }
}

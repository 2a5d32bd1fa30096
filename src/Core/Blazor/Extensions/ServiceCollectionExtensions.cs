using System.Text;
using Core.Api.Clients;
using Core.Blazor.Configuration;
using Core.Blazor.Services;
using Core.Logging;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Authorization.Infrastructure;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;

namespace Core.Blazor.Extensions;

/// <summary>
/// Extension methods for configuring Core Blazor services
/// </summary>
public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Adds Blazor authentication services including API client and session state
    /// </summary>
    /// <param name="services">The service collection</param>
    /// <param name="options">Bound <see cref="BlazorAuthOptions"/> (client + JWT); lets apps supply secrets from User Secrets or env
    /// without wiring <see cref="AuthApiClient"/> registration separately.</param>
    public static IServiceCollection AddBlazorAuthentication(
        this IServiceCollection services,
        BlazorAuthOptions options)
    {
        var o = options ?? new BlazorAuthOptions();
        var apiBase = new Uri((o.ApiBaseUrl ?? "http://localhost:5000").TrimEnd('/') + "/");
        var apiKey = o.ApiKey ?? "default-api-key";

        // Register HttpClient for AuthApiClient
        services.AddHttpClient<AuthApiClient>(client =>
        {
            client.BaseAddress = apiBase;
            client.DefaultRequestHeaders.Add("X-API-Key", apiKey);
        });

        // This throws while services are registered, so a missing secret stops startup rather than
        // failing each token check.
        var secretKey = o.JwtSecretKey
            ?? throw new InvalidOperationException(
                "JWT SecretKey not configured (set BlazorAuth:JwtSecretKey or bind BlazorAuthOptions from config).");
        var issuer = o.JwtIssuer ?? "core.api";
        var audience = o.JwtAudience ?? "core.api";

        // Configure JWT authentication (aligned with standard bearer validation)
        services.AddAuthentication("Bearer")
            .AddJwtBearer(bearerOptions =>
            {
                // A ClockSkew of zero rejects a token as soon as its expiry passes, without the
                // library's default five-minute grace.
                bearerOptions.TokenValidationParameters = new TokenValidationParameters
                {
                    ValidateIssuer = true,
                    ValidateAudience = true,
                    ValidateLifetime = true,
                    ValidateIssuerSigningKey = true,
                    ValidIssuer = issuer,
                    ValidAudience = audience,
                    IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(secretKey)),
                    ClockSkew = TimeSpan.Zero
                };
            });

        // Add distributed memory cache for session state
        services.AddDistributedMemoryCache();
        services.AddSession(options =>
        {
            options.IdleTimeout = TimeSpan.FromMinutes(30);
            options.Cookie.HttpOnly = true;
            // IsEssential lets the session cookie be written even when cookie consent has not been
            // given.
            options.Cookie.IsEssential = true;
        });

        // Add authentication services
        services.TryAddSingleton<ICoreLoggerFactory, CoreLoggerFactory>();
        services.AddScoped<AuthService>();

        return services;
    }

    /// <summary>
    /// Adds authorization policy for specific user type
    /// </summary>
    /// <param name="services">The service collection</param>
    /// <param name="policyName">Name of the policy</param>
    /// <param name="userType">Required user type (e.g., "Staff", "Student", "Org")</param>
    public static IServiceCollection AddBlazorUserTypePolicy(
        this IServiceCollection services,
        string policyName,
        string userType)
    {
        services.AddAuthorization(options =>
        {
            options.AddPolicy(policyName, policy =>
                policy.RequireClaim("UserType", userType));

            // The default policy accepts every user type registered so far, not only this one
            var userTypes = options.DefaultPolicy.Requirements
                .OfType<ClaimsAuthorizationRequirement>()
                .Where(r => r.ClaimType == "UserType")
                .SelectMany(r => r.AllowedValues ?? [])
                .Append(userType);
            // This rebuilds the default policy from UserType requirements only, so any other
            // requirement of the previous default is dropped. Example: policies for "Staff" then
            // "Student" leave a default policy requiring UserType Staff or Student.
            options.DefaultPolicy = new AuthorizationPolicyBuilder()
                .RequireClaim("UserType", userTypes)
                .Build();
        });

        return services;
    }
}

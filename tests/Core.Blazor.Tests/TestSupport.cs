/*
 * Test doubles for an HTTP API, for browser session storage and for signed tokens. CoreApiHandler
 * hands each request and its body text to a supplied answer function and logs both.
 * SessionStorageJsRuntime keeps sessionStorage in a dictionary so ProtectedSessionStorage can
 * store and read values without a browser. AddSessionStorage wires these into a service
 * collection, and CreateToken issues HMAC-signed JWTs carrying the given claims.
 */
using System.Net;
using System.Security.Claims;
using System.Text;
using Microsoft.AspNetCore.Components.Server.ProtectedBrowserStorage;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Microsoft.JSInterop;

namespace Core.Blazor.Tests;

/// <summary>Answers HTTP requests as the Core API would, recording each request and its body.</summary>
internal sealed class CoreApiHandler(Func<HttpRequestMessage, string?, HttpResponseMessage> answer) : HttpMessageHandler
{
    /// <summary>
    /// Requests are kept in arrival order, each paired with its body text, or with null when the
    /// request had no content.
    /// </summary>
    public List<(HttpRequestMessage Request, string? Body)> Requests { get; } = [];

    /// <summary>
    /// Builds a UTF-8 application/json response from raw JSON text, with 200 OK unless another
    /// status is given.
    /// </summary>
    public static HttpResponseMessage Json(string json, HttpStatusCode status = HttpStatusCode.OK) =>
        new(status) { Content = new StringContent(json, Encoding.UTF8, "application/json") };

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        // The body is read before the answer runs, so the answer can branch on it and the recorded
        // text is kept with the request.
        var body = request.Content is null ? null : await request.Content.ReadAsStringAsync(cancellationToken);
        Requests.Add((request, body));
        return answer(request, body);
    }
}

/// <summary>The browser's sessionStorage as ProtectedSessionStorage calls it through JS interop.</summary>
internal sealed class SessionStorageJsRuntime : IJSRuntime
{
    public Dictionary<string, string> Items { get; } = [];

    public ValueTask<TValue> InvokeAsync<TValue>(string identifier, object?[]? args) =>
        InvokeAsync<TValue>(identifier, CancellationToken.None, args);

    public ValueTask<TValue> InvokeAsync<TValue>(string identifier, CancellationToken cancellationToken, object?[]? args)
    {
        // Every supported call passes the storage key as its first argument, and setItem passes
        // the value as its second.
        var key = (string)args![0]!;
        switch (identifier)
        {
            case "sessionStorage.setItem": Items[key] = (string)args[1]!; break;
            case "sessionStorage.removeItem": Items.Remove(key); break;
            // A missing key yields null, as the browser's getItem does, and the value is cast to
            // the requested type.
            case "sessionStorage.getItem": return ValueTask.FromResult((TValue)(object?)Items.GetValueOrDefault(key)!);
            // Any other identifier throws, so an unexpected interop call fails the test.
            default: throw new JSException($"Unexpected call {identifier}");
        }
        return ValueTask.FromResult(default(TValue)!);
    }
}

internal static class TestSupport
{
    /// <summary>
    /// Its UTF-8 bytes are the HMAC key for CreateToken; HS256 signing in Microsoft.IdentityModel
    /// needs a key of at least 256 bits, that is at least 32 bytes.
    /// </summary>
    public const string Secret = "tests-secret-key-of-at-least-thirty-two-bytes";

    /// <summary>Protected session storage over <see cref="SessionStorageJsRuntime"/>, as Blazor Server provides it.</summary>
    public static IServiceCollection AddSessionStorage(this IServiceCollection services, IJSRuntime? jsRuntime = null)
    {
        // A given runtime is registered in place of a new in-memory one.
        services.AddSingleton(jsRuntime ?? new SessionStorageJsRuntime());
        // Ephemeral keys live only in memory, so values protected through this provider can only
        // be unprotected by the same provider instance.
        services.AddSingleton<IDataProtectionProvider>(new EphemeralDataProtectionProvider());
        // Scoped, so each scope gets its own ProtectedSessionStorage, while all scopes share the
        // singleton runtime and data protection and thus the same stored items.
        services.AddScoped(sp => new ProtectedSessionStorage(sp.GetRequiredService<IJSRuntime>(), sp.GetRequiredService<IDataProtectionProvider>()));
        return services;
    }

    /// <summary>
    /// Issues a compact JWT with issuer and audience both "core.api", valid for one hour from now
    /// and signed with HS256 over Secret; code that validates it needs the same key, issuer and
    /// audience.
    /// </summary>
    public static string CreateToken(params Claim[] claims) => new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
    {
        Issuer = "core.api",
        Audience = "core.api",
        Expires = DateTime.UtcNow.AddHours(1),
        Subject = new ClaimsIdentity(claims),
        SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes(Secret)), SecurityAlgorithms.HmacSha256)
    });
}

using System.Net.Http.Json;
using Core.Contracts;

namespace Core.Api.Clients;

/// <summary>
/// Typed client for the Core API auth endpoints; its base address and <c>X-API-Key</c> are set by <c>AddBlazorAuthentication</c>.
/// </summary>
public sealed class AuthApiClient(HttpClient httpClient)
{
    private const string LoginPath = "api/core/auth/login";

    /// <summary>
    /// Posts the credentials to the Core API login endpoint.
    /// </summary>
    /// <param name="request">Email and password.</param>
    /// <param name="baseUrl">Core API base URL to use instead of the client's base address; null keeps the client's.</param>
    /// <param name="apiKey">Sent as <c>X-API-Key</c> when given.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>The login result, or null when the API refuses the login.</returns>
    public async Task<LoginResponse?> LoginAsync(
        LoginRequest request,
        string? baseUrl = null,
        string? apiKey = null,
        CancellationToken cancellationToken = default)
    {
        var uri = baseUrl is null
            ? new Uri(LoginPath, UriKind.Relative)
            : new Uri(new Uri(baseUrl.TrimEnd('/') + "/"), LoginPath);
        using var message = new HttpRequestMessage(HttpMethod.Post, uri) { Content = JsonContent.Create(request) };
        if (!string.IsNullOrEmpty(apiKey))
            message.Headers.Add("X-API-Key", apiKey);

        using var response = await httpClient.SendAsync(message, cancellationToken);
        if (!response.IsSuccessStatusCode)
            return null;

        return await response.Content.ReadFromJsonAsync<LoginResponse>(cancellationToken);
    }
}

using Core.Logging;
using Microsoft.AspNetCore.Components.Server.ProtectedBrowserStorage;
using System.Security.Claims;
using System.IdentityModel.Tokens.Jwt;
using Core.Contracts;

namespace Core.Blazor.Services;

/// <summary>
/// Service for managing authentication state in Blazor Server
/// </summary>
public class AuthService
{
    private readonly ProtectedSessionStorage _sessionStorage;
    private readonly ICoreLogger _logger;

    public AuthService(ProtectedSessionStorage sessionStorage, ICoreLoggerFactory loggerFactory)
    {
        _sessionStorage = sessionStorage;
        _logger = loggerFactory.CreateLogger<AuthService>();
    }

    /// <summary>
    /// Stores authentication token in protected session storage
    /// </summary>
    public async Task<bool> LoginAsync(string token, AuthUser userInfo)
    {
        try
        {
            // The token is written before the user info, so a failure storing the user info still
            // returns false after the token has been saved.
            await _sessionStorage.SetAsync("auth_token", token);
            await _sessionStorage.SetAsync("user_info", userInfo);
            return true;
        }
        catch (Exception ex)
        {
            _logger.Error("Error storing auth token", ex);
            return false;
        }
    }

    /// <summary>
    /// Removes authentication token from protected session storage
    /// </summary>
    public async Task LogoutAsync()
    {
        try
        {
            // Both keys are deleted and any failure is only logged, so callers cannot tell whether
            // logout actually cleared storage.
            await _sessionStorage.DeleteAsync("auth_token");
            await _sessionStorage.DeleteAsync("user_info");
        }
        catch (Exception ex)
        {
            _logger.Error("Error clearing auth token", ex);
        }
    }

    /// <summary>
    /// Gets the authentication token from protected session storage
    /// </summary>
    public async Task<string?> GetTokenAsync()
    {
        try
        {
            var result = await _sessionStorage.GetAsync<string>("auth_token");
            // A missing key, a value that cannot be read, and a thrown exception all give null, so
            // callers cannot tell these cases apart.
            return result.Success ? result.Value : null;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Gets the current user information from protected session storage
    /// </summary>
    public async Task<AuthUser?> GetUserInfoAsync()
    {
        try
        {
            var result = await _sessionStorage.GetAsync<AuthUser>("user_info");
            return result.Success ? result.Value : null;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Creates a ClaimsPrincipal from a JWT token
    /// </summary>
    public ClaimsPrincipal? GetClaimsPrincipalFromToken(string token)
    {
        // A malformed or empty token yields null instead of throwing.
        try
        {
            var handler = new JwtSecurityTokenHandler();
            var jwtToken = handler.ReadJwtToken(token);
            // The authentication type is non-empty, so the resulting identity reports
            // IsAuthenticated as true.
            var identity = new ClaimsIdentity(jwtToken.Claims, "jwt");
            return new ClaimsPrincipal(identity);
        }
        catch
        {
            return null;
        }
    }
}

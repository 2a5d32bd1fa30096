namespace Core.Contracts;

/// <summary>
/// Signed-in user as returned by the Core API login and kept in session storage.
/// </summary>
public sealed record AuthUser(string Email, string UserType);

/// <summary>
/// Credentials posted to the Core API login endpoint.
/// </summary>
public sealed record LoginRequest(string Email, string Password);

/// <summary>
/// Successful Core API login: the JWT and the user it was issued for.
/// </summary>
public sealed record LoginResponse(string Token, AuthUser User);

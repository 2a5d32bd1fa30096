namespace Core.Blazor.Models;

/// <summary>
/// Event args for the shared login form submit callback.
/// </summary>
/// <param name="UserName">Username or email.</param>
/// <param name="Password">Password.</param>
/// <param name="RememberMe">Whether to keep the user signed in longer (app-defined).</param>
public record LoginSubmitArgs(string UserName, string Password, bool RememberMe);

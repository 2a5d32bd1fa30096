// Stand-in for the Core API: answers the three requests Core.Blazor sends (login, tenant preferences,
// user preferences) from the data files in Data/ and the settings in appsettings.json. Not the real service.
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

var builder = WebApplication.CreateBuilder(args);
var settings = builder.Configuration.GetSection("CoreApi");
var app = builder.Build();

string DataFile(string key) => Path.Combine(app.Environment.ContentRootPath, settings[key]!);

app.MapPost("/api/core/auth/login", (HttpRequest request, LoginRequest login) =>
{
    if (request.Headers["X-API-Key"] != settings["ApiKey"])
        return Results.Unauthorized();

    var users = JsonSerializer.Deserialize<List<StoredUser>>(File.ReadAllText(DataFile("UsersFile")), JsonSerializerOptions.Web)!;
    var user = users.FirstOrDefault(u =>
        string.Equals(u.Email, login.Email, StringComparison.OrdinalIgnoreCase) && u.Password == login.Password);
    if (user is null)
        return Results.Unauthorized();

    var token = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
    {
        Issuer = settings["JwtIssuer"],
        Audience = settings["JwtAudience"],
        Expires = DateTime.UtcNow.AddMinutes(settings.GetValue<int>("TokenLifetimeMinutes")),
        Subject = new ClaimsIdentity([new Claim(JwtRegisteredClaimNames.Email, user.Email), new Claim("UserType", user.UserType)]),
        SigningCredentials = new SigningCredentials(
            new SymmetricSecurityKey(Encoding.UTF8.GetBytes(settings["JwtSecretKey"]!)), SecurityAlgorithms.HmacSha256)
    });

    return Results.Ok(new { token, user = new { user.Email, user.UserType } });
});

app.MapGet("/api/core/tenants/me/preferences",
    () => Results.Text(File.ReadAllText(DataFile("TenantPreferencesFile")), "application/json"));

app.MapGet("/api/core/personalization-settings/me",
    () => Results.Text(File.ReadAllText(DataFile("UserPreferencesFile")), "application/json"));

app.Run();

internal sealed record LoginRequest(string Email, string Password);

internal sealed record StoredUser(string Email, string Password, string UserType);

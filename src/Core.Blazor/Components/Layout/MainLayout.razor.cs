/*
 * Authorized main layout that loads the user's email from AuthService on initialization, and on
 * logout calls AuthService before force-reloading to /login.
 */
using Core.Blazor.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Telerik.Blazor.Components;

namespace Core.Blazor.Components.Layout;

[Authorize]
public partial class MainLayout : LayoutComponentBase
{
    [Parameter] public string AppName { get; set; }            = "Portal";
    [Parameter] public RenderFragment? NavMenuItems { get; set; }

    [Inject] private NavigationManager Navigation  { get; set; } = null!;
    [Inject] private AuthService       AuthService { get; set; } = null!;

    /// <summary>
    /// Shows "User" until user info arrives, and keeps it when none is returned.
    /// </summary>
    private string? _userEmail = "User";

    protected override async Task OnInitializedAsync()
    {
        var userInfo = await AuthService.GetUserInfoAsync();
        if (userInfo is not null)
        {
            _userEmail = userInfo.Email;
        }
    }

    private async Task Logout()
    {
        await AuthService.LogoutAsync();
        // Passing true forces a full page load instead of client-side routing.
        Navigation.NavigateTo("/login", true);
    }
}

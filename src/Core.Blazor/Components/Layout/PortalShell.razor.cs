using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.Blazor.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace Core.Blazor.Components.Layout
{
    public class PortalShell : ComponentBase
    {
        private bool _drawerExpanded = true;
        private bool _drawerExpandedSeeded;

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "core-portal-shell " + ShellCssClass + " " + ((CompactNavRail ? "core-portal-shell--compact-nav-rail" : "")));
            __builder.OpenComponent<Core.Blazor.Components.Layout.IdentityBar>(2);
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\n    ");
            __builder.OpenComponent<Core.Blazor.Components.Layout.AppBar>(4);
            __builder.AddComponentParameter(5, "TenantName", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(TenantName));
            __builder.AddComponentParameter(6, "UserName", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(UserName));
            __builder.AddComponentParameter(7, "TopMenuItems", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IReadOnlyList<Core.Blazor.Components.Layout.PortalTopMenuItem>>(TopMenuItems));
            __builder.AddComponentParameter(8, "AppBarPrimaryNavContent", AppBarPrimaryNavContent);
            __builder.AddComponentParameter(9, "BrandContent", BrandContent);
            __builder.AddComponentParameter(10, "ShowUserMenu", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(ShowUserMenu));
            __builder.AddComponentParameter(11, "ShowTenantAdministration", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(ShowTenantAdministration));
            __builder.AddComponentParameter(12, "ShowFontSizeControl", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(ShowFontSizeControl));
            __builder.AddComponentParameter(13, "ShowThemeToggle", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(ShowThemeToggle));
            __builder.AddComponentParameter(14, "ProfileUrl", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ProfileUrl));
            __builder.AddComponentParameter(15, "CompanyProfileUrl", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(CompanyProfileUrl));
            __builder.AddComponentParameter(16, "PortalUsersUrl", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(PortalUsersUrl));
            __builder.AddComponentParameter(17, "SignOutUrl", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(SignOutUrl));
            __builder.CloseComponent();
            __builder.AddMarkupContent(18, "\n    ");
            __builder.OpenComponent<Core.Blazor.Components.Layout.DrawerHost>(19);
            __builder.AddComponentParameter(20, "NavMenuFragment", this.NavMenu);
            __builder.AddComponentParameter(21, "Expanded", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(!CompactNavRail && _drawerExpanded));
            __builder.AddComponentParameter(22, "ExpandedChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<bool>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, OnDrawerExpandedChanged)));
            __builder.AddComponentParameter(23, "MiniMode", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(CompactNavRail || DrawerMiniMode));
            __builder.AddComponentParameter(24, "ShowViewportDrawerToggle", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(ShowViewportDrawerToggle));
            __builder.AddComponentParameter(25, "FixedNavRail", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(CompactNavRail));
            __builder.AddAttribute(26, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenElement(27, "main");
                __builder2.AddAttribute(28, "class", "portal-content");
                __builder2.AddContent(29, ChildContent);
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(30, "\n    ");
            __builder.OpenComponent<Core.Blazor.Components.Layout.PoweredByFooter>(31);
            __builder.AddComponentParameter(32, "ProductArea", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ProductArea));
            __builder.AddComponentParameter(33, "ShowPoweredByLine", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(ShowPoweredByLine));
            __builder.CloseComponent();
            __builder.CloseElement();
        }

        #pragma warning restore 1998
        [Parameter]
        public RenderFragment NavMenu { get; set; }
        [Parameter]
        public RenderFragment ChildContent { get; set; }
        [Parameter]
        public string TenantName { get; set; }
        [Parameter]
        public string UserName { get; set; }
        [Parameter]
        public RenderFragment BrandContent { get; set; }
        [Parameter]
        public IReadOnlyList<PortalTopMenuItem> TopMenuItems { get; set; }
        [Parameter]
        public RenderFragment AppBarPrimaryNavContent { get; set; }
        [Parameter]
        public bool ShowUserMenu { get; set; }
        [Parameter]
        public bool ShowTenantAdministration { get; set; }
        [Parameter]
        public string ShellCssClass { get; set; }
        [Parameter]
        public string ProductArea { get; set; } = "";
        [Parameter]
        public bool ShowPoweredByLine { get; set; } = true;
        [Parameter]
        public bool ShowFontSizeControl { get; set; } = true;
        [Parameter]
        public bool ShowThemeToggle { get; set; } = true;
        [Parameter]
        public string ProfileUrl { get; set; } = "/admin/my-profile";
        [Parameter]
        public string CompanyProfileUrl { get; set; } = "/admin/company";
        [Parameter]
        public string PortalUsersUrl { get; set; } = "/admin/portal-users";
        [Parameter]
        public string SignOutUrl { get; set; } = "/Account/Logout";
        [Parameter]
        public bool DrawerInitiallyExpanded { get; set; } = true;
        [Parameter]
        public bool DrawerMiniMode { get; set; }
        [Parameter]
        public bool ShowViewportDrawerToggle { get; set; }
        [Parameter]
        public bool CompactNavRail { get; set; }

        protected override void OnParametersSet()
        {
            if (CompactNavRail)
            {
                _drawerExpanded = false;
                _drawerExpandedSeeded = true;
                return;
            }

            if (_drawerExpandedSeeded)
            {
                return;
            }

            _drawerExpanded = DrawerInitiallyExpanded;
            _drawerExpandedSeeded = true;
        }

        protected override async Task OnInitializedAsync()
        {
            var themeService = ServiceProvider.GetService<ITenantThemeService>();
            if (themeService is not null)
            {
                await themeService.LoadAndApplyAsync();
            }

            var accessibility = ServiceProvider.GetService<IUserAccessibilityService>();
            if (accessibility is not null)
            {
                await accessibility.LoadAndApplyAsync();
            }
        }

        [Inject]
        private IServiceProvider ServiceProvider { get; set; } = default!;
        private Task OnDrawerExpandedChanged(bool value)
        {
            if (CompactNavRail)
            {
                return Task.CompletedTask;
            }

            _drawerExpanded = value;
            return Task.CompletedTask;
        }
    }
}

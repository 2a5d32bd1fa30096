/*
 * Composes the portal page frame: an identity bar, an app bar that receives most parameters
 * unchanged, a drawer host that wraps the page content in a main element, and a powered-by footer.
 * Drawer expansion lives in a private field. OnParametersSet seeds it once from
 * DrawerInitiallyExpanded, DrawerHost updates it through OnDrawerExpandedChanged, and
 * CompactNavRail forces it closed. On initialization the component loads tenant theme and user
 * accessibility settings through services resolved optionally from the container.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.Blazor.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;

namespace Core.Blazor.Components.Layout
{
    public class PortalShell : ComponentBase
    {
        /// <summary>
        /// Current drawer state passed to DrawerHost; only the seeding logic and the drawer's own
        /// change callback alter it.
        /// </summary>
        private bool _drawerExpanded = true;
        /// <summary>
        /// Set after the first seeding, so later parameter updates cannot reset a drawer the user
        /// has already toggled.
        /// </summary>
        private bool _drawerExpandedSeeded;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // The class list is built by concatenation. A null ShellCssClass adds nothing, and
            // with CompactNavRail false a trailing blank remains, which browsers ignore.
            builder.AddAttribute(1, "class", "core-portal-shell " + ShellCssClass + " " + (CompactNavRail ? "core-portal-shell--compact-nav-rail" : ""));
            builder.OpenComponent<IdentityBar>(2);
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\n    ");
            builder.OpenComponent<AppBar>(4);
            builder.AddComponentParameter(5, "TenantName", TenantName);
            builder.AddComponentParameter(6, "UserName", UserName);
            builder.AddComponentParameter(7, "TopMenuItems", TopMenuItems);
            builder.AddComponentParameter(8, "AppBarPrimaryNavContent", AppBarPrimaryNavContent);
            builder.AddComponentParameter(9, "BrandContent", BrandContent);
            builder.AddComponentParameter(10, "ShowUserMenu", ShowUserMenu);
            builder.AddComponentParameter(11, "ShowTenantAdministration", ShowTenantAdministration);
            builder.AddComponentParameter(12, "ShowFontSizeControl", ShowFontSizeControl);
            builder.AddComponentParameter(13, "ShowThemeToggle", ShowThemeToggle);
            builder.AddComponentParameter(14, "ProfileUrl", ProfileUrl);
            builder.AddComponentParameter(15, "CompanyProfileUrl", CompanyProfileUrl);
            builder.AddComponentParameter(16, "PortalUsersUrl", PortalUsersUrl);
            builder.AddComponentParameter(17, "SignOutUrl", SignOutUrl);
            builder.CloseComponent();
            builder.AddMarkupContent(18, "\n    ");
            builder.OpenComponent<DrawerHost>(19);
            builder.AddComponentParameter(20, "NavMenuFragment", this.NavMenu);
            // A compact rail always reports collapsed here, even if the field were true.
            builder.AddComponentParameter(21, "Expanded", !CompactNavRail && _drawerExpanded);
            builder.AddComponentParameter(22, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, OnDrawerExpandedChanged));
            // A compact rail implies mini mode regardless of DrawerMiniMode.
            builder.AddComponentParameter(23, "MiniMode", CompactNavRail || DrawerMiniMode);
            builder.AddComponentParameter(24, "ShowViewportDrawerToggle", ShowViewportDrawerToggle);
            builder.AddComponentParameter(25, "FixedNavRail", CompactNavRail);
            // Page content is wrapped in a main element and handed to DrawerHost as its
            // ChildContent, so the drawer decides where it is placed.
            builder.AddAttribute(26, "ChildContent", (RenderFragment)(contentBuilder => {
                contentBuilder.OpenElement(27, "main");
                contentBuilder.AddAttribute(28, "class", "portal-content");
                contentBuilder.AddContent(29, ChildContent);
                contentBuilder.CloseElement();
            }
            ));
            builder.CloseComponent();
            builder.AddMarkupContent(30, "\n    ");
            builder.OpenComponent<PoweredByFooter>(31);
            builder.AddComponentParameter(32, "ProductArea", ProductArea);
            builder.AddComponentParameter(33, "ShowPoweredByLine", ShowPoweredByLine);
            builder.CloseComponent();
            builder.CloseElement();
        }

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

        /// <summary>
        /// Runs before each render with new parameters. Example: a first call with CompactNavRail
        /// false and DrawerInitiallyExpanded false sets the field false and marks it seeded, so a
        /// later change of DrawerInitiallyExpanded to true is ignored. A compact rail forces false
        /// and also marks it seeded, so turning the rail off later keeps the drawer collapsed until
        /// DrawerHost reports a change.
        /// </summary>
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

        /// <summary>
        /// Theme loading is awaited before accessibility starts, so the two run one after another.
        /// Blazor renders once at the first await that yields and again when this method finishes.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // GetService returns null when the service is not registered, which lets a host omit
            // either feature.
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
        /// <summary>
        /// Ignores drawer updates while the rail is compact, keeping the field false as
        /// OnParametersSet set it.
        /// </summary>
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

/*
 * Composes a public site page: a marketing header given Logo and Navigation, the page content in a
 * main element, a marketing footer, and a powered-by footer that receives ProductArea. On
 * initialization it loads user accessibility settings and, only when its flag is set, the tenant
 * theme; both services are optional.
 */
using System;
using System.Threading.Tasks;
using Core.Blazor.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;

namespace Core.Blazor.Components.Layout
{
    public class WebsiteShell : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "core-website-shell");
            builder.OpenComponent<MarketingHeader>(2);
            builder.AddComponentParameter(3, "Logo", Logo);
            builder.AddComponentParameter(4, "Navigation", Navigation);
            builder.CloseComponent();
            builder.AddMarkupContent(5, "\n    ");
            builder.OpenElement(6, "main");
            builder.AddAttribute(7, "class", "website-content");
            builder.AddContent(8, ChildContent);
            builder.CloseElement();
            builder.AddMarkupContent(9, "\n    ");
            builder.OpenComponent<MarketingFooter>(10);
            builder.CloseComponent();
            builder.AddMarkupContent(11, "\n    ");
            // Only ProductArea is passed, so the footer shows its powered-by line and uses
            // defaults for everything else.
            builder.OpenComponent<PoweredByFooter>(12);
            builder.AddComponentParameter(13, "ProductArea", ProductArea);
            builder.CloseComponent();
            builder.CloseElement();
        }

        [Parameter]
        public RenderFragment Navigation { get; set; }
        [Parameter]
        public RenderFragment ChildContent { get; set; }
        [Parameter]
        public string Logo { get; set; }
        [Parameter]
        public string ProductArea { get; set; } = "";
        /// <summary>
        /// Theme loading depends on this flag alone; the method itself performs no authentication
        /// check.
        /// </summary>
        [Parameter]
        public bool ApplyTenantThemeWhenAuthenticated { get; set; }
        [Inject] private IServiceProvider ServiceProvider { get; set; } = null!;

        /// <summary>
        /// Accessibility is loaded first, then the theme, the reverse of PortalShell's order. Each
        /// call is awaited before the next starts, and a service missing from the container simply
        /// skips that step.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            var accessibility = ServiceProvider.GetService<IUserAccessibilityService>();
            if (accessibility is not null)
            {
                await accessibility.LoadAndApplyAsync();
            }

            if (ApplyTenantThemeWhenAuthenticated)
            {
                var themeService = ServiceProvider.GetService<ITenantThemeService>();
                if (themeService is not null)
                {
                    await themeService.LoadAndApplyAsync();
                }
            }
        }
    }
}

using System;
using System.Threading.Tasks;
using Core.Blazor.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace Core.Blazor.Components.Layout
{
    public class WebsiteShell : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "core-website-shell");
            __builder.OpenComponent<Core.Blazor.Components.Layout.MarketingHeader>(2);
            __builder.AddComponentParameter(3, "Logo", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Logo));
            __builder.AddComponentParameter(4, "Navigation", Navigation);
            __builder.CloseComponent();
            __builder.AddMarkupContent(5, "\n    ");
            __builder.OpenElement(6, "main");
            __builder.AddAttribute(7, "class", "website-content");
            __builder.AddContent(8, ChildContent);
            __builder.CloseElement();
            __builder.AddMarkupContent(9, "\n    ");
            __builder.OpenComponent<Core.Blazor.Components.Layout.MarketingFooter>(10);
            __builder.CloseComponent();
            __builder.AddMarkupContent(11, "\n    ");
            __builder.OpenComponent<Core.Blazor.Components.Layout.PoweredByFooter>(12);
            __builder.AddComponentParameter(13, "ProductArea", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ProductArea));
            __builder.CloseComponent();
            __builder.CloseElement();
        }

        #pragma warning restore 1998
        [Parameter]
        public RenderFragment Navigation { get; set; }
        [Parameter]
        public RenderFragment ChildContent { get; set; }
        [Parameter]
        public string Logo { get; set; }
        [Parameter]
        public string ProductArea { get; set; } = "";
        [Parameter]
        public bool ApplyTenantThemeWhenAuthenticated { get; set; }
        [Inject] private IServiceProvider ServiceProvider { get; set; } = null!;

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

using Microsoft.AspNetCore.Components;

namespace Core.Blazor.Components.Layout
{
    public class PortalMinimalPageLayout : LayoutComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "core-portal-minimal-shell");
            __builder.AddMarkupContent(2, "<div class=\"core-portal-minimal-shell__backdrop\" aria-hidden=\"true\"></div>\n    ");
                __builder.OpenElement(3, "div");
                __builder.AddAttribute(4, "class", "core-portal-minimal-shell__content");
                    __builder.OpenElement(5, "header");
                    __builder.AddAttribute(6, "class", "core-portal-minimal-shell__header");
                    if ((BrandContent is not null))
                    {
                        __builder.AddContent(7, BrandContent);
                    }
                    else if ((!string.IsNullOrWhiteSpace(BrandText)))
                    {
                        __builder.OpenElement(8, "a");
                        __builder.AddAttribute(9, "class", "core-portal-minimal-shell__brand-text");
                        __builder.AddAttribute(10, "href", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(BrandHref));
                        __builder.AddAttribute(11, "aria-label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(BrandText));
                        __builder.AddContent(12, BrandText);
                        __builder.CloseElement();
                    }

                    if ((!string.IsNullOrWhiteSpace(Tagline)))
                    {
                        __builder.OpenElement(13, "p");
                        __builder.AddAttribute(14, "class", "core-portal-minimal-shell__tagline");
                        __builder.AddContent(15, Tagline);
                        __builder.CloseElement();
                    }

                    __builder.CloseElement();
                    __builder.AddMarkupContent(16, "\n\n        ");
                    __builder.OpenElement(17, "main");
                    __builder.AddAttribute(18, "class", "core-portal-minimal-shell__card");
                    __builder.AddContent(19, ChildContent ?? Body);
                    __builder.CloseElement();
                    if ((!string.IsNullOrWhiteSpace(FooterNote)))
                    {
                        __builder.OpenElement(20, "footer");
                        __builder.AddAttribute(21, "class", "core-portal-minimal-shell__footer");
                        __builder.OpenElement(22, "span");
                        __builder.AddContent(23, FooterNote);
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }

                __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(24, "\n\n");
            __builder.AddMarkupContent(25, "<div id=\"blazor-error-ui\" data-nosnippet>\n    An unhandled error has occurred.\n    <a href=\".\" class=\"reload\">Reload</a>\n    <span class=\"dismiss\">🗙</span></div>");
        }

        #pragma warning restore 1998
        [Parameter]
        public RenderFragment ChildContent { get; set; }
        [Parameter]
        public RenderFragment BrandContent { get; set; }
        [Parameter]
        public string BrandText { get; set; }
        [Parameter]
        public string Tagline { get; set; }
        [Parameter]
        public string FooterNote { get; set; }
        [Parameter]
        public string BrandHref { get; set; } = "/";
        #pragma warning restore 1591
    }
}

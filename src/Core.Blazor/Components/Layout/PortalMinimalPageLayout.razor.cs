/*
 * Acts as a layout that draws a decorative backdrop and a content column. The column holds a
 * header with a brand and optional tagline, a main card with the page, and an optional footer
 * note, followed by the framework error banner markup. Every optional piece is decided on each
 * render from the parameters alone, and no state is kept between renders.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Core.Blazor.Components.Layout
{
    public class PortalMinimalPageLayout : LayoutComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "core-portal-minimal-shell");
            builder.AddMarkupContent(2, "<div class=\"core-portal-minimal-shell__backdrop\" aria-hidden=\"true\"></div>\n    ");
                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "core-portal-minimal-shell__content");
                    builder.OpenElement(5, "header");
                    builder.AddAttribute(6, "class", "core-portal-minimal-shell__header");
                    // Brand precedence: a BrandContent fragment wins outright. Otherwise
                    // BrandText, if it has any non-whitespace character, becomes a link to
                    // BrandHref. With BrandContent null and BrandText "  ", the header gets no
                    // brand at all.
                    if (BrandContent is not null)
                    {
                        builder.AddContent(7, BrandContent);
                    }
                    else if (!string.IsNullOrWhiteSpace(BrandText))
                    {
                        builder.OpenElement(8, "a");
                        builder.AddAttribute(9, "class", "core-portal-minimal-shell__brand-text");
                        builder.AddAttribute(10, "href", BrandHref);
                        builder.AddAttribute(11, "aria-label", BrandText);
                        builder.AddContent(12, BrandText);
                        builder.CloseElement();
                    }

                    // Whitespace-only taglines count as absent, so no empty paragraph appears.
                    if (!string.IsNullOrWhiteSpace(Tagline))
                    {
                        builder.OpenElement(13, "p");
                        builder.AddAttribute(14, "class", "core-portal-minimal-shell__tagline");
                        builder.AddContent(15, Tagline);
                        builder.CloseElement();
                    }

                    builder.CloseElement();
                    builder.AddMarkupContent(16, "\n\n        ");
                    builder.OpenElement(17, "main");
                    builder.AddAttribute(18, "class", "core-portal-minimal-shell__card");
                    // Explicit ChildContent takes priority. When this component is used as a route
                    // layout, ChildContent is null and Body, the page supplied through
                    // LayoutComponentBase, is shown instead.
                    builder.AddContent(19, ChildContent ?? Body);
                    builder.CloseElement();
                    if (!string.IsNullOrWhiteSpace(FooterNote))
                    {
                        builder.OpenElement(20, "footer");
                        builder.AddAttribute(21, "class", "core-portal-minimal-shell__footer");
                        builder.OpenElement(22, "span");
                        builder.AddContent(23, FooterNote);
                        builder.CloseElement();
                        builder.CloseElement();
                    }

                builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(24, "\n\n");
            // Static markup with the blazor-error-ui id, placed outside the shell div; the
            // framework script reveals it when an unhandled error occurs.
            builder.AddMarkupContent(25, "<div id=\"blazor-error-ui\" data-nosnippet>\n    An unhandled error has occurred.\n    <a href=\".\" class=\"reload\">Reload</a>\n    <span class=\"dismiss\">🗙</span></div>");
        }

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
        /// <summary>
        /// Link target for the text brand only; a BrandContent fragment supplies its own markup and
        /// does not use it.
        /// </summary>
        [Parameter]
        public string BrandHref { get; set; } = "/";
    }
}

namespace Core.Blazor.Components.Layout
{
    using System;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;

    public class PoweredByFooter : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "footer");
            builder.AddAttribute(1, "class", "core-powered-by");
            builder.AddAttribute(2, "role", "contentinfo");
            // The label comes from FooterAriaLabel and switches text with ShowPoweredByLine.
            builder.AddAttribute(3, "aria-label", FooterAriaLabel);
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "core-powered-by-main");
            if (ShowPoweredByLine)
            {
                builder.OpenElement(6, "span");
                builder.AddAttribute(7, "class", "core-powered-by-line");
                builder.AddMarkupContent(8, "\n                Powered by\n                ");
                builder.OpenElement(9, "a");
                builder.AddAttribute(10, "class", "core-powered-by-link");
                builder.AddAttribute(11, "href", PlatformUrl);
                // Both external links open in a new tab; noopener noreferrer stops the opened page
                // from reaching this window through window.opener and suppresses the referrer
                // header.
                builder.AddAttribute(12, "target", "_blank");
                builder.AddAttribute(13, "rel", "noopener noreferrer");
                builder.AddContent(14, ResolvedPlatformName);
                builder.CloseElement();
                builder.AddMarkupContent(15, ".\n            ");
                builder.CloseElement();
            }

            builder.OpenElement(16, "span");
            builder.AddAttribute(17, "class", "core-powered-by-line");
            builder.AddMarkupContent(18, "\n            Copyright &copy;");
            // The year is added as a text node between fixed markup pieces, so the &copy; entity
            // and the number stay separate nodes.
            builder.AddContent(19, ResolvedCopyrightYear);
            builder.AddMarkupContent(20, " by\n            ");
            builder.OpenElement(21, "a");
            builder.AddAttribute(22, "class", "core-powered-by-link");
            builder.AddAttribute(23, "href", CompanyUrl);
            builder.AddAttribute(24, "target", "_blank");
            builder.AddAttribute(25, "rel", "noopener noreferrer");
            builder.AddContent(26, CompanyName);
            builder.CloseElement();
            builder.AddMarkupContent(27, ",\n            All Rights Reserved.\n        ");
            builder.CloseElement();
            builder.CloseElement();
            // The extra block appears only when a fragment is given, after the main lines and
            // inside the footer.
            if (ChildContent is not null)
            {
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "core-powered-by-extra");
                builder.AddContent(30, ChildContent);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Fallback source for the platform name; PortalShell and WebsiteShell both pass their own
        /// ProductArea through to it.
        /// </summary>
        [Parameter]
        public string ProductArea { get; set; } = "";
        [Parameter]
        public bool ShowPoweredByLine { get; set; } = true;
        [Parameter]
        public string PlatformName { get; set; } = "";
        [Parameter]
        public string PlatformUrl { get; set; } = "https://offerrunner.example";
        [Parameter]
        public string CompanyName { get; set; } = "Elveto, Inc.";
        [Parameter]
        public string CompanyUrl { get; set; } = "https://elveto.example";
        [Parameter]
        public int? CopyrightYear { get; set; }
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        /// <summary>
        /// Returns the first non-blank of PlatformName, then ProductArea, then a fixed name.
        /// Example: PlatformName "" and ProductArea "Billing" yield "Billing"; if both are
        /// whitespace, the fixed name is used.
        /// </summary>
        private string ResolvedPlatformName
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(PlatformName))
                {
                    return PlatformName;
                }

                if(!string.IsNullOrWhiteSpace(ProductArea))
                {
                    return ProductArea;
                }
                return "OfferRunner"; // Default platform name
            }
        }

        /// <summary>
        /// Only null falls back; the fallback uses the UTC year, which can differ from the viewer's
        /// local year around midnight on New Year's Eve.
        /// </summary>
        private int ResolvedCopyrightYear => CopyrightYear ?? DateTime.UtcNow.Year;

        private string FooterAriaLabel => ShowPoweredByLine ? "Powered by" : "Site footer";
    }
}

namespace Core.Blazor.Components.Layout
{
    using System;
    using Microsoft.AspNetCore.Components;

    public class PoweredByFooter : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "footer");
            __builder.AddAttribute(1, "class", "core-powered-by");
            __builder.AddAttribute(2, "role", "contentinfo");
            __builder.AddAttribute(3, "aria-label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(FooterAriaLabel));
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "core-powered-by-main");
            if ((ShowPoweredByLine))
            {
                __builder.OpenElement(6, "span");
                __builder.AddAttribute(7, "class", "core-powered-by-line");
                __builder.AddMarkupContent(8, "\n                Powered by\n                ");
                __builder.OpenElement(9, "a");
                __builder.AddAttribute(10, "class", "core-powered-by-link");
                __builder.AddAttribute(11, "href", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(PlatformUrl));
                __builder.AddAttribute(12, "target", "_blank");
                __builder.AddAttribute(13, "rel", "noopener noreferrer");
                __builder.AddContent(14, ResolvedPlatformName);
                __builder.CloseElement();
                __builder.AddMarkupContent(15, ".\n            ");
                __builder.CloseElement();
            }

            __builder.OpenElement(16, "span");
            __builder.AddAttribute(17, "class", "core-powered-by-line");
            __builder.AddMarkupContent(18, "\n            Copyright &copy;");
            __builder.AddContent(19, ResolvedCopyrightYear);
            __builder.AddMarkupContent(20, " by\n            ");
            __builder.OpenElement(21, "a");
            __builder.AddAttribute(22, "class", "core-powered-by-link");
            __builder.AddAttribute(23, "href", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(CompanyUrl));
            __builder.AddAttribute(24, "target", "_blank");
            __builder.AddAttribute(25, "rel", "noopener noreferrer");
            __builder.AddContent(26, CompanyName);
            __builder.CloseElement();
            __builder.AddMarkupContent(27, ",\n            All Rights Reserved.\n        ");
            __builder.CloseElement();
            __builder.CloseElement();
            if ((ChildContent is not null))
            {
                __builder.OpenElement(28, "div");
                __builder.AddAttribute(29, "class", "core-powered-by-extra");
                __builder.AddContent(30, ChildContent);
                __builder.CloseElement();
            }

            __builder.CloseElement();
        }

        #pragma warning restore 1998
        [Parameter]
        public string ProductArea { get; set; } = "";
        [Parameter]
        public bool ShowPoweredByLine { get; set; } = true;
        [Parameter]
        public string PlatformName { get; set; } = "OfferRunner";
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

        private int ResolvedCopyrightYear => CopyrightYear ?? DateTime.UtcNow.Year;

        private string FooterAriaLabel => ShowPoweredByLine ? "Powered by" : "Site footer";
    }
}

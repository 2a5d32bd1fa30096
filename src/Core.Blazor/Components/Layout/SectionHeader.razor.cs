using System.Collections.Generic;
using Microsoft.AspNetCore.Components;

namespace Core.Blazor.Components.Layout
{
    public class SectionHeader : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "header");
            __builder.AddAttribute(1, "class", "core-section-header");
            __builder.AddMultipleAttributes(2, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>>>(AdditionalAttributes));
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "core-section-header__content");
            __builder.OpenElement(5, "h2");
            __builder.AddAttribute(6, "class", "core-section-header__title");
            __builder.AddContent(7, Title);
            __builder.CloseElement();
            if ((!string.IsNullOrWhiteSpace(Subtitle)))
            {
                __builder.OpenElement(8, "p");
                __builder.AddAttribute(9, "class", "core-section-header__subtitle");
                __builder.AddContent(10, Subtitle);
                __builder.CloseElement();
            }

            __builder.CloseElement();
            if ((Actions is not null))
            {
                __builder.OpenElement(11, "div");
                __builder.AddAttribute(12, "class", "core-section-header__actions");
                __builder.AddContent(13, Actions);
                __builder.CloseElement();
            }

            __builder.CloseElement();
        }

        #pragma warning restore 1998
        [Parameter]
        public string Subtitle { get; set; }
        [Parameter]
        public Microsoft.AspNetCore.Components.RenderFragment Actions { get; set; }
        [Parameter(CaptureUnmatchedValues = true)]
        public IReadOnlyDictionary<string, object> AdditionalAttributes { get; set; }
        [Parameter]
        public string Title { get; set; } = string.Empty;
    }
}

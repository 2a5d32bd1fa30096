/*
 * Renders a header element holding an h2 title and an optional subtitle, followed in markup order
 * by an optional actions area. Any attributes the caller passes that match no parameter are spread
 * onto the header element.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Core.Blazor.Components.Layout
{
    public class SectionHeader : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "header");
            builder.AddAttribute(1, "class", "core-section-header");
            // Added after the fixed class, so a captured class or other attribute with the same
            // name replaces the earlier value rather than merging with it.
            builder.AddMultipleAttributes(2, AdditionalAttributes);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "core-section-header__content");
            builder.OpenElement(5, "h2");
            builder.AddAttribute(6, "class", "core-section-header__title");
            // Title defaults to empty, so the h2 is always emitted even when no title is given.
            builder.AddContent(7, Title);
            builder.CloseElement();
            if (!string.IsNullOrWhiteSpace(Subtitle))
            {
                builder.OpenElement(8, "p");
                builder.AddAttribute(9, "class", "core-section-header__subtitle");
                builder.AddContent(10, Subtitle);
                builder.CloseElement();
            }

            builder.CloseElement();
            if (Actions is not null)
            {
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "core-section-header__actions");
                builder.AddContent(13, Actions);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        [Parameter]
        public string Subtitle { get; set; }
        [Parameter]
        public RenderFragment Actions { get; set; }
        /// <summary>
        /// Receives every attribute the caller sets that matches no declared parameter, such as id
        /// or data-* attributes.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public IReadOnlyDictionary<string, object> AdditionalAttributes { get; set; }
        [Parameter]
        public string Title { get; set; } = string.Empty;
    }
}

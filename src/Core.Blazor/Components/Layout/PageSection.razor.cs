/*
 * Places the caller's ChildContent inside one section element with the core-page-section class; it
 * keeps no state and takes no other parameters.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Core.Blazor.Components.Layout
{
    public class PageSection : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "section");
            builder.AddAttribute(1, "class", "core-page-section");
            builder.AddContent(2, ChildContent);
            builder.CloseElement();
        }

        [Parameter]
        public RenderFragment ChildContent { get; set; }
    }
}

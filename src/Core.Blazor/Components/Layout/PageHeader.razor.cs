/*
 * Renders a header div holding an optional h1 title followed by optional child content. Each part
 * is emitted only when its parameter is non-null, so with neither set the div is empty.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Core.Blazor.Components.Layout
{
    public class PageHeader : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "core-page-header");
            // Only null skips the heading; an empty string still produces an empty h1.
            if (Title is not null)
            {
                builder.OpenElement(2, "h1");
                builder.AddAttribute(3, "class", "core-page-header-title");
                builder.AddContent(4, Title);
                builder.CloseElement();
            }

            if (ChildContent is not null)
            {
                builder.AddContent(5, ChildContent);
            }

            builder.CloseElement();
        }

        [Parameter]
        public string Title { get; set; }
        [Parameter]
        public RenderFragment ChildContent { get; set; }
    }
}

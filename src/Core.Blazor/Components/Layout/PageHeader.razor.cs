using Microsoft.AspNetCore.Components;

namespace Core.Blazor.Components.Layout
{
    public class PageHeader : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "core-page-header");
            if ((Title is not null))
            {
                __builder.OpenElement(2, "h1");
                __builder.AddAttribute(3, "class", "core-page-header-title");
                __builder.AddContent(4, Title);
                __builder.CloseElement();
            }

            if ((ChildContent is not null))
            {
                __builder.AddContent(5, ChildContent);
            }

            __builder.CloseElement();
        }

        #pragma warning restore 1998
        [Parameter]
        public string Title { get; set; }
        [Parameter]
        public Microsoft.AspNetCore.Components.RenderFragment ChildContent { get; set; }
    }
}

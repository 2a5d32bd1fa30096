using Microsoft.AspNetCore.Components;

namespace Core.Blazor.Components.Layout
{
    public class PageSection : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "section");
            __builder.AddAttribute(1, "class", "core-page-section");
            __builder.AddContent(2, ChildContent);
            __builder.CloseElement();
        }

        #pragma warning restore 1998
        [Parameter]
        public Microsoft.AspNetCore.Components.RenderFragment ChildContent { get; set; }
    }
}

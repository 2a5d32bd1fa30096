using Microsoft.AspNetCore.Components;

namespace Core.Blazor.Components.Layout
{
    public class NavMenuBase : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "nav");
            __builder.AddAttribute(1, "class", "core-navmenu");
            __builder.AddContent(2, MenuItems);
            __builder.CloseElement();
        }

        #pragma warning restore 1998
        [Parameter]
        public Microsoft.AspNetCore.Components.RenderFragment MenuItems { get; set; }
    }
}

/*
 * Wraps the caller's MenuItems fragment in a single nav element with the core-navmenu class and
 * adds nothing else; it keeps no state and handles no events.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Core.Blazor.Components.Layout
{
    public class NavMenuBase : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "nav");
            builder.AddAttribute(1, "class", "core-navmenu");
            builder.AddContent(2, MenuItems);
            builder.CloseElement();
        }

        [Parameter]
        public RenderFragment MenuItems { get; set; }
    }
}

/*
 * Renders a top bar with the app name as a brand link and a toggle button, then a scrollable
 * column that hosts the caller's NavMenuItems fragment, then an inline style block. One bool field
 * decides whether that column is in the output at all. Each button click flips it through
 * ToggleNavMenu, and Blazor re-renders because the click callback is bound to this instance.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Core.Blazor.Components.Layout
{
    public class NavMenu : ComponentBase
    {
        /// <summary>
        /// Text shown in the brand link; a parent that omits it gets the fixed default.
        /// </summary>
        [Parameter]
        public string AppName { get; set; } = "Portal";
        /// <summary>
        /// Starts true, so the item column appears on first render; every toggle button click
        /// inverts it.
        /// </summary>
        private bool collapseNavMenu = true;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "top-row ps-3 navbar navbar-dark");
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "container-fluid");
                    builder.OpenElement(4, "a");
                    builder.AddAttribute(5, "class", "navbar-brand");
                    builder.AddAttribute(6, "href");
                    builder.AddContent(7, AppName);
                    builder.CloseElement();
                    builder.AddMarkupContent(8, "\n        ");
                    builder.OpenElement(9, "button");
                    builder.AddAttribute(10, "title", "Navigation menu");
                    builder.AddAttribute(11, "class", "navbar-toggler");
                    // The EventCallback has this component as its receiver, so after ToggleNavMenu
                    // runs Blazor calls StateHasChanged here and the if block below is evaluated
                    // again.
                    builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleNavMenu));
                    builder.AddMarkupContent(13, "<span class=\"navbar-toggler-icon\"></span>");
                    builder.CloseElement();
                builder.CloseElement();
            builder.CloseElement();
            // When false, the whole block, items fragment included, is left out of the tree. Its
            // sequence numbers 14 to 19 stay fixed either way, so the diff can match the elements
            // when they come back.
            if (collapseNavMenu)
            {
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "nav-scrollable");
                builder.AddAttribute(16, "onclick", "ToggleNavMenu()");
                    builder.OpenElement(17, "nav");
                    builder.AddAttribute(18, "class", "flex-column");
                    builder.AddContent(19, NavMenuItems);
                    builder.CloseElement();
                builder.CloseElement();
            }
            // Emitted as raw markup on every render after the conditional block, so the style tag
            // is present whether or not the column is shown.
            builder.AddMarkupContent(20, @"<style>
    .navbar-toggler {
        background-color: rgba(255, 255, 255, 0.1);
    }

    .top-row {
        height: 3.5rem;
        background-color: rgba(0,0,0,0.4);
    }

    .navbar-brand {
        font-size: 1.1rem;
    }

    .bi {
        display: inline-block;
        position: relative;
        width: 16px;
        height: 16px;
        margin-right: 0.75rem;
        top: -1px;
    }

    .nav-item {
        font-size: 0.9rem;
        padding-bottom: 0.5rem;
    }

        .nav-item:first-of-type {
            padding-top: 1rem;
        }

        .nav-item:last-of-type {
            padding-bottom: 1rem;
        }

        .nav-item ::deep .nav-link {
            color: #d7d7d7;
            border-radius: 4px;
            height: 3rem;
            display: flex;
            align-items: center;
            line-height: 3rem;
        }

            .nav-item ::deep .nav-link.active {
                background-color: rgba(255,255,255,0.37);
                color: white;
            }

            .nav-item ::deep .nav-link:hover {
                background-color: rgba(255,255,255,0.1);
                color: white;
            }

    .nav-scrollable {
        display: block;
        overflow-y: auto;
    }

    @media (max-width: 640.98px) {
        .navbar-toggler {
            display: none;
        }

        .collapse {
            display: block;
        }
    }

    @media (min-width: 641px) {
        .nav-scrollable {
            height: calc(100vh - 3.5rem);
            overflow-y: auto;
        }
    }
</style>");
        }
        /// <summary>
        /// Caller-supplied nav entries, placed inside the flex-column nav element only while the
        /// column is shown.
        /// </summary>
        [Parameter]
        public RenderFragment NavMenuItems { get; set; }
        private void ToggleNavMenu()
        {
            collapseNavMenu = !collapseNavMenu;
        }
    }
}

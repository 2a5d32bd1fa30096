// Core.Blazor browser side: the CoreUIBlazor functions that AppBar, TenantThemeService and
// UserAccessibilityService call through JS interop. Load from _content/Core.Blazor/core-ui-blazor.js.
window.CoreUIBlazor = {
    // Sets each CSS custom property (name -> value) on the document root; a null value removes it.
    applyCssVariables: function (variables) {
        var style = document.documentElement.style;
        Object.keys(variables || {}).forEach(function (name) {
            var value = variables[name];
            if (value === null || value === undefined) {
                style.removeProperty(name);
            } else {
                style.setProperty(name, value);
            }
        });
    },

    // Marks the document root with the theme mode (Light, Dark or System) and the three accessibility flags.
    applyAccessibility: function (themeMode, highContrast, reducedMotion, dyslexiaFriendlyFont) {
        var root = document.documentElement;
        root.setAttribute("data-core-theme", themeMode || "System");
        root.classList.toggle("core-high-contrast", !!highContrast);
        root.classList.toggle("core-reduced-motion", !!reducedMotion);
        root.classList.toggle("core-dyslexia-font", !!dyslexiaFriendlyFont);
    }
};

using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.AspNetCore.Components.Server.ProtectedBrowserStorage;
using Telerik.Blazor.Components;
using Core.Api.Clients;

namespace Core.Blazor;

/// <summary>
/// Default Razor usings.
/// </summary>
public class _Imports
{
    protected void Execute()
    {
    }
}

namespace Core.Blazor.Components.Common;

public partial class KpiCardDemo
{
}

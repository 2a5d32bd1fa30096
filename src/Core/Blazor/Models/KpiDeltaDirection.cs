namespace Core.Blazor.Models;

/// <summary>
/// Direction of a KPI card delta; decides its symbol and CSS class.
/// </summary>
public enum KpiDeltaDirection
{
    Up,
    Down,
    /// <summary>
    /// Neutral is also the result for a zero or missing delta when no direction is given.
    /// </summary>
    Neutral
}

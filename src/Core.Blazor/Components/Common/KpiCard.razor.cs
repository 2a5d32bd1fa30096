using Core.Blazor.Models;
using Microsoft.AspNetCore.Components;

namespace Core.Blazor.Components.Common;

public partial class KpiCard
{
    /// <summary>
    /// An explicit direction always wins, even when it disagrees with the sign of the delta.
    /// Without one, a null or zero delta resolves to Neutral.
    /// </summary>
    public static KpiDeltaDirection ResolveDirection(decimal? delta, KpiDeltaDirection? direction)
    {
        if (direction.HasValue)
        {
            return direction.Value;
        }

        if (!delta.HasValue)
        {
            return KpiDeltaDirection.Neutral;
        }

        return delta.Value switch
        {
            > 0 => KpiDeltaDirection.Up,
            < 0 => KpiDeltaDirection.Down,
            _ => KpiDeltaDirection.Neutral
        };
    }

    /// <summary>
    /// Any direction other than Up or Down falls back to the neutral class, matching the neutral
    /// symbol.
    /// </summary>
    public static string GetDirectionClass(KpiDeltaDirection direction)
    {
        return direction switch
        {
            KpiDeltaDirection.Up => "core-kpi-card__delta--up",
            KpiDeltaDirection.Down => "core-kpi-card__delta--down",
            _ => "core-kpi-card__delta--neutral"
        };
    }

    public static string GetDirectionSymbol(KpiDeltaDirection direction)
    {
        return direction switch
        {
            KpiDeltaDirection.Up => "▲",
            KpiDeltaDirection.Down => "▼",
            _ => "●"
        };
    }

    /// <summary>
    /// Gets or sets the KPI card title.
    /// </summary>
    [Parameter]
    public string Title { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the main KPI content value.
    /// </summary>
    [Parameter]
    public string Value { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the optional delta value, rendered as percentage text.
    /// </summary>
    [Parameter]
    public decimal? Delta { get; set; }

    /// <summary>
    /// Gets or sets an optional label rendered next to the delta.
    /// </summary>
    [Parameter]
    public string? DeltaLabel { get; set; }

    /// <summary>
    /// Gets or sets the optional delta direction override.
    /// </summary>
    [Parameter]
    public KpiDeltaDirection? Direction { get; set; }

    /// <summary>
    /// Gets or sets an optional icon fragment rendered in the header.
    /// </summary>
    [Parameter]
    public RenderFragment? Icon { get; set; }

    /// <summary>
    /// Gets or sets an optional sparkline fragment.
    /// </summary>
    [Parameter]
    public RenderFragment? Sparkline { get; set; }

    /// <summary>
    /// Gets or sets an optional additional CSS class.
    /// </summary>
    [Parameter]
    public string? Class { get; set; }

    /// <summary>
    /// Gets additional attributes applied to the root card container.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public IReadOnlyDictionary<string, object>? AdditionalAttributes { get; set; }

    private KpiDeltaDirection ResolvedDirection => ResolveDirection(Delta, Direction);

    /// <summary>
    /// A label alone still shows the delta row. In that case the delta text is empty and the
    /// direction is Neutral.
    /// </summary>
    private bool ShowDelta => Delta.HasValue || !string.IsNullOrWhiteSpace(DeltaLabel);

    private string DeltaClass => GetDirectionClass(ResolvedDirection);

    private string DeltaSymbol => GetDirectionSymbol(ResolvedDirection);

    /// <summary>
    /// The format has positive, negative and zero sections. For example, 3.5 gives "+3.5%", -0.25
    /// gives "-0.25%", and 0 gives "0%". A value that rounds to zero at two decimals, such as
    /// 0.004, also prints as "0%".
    /// </summary>
    private string DeltaDisplay => Delta.HasValue
        ? $"{Delta.Value:+0.##;-0.##;0}%"
        : string.Empty;

    private string CardClass
    {
        get
        {
            // The base class always comes first. A null or whitespace-only Class adds nothing, so
            // no stray space is produced.
            var classes = new List<string> { "core-kpi-card" };
            if (!string.IsNullOrWhiteSpace(Class))
            {
                classes.Add(Class);
            }

            return string.Join(" ", classes);
        }
    }
}

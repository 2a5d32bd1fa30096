/*
 * Tests KpiCard in two ways. The first renders KpiCardDemo and reads its four cards to check the
 * signed delta text, the direction symbol and modifier class, the label, the icon and the
 * sparkline. The second calls the static KpiCard.ResolveDirection directly to check how the delta
 * direction is chosen.
 */
using Core.Blazor.Components.Common;
using Core.Blazor.Models;

namespace Core.Blazor.Tests;

public class KpiCardTests : BunitContext
{
    [Fact]
    public void Demo_renders_each_card_with_its_signed_delta_direction_label_icon_and_sparkline()
    {
        // KpiCardDemo takes no parameters, so every expected value below comes from data fixed
        // inside the demo.
        var cut = Render<KpiCardDemo>();

        var cards = cut.FindAll("article.core-kpi-card");
        Assert.Equal(4, cards.Count);

        var revenue = cards[0];
        Assert.Equal("Revenue", revenue.QuerySelector(".core-kpi-card__title")!.TextContent);
        Assert.Equal("$142,320", revenue.QuerySelector(".core-kpi-card__value")!.TextContent);
        // A positive delta is written with an explicit sign and goes with the ▲ symbol and the
        // --up modifier class.
        Assert.Equal("+12.4%", revenue.QuerySelector(".core-kpi-card__delta-value")!.TextContent);
        Assert.Equal("▲", revenue.QuerySelector(".core-kpi-card__delta-symbol")!.TextContent);
        Assert.Contains("core-kpi-card__delta--up", revenue.QuerySelector(".core-kpi-card__delta")!.ClassName);
        Assert.Equal("vs last week", revenue.QuerySelector(".core-kpi-card__delta-label")!.TextContent);
        Assert.Contains("trending_up", revenue.QuerySelector(".core-kpi-card__icon")!.TextContent);
        Assert.Contains("show_chart", revenue.QuerySelector(".core-kpi-card__sparkline")!.TextContent);

        Assert.Equal("-4.8%", cards[1].QuerySelector(".core-kpi-card__delta-value")!.TextContent);
        Assert.Contains("core-kpi-card__delta--down", cards[1].QuerySelector(".core-kpi-card__delta")!.ClassName);
        // A zero delta shows as "0%" with no sign and the neutral ● symbol.
        Assert.Equal("0%", cards[2].QuerySelector(".core-kpi-card__delta-value")!.TextContent);
        Assert.Equal("●", cards[2].QuerySelector(".core-kpi-card__delta-symbol")!.TextContent);

        // A label without a delta still shows the delta row, without a value.
        Assert.Null(cards[3].QuerySelector(".core-kpi-card__delta-value"));
        Assert.Equal("snapshot", cards[3].QuerySelector(".core-kpi-card__delta-label")!.TextContent);
    }

    /// <summary>
    /// Rule checked here: an explicit direction wins even against the sign (5 with Down gives
    /// Down). Without one, a positive delta gives Up, a negative one Down, and zero or null gives
    /// Neutral.
    /// </summary>
    [Theory]
    [InlineData(5.0, null, KpiDeltaDirection.Up)]
    [InlineData(-5.0, null, KpiDeltaDirection.Down)]
    [InlineData(0.0, null, KpiDeltaDirection.Neutral)]
    [InlineData(null, null, KpiDeltaDirection.Neutral)]
    [InlineData(5.0, KpiDeltaDirection.Down, KpiDeltaDirection.Down)]
    [InlineData(null, KpiDeltaDirection.Up, KpiDeltaDirection.Up)]
    public void Direction_comes_from_the_override_else_from_the_sign(double? delta, KpiDeltaDirection? direction, KpiDeltaDirection expected)
    {
        // Attribute data cannot hold decimals, so the delta arrives as double? and is cast to
        // decimal? here; null stays null.
        Assert.Equal(expected, KpiCard.ResolveDirection((decimal?)delta, direction));
    }
}

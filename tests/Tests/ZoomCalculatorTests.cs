/*
 * Checks ZoomCalculator built from a range 0 to 100 and a minimum span: PrepareZoom takes the
 * window start, span, anchor time and whether the anchor is kept, then ZoomByFactor scales the
 * span around the anchor, clamped to the minimum span and the range.
 */
using Timeline;
using Xunit;

namespace Tests
{
    public class ZoomCalculatorTests
    {
        [Fact]
        public void ZoomKeepsTheAnchorAndStopsAtMinSpanAndRange()
        {
            var calculator = new ZoomCalculator(0, 100, 2);
            calculator.PrepareZoom(10, 20, 15, false);
            double start, span;

            // The anchor 15 sits a quarter into the window 10 to 30; halving the span to 10 keeps
            // it there, so start = 15 - 0.25 × 10 = 12.5.
            Assert.True(calculator.ZoomByFactor(0.5, out start, out span));
            Assert.Equal(10, span, 9);
            Assert.Equal(12.5, start, 9);

            // A factor of 0.01 would shrink the span below 2, so it stops at the minimum 2.
            calculator.ZoomByFactor(0.01, out start, out span);
            Assert.Equal(2, span, 9);

            // A factor of 10 is capped at the whole range, 100, starting at 0.
            calculator.ZoomByFactor(10, out start, out span);
            Assert.Equal(100, span, 9);
            Assert.Equal(0, start, 9);
        }

        [Fact]
        public void WindowIsShiftedIntoTheRangeUnlessTheAnchorIsKept()
        {
            var calculator = new ZoomCalculator(0, 100, 1);
            double start, span;
            calculator.PrepareZoom(80, 20, 100, false);
            // Anchor 100 is at the window's end; doubling the span to 40 gives start = 100 - 40 =
            // 60, which ends exactly at the range end.
            calculator.ZoomByFactor(2, out start, out span);
            Assert.Equal(60, start, 9);

            calculator.PrepareZoom(0, 20, 0, true);
            calculator.ZoomByFactor(0.5, out start, out span);
            Assert.Equal(0, start, 9);
            // Anchor 90 is kept at the window start, so the doubled span of 20 ends at 110, past
            // the range, without being shifted back.
            calculator.PrepareZoom(90, 10, 90, true);
            calculator.ZoomByFactor(2, out start, out span);
            Assert.Equal(90, start, 9);
        }

        [Fact]
        public void NoWindowWithoutASpanAtZoomStart()
        {
            var calculator = new ZoomCalculator(0, 100, 1);
            // A zero span at PrepareZoom leaves nothing to scale, so ZoomByFactor returns false.
            calculator.PrepareZoom(0, 0, 0, false);
            double start, span;
            Assert.False(calculator.ZoomByFactor(2, out start, out span));
        }

        [Fact]
        public void LogStepScalesByTheSpanRatioAcrossTheRange()
        {
            // With these arguments the step is 90, the difference 100 - 10; the second case is
            // held only to one decimal place.
            Assert.Equal(90, ZoomCalculator.CalcLogViewportSizeDiff(10, 100, 100, 1, 10), 9);
            Assert.Equal(-5, ZoomCalculator.CalcLogViewportSizeDiff(10, -30, 100, 1, 10), 1);
        }
    }
}

/*
 * Exposes ScrubberTime_TimeRangeControl under its own internal type and adds no members of its
 * own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using Api;

namespace Timeline
{
    internal class TimelineScrubber : ScrubberTime_TimeRangeControl
    {
        public TimelineScrubber()
        {

        }
    }
}

/*
 * Lays out timed items along a horizontal strip that shows a window of time, starting at
 * VisibleStartTime and lasting VisibleTimespan, stretched over the panel's width. Each
 * GeneralTrackPanelItem supplies its own StartTime and Timespan, and ArrangeOverride turns them
 * into a left edge and a width through GetXFromTime, giving each item the full panel height.
 * GetTimeFromX runs the same mapping backwards, so a pointer position can be read as a time.
 * Changing the DataContext empties the panel.
 */
using System.Windows;
using System.Windows.Controls;


namespace Timeline
{
    public class GeneralTrackPanelItem : UIElement
    {
        public static readonly DependencyProperty StartTimeProperty =
            DependencyProperty.Register("StartTime", typeof(double), typeof(GeneralTrackPanelItem));

        public static readonly DependencyProperty TimespanProperty =
            DependencyProperty.Register("Timespan", typeof(double), typeof(GeneralTrackPanelItem));


        public double StartTime
        {
            get => (double)GetValue(StartTimeProperty);
            set => SetValue(StartTimeProperty, value);
        }

        public double Timespan
        {
            get => (double)GetValue(TimespanProperty);
            set => SetValue(TimespanProperty, value);
        }
    }

    public class GeneralTrackPanel : Panel
    {
        public GeneralTrackPanel()
        {
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            InternalChildren.Clear();
        }

        public static readonly DependencyProperty VisibleStartTimeProperty =
            DependencyProperty.Register("VisibleStartTime", typeof(double), typeof(GeneralTrackPanel), new PropertyMetadata(0.0, OnVisibleRangeChanged));

        /// <summary>
        /// With both defaults the window covers times 0 to 60.
        /// </summary>
        public static readonly DependencyProperty VisibleTimespanProperty =
            DependencyProperty.Register("VisibleTimespan", typeof(double), typeof(GeneralTrackPanel), new PropertyMetadata(60.0, OnVisibleRangeChanged));


        public double VisibleStartTime
        {
            get => (double)GetValue(VisibleStartTimeProperty);
            set => SetValue(VisibleStartTimeProperty, value);
        }

        public double VisibleTimespan
        {
            get => (double)GetValue(VisibleTimespanProperty);
            set => SetValue(VisibleTimespanProperty, value);
        }


        static void OnVisibleRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as GeneralTrackPanel).OnVisibleRangeChanged();
        }

        void OnVisibleRangeChanged()
        {

        }


        protected double GetXFromTime(double time)
        {
            if (VisibleTimespan > 0)
            {
                // Example: with start 10, timespan 60 and width 600, time 40 maps to (40 - 10) /
                // 60 * 600 = 300; a zero or negative timespan maps every time to 0.
                return (time - VisibleStartTime) / VisibleTimespan * ActualWidth;
            }

            return 0;
        }

        public double GetTimeFromX(double x)
        {
            if (ActualWidth > 0)
            {
                // Inverse of GetXFromTime: with the same numbers, x 300 gives 10 + 300 * 60 / 600
                // = 40; a panel with zero width returns 0.
                return VisibleStartTime + x * VisibleTimespan / ActualWidth;
            }

            return 0;
        }


        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (var child in InternalChildren)
            {
                if (child is GeneralTrackPanelItem)
                {
                    GeneralTrackPanelItem item = child as GeneralTrackPanelItem;
                    double left = GetXFromTime(item.StartTime);
                    // Width is the distance between the mapped start and end, so an item at 40
                    // lasting 6 spans 300 to 360 and is 60 wide; children of other types are not
                    // arranged here.
                    double width = GetXFromTime(item.StartTime + item.Timespan) - left;
                    item.Arrange(new Rect(left, 0, width, finalSize.Height));
                }
            }
            return finalSize;
        }
    }
}

/*
 * Defines a keyframe marker on the timeline that reports mouse drags as a bubbling
 * KeyframeDragEvent with a start, move or complete phase, leaving an ancestor such as SceneTrack
 * to move or re-sort the keyframe. Pressing captures the mouse so moves keep arriving while the
 * pointer is off the marker, and releasing frees it before reporting completion. The marker
 * refreshes itself through Update when it loads, when its DataContext changes and when the base
 * class reports a new visible start time.
 */
using System.Windows;
using System.Windows.Input;
using Title3DAdapter;


namespace Timeline
{
    /// <summary>
    /// Handlers register as a plain RoutedEventHandler and cast the arguments back to this type to
    /// read the phase.
    /// </summary>
    public class KeyframeDragEventArgs : RoutedEventArgs
    {
        public enum DragTypeEnum
        {
            DragStart,
            DragMove,
            DragComplete
        }
        public KeyframeDragEventArgs(RoutedEvent raiseEvent, object source, DragTypeEnum type) : base(raiseEvent, source)
        {
            DragType = type;
        }
        public DragTypeEnum DragType { get; set; }
    }

    public class TimelineKeyframe : ScrubberTime_TimeRangeControl
    {
        IKeyframeValue _keyframe = null;

        public TimelineKeyframe()
        {
            DataContextChanged += OnDataContextChanged;
            Loaded += TimelineKeyframe_Loaded;
        }

        public static readonly RoutedEvent KeyframeDragEvent =
            EventManager.RegisterRoutedEvent("KeyframeDragEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TimelineKeyframe));

        private void TimelineKeyframe_Loaded(object sender, RoutedEventArgs e)
        {
            Update();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        protected override void OnVisibleStartTimeChanged()
        {
            Update();
        }

        /// <summary>
        /// A press on the marker starts a drag and holds the mouse until it is released.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            CaptureMouse();
            RaiseEvent(new KeyframeDragEventArgs(KeyframeDragEvent, this, KeyframeDragEventArgs.DragTypeEnum.DragStart));
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Moves without a capture come from hovering, not dragging, and raise nothing.
            if (IsMouseCaptured)
            {
                RaiseEvent(new KeyframeDragEventArgs(KeyframeDragEvent, this, KeyframeDragEventArgs.DragTypeEnum.DragMove));
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
                RaiseEvent(new KeyframeDragEventArgs(KeyframeDragEvent, this, KeyframeDragEventArgs.DragTypeEnum.DragComplete));
                e.Handled = true;
            }
        }

    }
}

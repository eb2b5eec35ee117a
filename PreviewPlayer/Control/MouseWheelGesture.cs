/*
 * Provides a WPF input gesture that matches mouse-wheel events by rotation direction as well as
 * modifier keys, so wheel up and down can be bound to different commands. The base MouseGesture
 * check runs first, then the event's Delta sign is compared with Direction. The static properties
 * return ready-made Ctrl and plain gestures for each direction.
 */
using System.Windows.Input;
using System.Windows;

namespace PreviewPlayer.Control
{
    public class MouseWheelGesture : MouseGesture
    {
         /// <summary>
         /// With no modifiers given, the base match only succeeds while no modifier key is held.
         /// </summary>
         public MouseWheelGesture() : base(MouseAction.WheelClick) { }
  
         public MouseWheelGesture(ModifierKeys modifiers) : base(MouseAction.WheelClick, modifiers) { }
        
        /// <summary>
        /// Defaults to None, which matches only a zero Delta.
        /// </summary>
        public MouseWheelDirection Direction { get; set; }
        
        public override bool Matches(object targetElement, InputEventArgs inputEventArgs)
        {
            // The base check requires a wheel action and modifiers equal to the current keyboard
            // state, so a Ctrl gesture rejects an unmodified wheel turn.
            if (!base.Matches(targetElement, inputEventArgs))
                return false;

            if (!(inputEventArgs is MouseWheelEventArgs))
                return false;

            MouseWheelEventArgs mouseWheelEventArgs = (MouseWheelEventArgs)inputEventArgs;

            // A positive Delta, such as 120 for one forward notch, matches Up, and -120 matches
            // Down.
            switch(Direction)
            {
                case MouseWheelDirection.None:
                    return mouseWheelEventArgs.Delta == 0;
                case MouseWheelDirection.Up:
                    return mouseWheelEventArgs.Delta > 0;
                case MouseWheelDirection.Down:
                    return mouseWheelEventArgs.Delta < 0;
            }
            return false;
        }

        /// <summary>
        /// Each of these properties returns a new gesture on every access.
        /// </summary>
        public static MouseWheelGesture CtrlDown
        {
            get
            {
                return new MouseWheelGesture(ModifierKeys.Control) { Direction = MouseWheelDirection.Down };
            }
        }
        public static MouseWheelGesture CtrlUp
        {
            get
            {
                return new MouseWheelGesture(ModifierKeys.Control) { Direction = MouseWheelDirection.Up };
            }
        }
        public static MouseWheelGesture Down
        {
            get
            {
                return new MouseWheelGesture() { Direction = MouseWheelDirection.Down };
            }
        }
        public static MouseWheelGesture Up
        {
            get
            {
                return new MouseWheelGesture() { Direction = MouseWheelDirection.Up };
            }
        }
    }

    public enum MouseWheelDirection
    {
        None,
        Up,
        Down
    }
}

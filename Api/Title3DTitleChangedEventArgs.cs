using System;

namespace Api
{
    /// <summary>
    /// The event arguments of the title 3D changed.
    /// </summary>
    public class Title3DTitleChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of Title3DTitleChangedEventArgs.
        /// </summary>
        /// <param name="action">The title 3D changed action.</param>
        /// <param name="changedItem">The changed item.</param>
        public Title3DTitleChangedEventArgs(Title3DTitleChangedAction action, object changedItem)
        {
            this.Action = action;
            // ChangedItem is an untyped reference stored as given, null included. Its concrete
            // type is for the handler to check before casting.
            this.ChangedItem = changedItem;
        }

        /// <summary>
        /// Gets the title 3D changed action.
        /// </summary>
        public Title3DTitleChangedAction Action { get; private set; }

        /// <summary>
        /// Gets the changed value.
        /// </summary>
        public object ChangedItem { get; private set; }
    }
}

using System;

namespace Api
{
    /// <summary> 
    /// The event arguments of the title plugin Changed.
    /// </summary>
    public class TitlePluginChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of TitlePluginChangedEventArgs.
        /// </summary>
        /// <param name="action">The title plugin type changed action.</param>
        /// <param name="pluginType">The title plugin type.</param>
        /// <param name="changedValue">The changed value.</param>
        public TitlePluginChangedEventArgs(TitlePluginTypeChangedAction action, TitlePluginType pluginType, object changedValue)
        {
            this.Action = action;
            this.PluginType = pluginType;
            // ChangedValue is untyped and accepted as given, null included. A handler has to check
            // and cast it before use.
            this.ChangedValue = changedValue;
        }

        /// <summary>
        /// Gets the title plugin type changed.
        /// </summary>
        public TitlePluginTypeChangedAction Action { get; private set; }

        /// <summary>
        /// Gets the title plugin type.
        /// </summary>
        public TitlePluginType PluginType { get; private set; }

        /// <summary>
        /// Gets the changed value.
        /// </summary>
        public object ChangedValue { get; private set; }
    }
}

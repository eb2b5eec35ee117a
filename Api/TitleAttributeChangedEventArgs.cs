using System;

namespace Api
{
    /// <summary>
    /// The event arguments of the title attribute changed.
    /// </summary>
    public class TitleAttributeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of TitleAttributeChangedEventArgs.
        /// </summary>
        /// <param name="titleAttribute">The title attribute type.</param>
        /// <param name="changedValue">The changed value.</param>
        public TitleAttributeChangedEventArgs(TitleAttributeType titleAttribute, object changedValue)
        {
            this.TitleAttribute = titleAttribute;
            // ChangedValue is stored untyped and unchecked, null included. Derived argument
            // classes reuse this constructor for both fields.
            this.ChangedValue = changedValue;
        }

        /// <summary>
        /// Gets the title attribute type.
        /// </summary>
        public TitleAttributeType TitleAttribute { get; private set; }

        /// <summary>
        ///  Gets the changed value.
        /// </summary>
        public object ChangedValue { get; private set; }
    }
}

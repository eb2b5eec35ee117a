namespace Api
{
    /// <summary>
    /// The event arguments of the title bevel plugin changed.
    /// </summary>
    public class TitleBevelPluginChangedEventArgs : TitleAttributeChangedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of TitleBevelPluginChangedEventArgs.
        /// </summary>
        /// <param name="titleAttribute">The title attribute type.</param>
        /// <param name="changedValue">The changed value.</param>
        /// <param name="titlePluginChangedEventArgs">The title plugin changed event arguments.</param>
        public TitleBevelPluginChangedEventArgs(TitleAttributeType titleAttribute, object changedValue, TitlePluginChangedEventArgs titlePluginChangedEventArgs)
            : base(titleAttribute, changedValue)
        {
            // The base constructor has already set TitleAttribute and ChangedValue. This adds the
            // nested plugin arguments, stored by reference and possibly null.
            this.TitlePluginChangedEventArgs = titlePluginChangedEventArgs;
        }

        /// <summary>
        /// Gets the title plugin changed event arguments.
        /// </summary>
        public TitlePluginChangedEventArgs TitlePluginChangedEventArgs { get; private set; }
    }
}

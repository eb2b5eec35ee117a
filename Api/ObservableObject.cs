using System.ComponentModel;

namespace Api
{
    /// <summary>
    /// Represents an observable object.
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notify that a property has changed.
        /// </summary>
        /// <param name="propertyName">Property that changed.</param>
        protected void Notify(string propertyName)
        {
            if (PropertyChanged != null)
            {
                // Raised synchronously on the calling thread. With no subscribers the field is
                // null and nothing is raised.
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

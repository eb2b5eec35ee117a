using System;
using System.Collections.Generic;

namespace Api
{
    /// <summary>
    /// The event arguments of the title color face type changed.
    /// </summary>
    public class TitleColorFaceTypeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of TitleColorFaceTypeChangedEventArgs.
        /// </summary>
        /// <param name="titleAttribute">The title attribute type.</param>
        /// <param name="selectedColorFaces">The selected color faces.</param>
        /// <param name="changedValue">The changed value.</param>
        public TitleColorFaceTypeChangedEventArgs(TitleAttributeType titleAttribute,
            List<ColorFaceType> selectedColorFaces, ColorFaceType changedValue)
        {
            this.TitleAttribute = titleAttribute;
            // The list is stored by reference, not copied. Later changes by the caller or a
            // handler show through this property.
            this.SelectedColorFaces = selectedColorFaces;
            this.ChangedValue = changedValue;
        }

        /// <summary>
        /// Gets the title attribute type.
        /// </summary>
        public TitleAttributeType TitleAttribute { get; private set; }

        /// <summary>
        /// Gets the selected color faces.
        /// </summary>
        public List<ColorFaceType> SelectedColorFaces { get; private set; }

        /// <summary>
        /// Gets the changed value.
        /// </summary>
        public ColorFaceType ChangedValue { get; private set; }
    }
}

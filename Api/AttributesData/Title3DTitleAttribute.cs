/*
 * Keeps one title-wide "all frames" flag in sync with the same flag on each keyframe attribute, in
 * both directions. Setting the title-wide flag pushes the value down to every child. A child that
 * changes its own flag reports back through PropertyChanged, and the title-wide flag follows only
 * when all children agree. The collection hooks into each added child lazily, on first access.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Title3DAdapter;

namespace Api.AttributesData
{
    /// <summary>
    /// Represents the 3D title attributes.
    /// </summary>
    public class Title3DTitleAttribute : ObservableObject, ITitle3DTitleAttribute
    {
        private ObservableCollection<ITitle3DTitleKeyFrameAttribute> _keyFrameAttributes;
        private bool _isEnableAllAttributesFrames;

        /// <summary>
        /// Initializes a new instance of Title3DTitleAttribute.
        /// </summary>
        /// <param name="title3DTitle">The 3D title.</param>
        public Title3DTitleAttribute(Title3DAdapter.Title3DTitle title3DTitle)
        {
            this.Title3DTitle = title3DTitle;
            // With a null title the flag stays false and nothing is notified. With a title it
            // becomes true while the collection is still empty, so no child is touched.
            this.IsEnableAllAttributesFrames = this.Title3DTitle != null;
        }

        /// <summary>
        /// Gets the 3D title.
        /// </summary>
        public Title3DTitle Title3DTitle { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this attribute is applied to all frames.
        /// </summary>
        public bool IsEnableAllAttributesFrames
        {
            get
            {
                return _isEnableAllAttributesFrames;
            }
            set
            {
                if (_isEnableAllAttributesFrames != value)
                {
                    // The field is assigned before the cascade, so each child's echo through
                    // KeyFrameAttribute_PropertyChanged finds the parent already at this value and
                    // ends as a no-op instead of re-entering.
                    _isEnableAllAttributesFrames = value;
                    this.Notify("IsEnableAllAttributesFrames");
                    // OfType skips null entries, and ToList iterates a snapshot of the collection.
                    this.KeyFrameAttributes.OfType<ITitle3DTitleKeyFrameAttribute>().ToList().ForEach(titleKeyFrameAttribute =>
                    {
                        if (titleKeyFrameAttribute.IsEnableAllFrames != value)
                        {
                            titleKeyFrameAttribute.IsEnableAllFrames = value;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Gets the collection of key frame attributes.
        /// </summary>
        public ObservableCollection<ITitle3DTitleKeyFrameAttribute> KeyFrameAttributes
        {
            get
            {
                if (_keyFrameAttributes == null)
                {
                    _keyFrameAttributes = new ObservableCollection<ITitle3DTitleKeyFrameAttribute>();
                    // Only Add actions are handled, and only items of the base keyframe class get
                    // the handler. Other implementations of the interface never drive the
                    // title-wide flag.
                    _keyFrameAttributes.CollectionChanged += (s, e) =>
                    {
                        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                        {
                            foreach (var item in e.NewItems)
                            {
                                var keyFrameAttribute = item as Title3DTitleBaseKeyFrameAttribute;
                                if (keyFrameAttribute != null)
                                {
                                    keyFrameAttribute.PropertyChanged += KeyFrameAttribute_PropertyChanged;
                                }
                            }
                        }
                    };
                }
                return _keyFrameAttributes;
            }
        }

        private void KeyFrameAttribute_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is Title3DTitleBaseKeyFrameAttribute && e.PropertyName == "IsEnableAllFrames")
            {
                // Mixed children leave the title-wide flag unchanged. For example, with two
                // children on and one off nothing happens; turning the third on makes all true and
                // sets the title-wide flag to true.
                if (_keyFrameAttributes.All(keyframe => !(keyframe as Title3DTitleBaseKeyFrameAttribute).IsEnableAllFrames))
                {
                    this.IsEnableAllAttributesFrames = false;
                }
                else if (_keyFrameAttributes.All(keyframe => (keyframe as Title3DTitleBaseKeyFrameAttribute).IsEnableAllFrames))
                {
                    this.IsEnableAllAttributesFrames = true;
                }
            }
        }
    }
}

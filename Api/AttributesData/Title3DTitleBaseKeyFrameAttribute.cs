using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using Title3DAdapter;

namespace Api.AttributesData
{
    /// <summary>
    /// Represents the base key frame attribute.
    /// </summary>
    public class Title3DTitleBaseKeyFrameAttribute : ObservableObject, ITitle3DTitleKeyFrameAttribute
    {
        /// <summary>
        /// Represents the min distance between two double value
        /// </summary>
        protected static readonly double MinDoubleGab = 0.00001;
        private bool _displayEnable;
        private ObservableCollection<Title3DAdapter.IKeyframeValue> _keyframeList;
        private bool _isEnableAllFrames;
        private int _keyframeSelectedIndex;
        private int _isOnKeyframe;
        private string _addDeleteKeyframeToolTip;

        /// <summary>
        /// Initializes a new instance of Title3DTitleBaseKeyFrameAttribute.
        /// </summary>
        /// <param name="title3DTitle">The 3D title.</param>
        /// <param name="duration">The animation duration.</param>
        public Title3DTitleBaseKeyFrameAttribute(Title3DAdapter.Title3DTitle title3DTitle, double duration)
        {
            // LoadKeyFrames is virtual and called from this constructor. An override therefore
            // runs before the derived constructor body and sees that class's own fields
            // unassigned.
            this.Title3DTitle = title3DTitle;
            this.DisplayEnable = true;
            this.IsEnableAllFrames = true;
            this.LoadKeyFrames(title3DTitle, duration);
            // The field already holds 0, so this set is a no-op and does not update the tooltip.
            // The next line sets the tooltip explicitly.
            this.IsOnKeyframe = 0;
            // Requires Application.Current to be non-null. A missing key or a non-string resource
            // yields null through the as cast.
            this.AddDeleteKeyframeToolTip = Application.Current.Resources["Skin_DeleteKeyframe_TextToolTip_Content_String"] as string;
        }

        /// <summary>
        /// Gets or sets the value whether the series name is enabled in keyframe.
        /// </summary>
        public bool DisplayEnable
        {
            get { return _displayEnable; }
            set
            {
                if (_displayEnable != value)
                {
                    _displayEnable = value;
                    this.Notify("DisplayEnable");
                }
            }
        }

        /// <summary>
        /// Gets the attribute name, each derived classes should implement this interface and return its string name which is displayed by UI.
        /// </summary>
        public virtual string AttributeName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this attribute is applied to all frames.
        /// </summary>
        public bool IsEnableAllFrames
        {
            get
            {
                return _isEnableAllFrames;
            }
            set
            {
                if (_isEnableAllFrames != value)
                {
                    _isEnableAllFrames = value;
                    this.Notify("IsEnableAllFrames");
                }
            }
        }

        /// <summary>
        /// Gets the key frame.
        /// </summary>
        public double KeyFrame { get; private set; }

        /// <summary>
        /// Gets the title attribute model.
        /// </summary>
        public ITitle3DTitleBaseModel TitleAttributeModel { get; private set; }

        /// <summary>
        /// Gets or sets the keyframe list.
        /// </summary>
        public ObservableCollection<Title3DAdapter.IKeyframeValue> KeyframeList
        {
            get
            {
                if (_keyframeList == null)
                {
                    _keyframeList = new ObservableCollection<Title3DAdapter.IKeyframeValue>();
                    // The Time sort applies only to the default collection view. The collection
                    // itself keeps insertion order.
                    CollectionViewSource.GetDefaultView(_keyframeList).SortDescriptions.Add(new SortDescription("Time", ListSortDirection.Ascending));
                }
                return _keyframeList;
            }
            set
            {
                if (_keyframeList != value)
                {
                    _keyframeList = value;
                    this.Notify("KeyframeList");
                }
            }
        }

        /// <summary>
        /// Gets or sets the keyframe's SelectedIndex.
        /// </summary>
        public int KeyframeSelectedIndex
        {
            get
            {
                return _keyframeSelectedIndex;
            }
            set
            {
                if (_keyframeSelectedIndex != value)
                {
                    _keyframeSelectedIndex = value;
                    this.Notify("KeyframeSelectedIndex");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the item is on keyframe.
        /// </summary>
        public int IsOnKeyframe
        {
            get
            {
                return _isOnKeyframe;
            }
            set
            {
                if (_isOnKeyframe != value)
                {
                    _isOnKeyframe = value;
                    this.Notify("IsOnKeyframe");
                    // Value 1 selects the add-keyframe tooltip, and every other value, including
                    // 0, selects the delete-keyframe tooltip.
                    if (_isOnKeyframe == 1)
                    {
                        this.AddDeleteKeyframeToolTip = Application.Current.Resources["Skin_AddKeyframe_TextToolTip_Content_String"] as string;
                    }
                    else
                    {
                        this.AddDeleteKeyframeToolTip = Application.Current.Resources["Skin_DeleteKeyframe_TextToolTip_Content_String"] as string;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a keyframe, each derived classes should implement this interface.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <param name="value">The value.</param>
        /// <param name="duration">The duration.</param>
        public virtual void AddKeyframe(double time, object value, double duration)
        {
            // Appends without checking for an existing keyframe at the same time. Ordering by Time
            // comes only from the view's sort.
            this.KeyframeList.Add(this.CreateKeyframe(time, value, duration));
        }

        /// <summary>
        /// Interpolates the specified time.Each derived classes should implement this interface and return its value.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <returns>Returns its value.</returns>
        public virtual object Interpolate(double time)
        {
            // The base returns null, so callers get null from any derived class that does not
            // override this.
            return null;
        }

        /// <summary>
        /// Gets the 3D title.
        /// </summary>
        protected Title3DAdapter.Title3DTitle Title3DTitle { get; private set; }

        /// <summary>
        /// Gets a value indicating whether display whether key diamond icon of this attribute.
        /// </summary>
        public virtual bool IsSupportKeyframe
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets add or delete keyframe tool tip.
        /// </summary>
        public string AddDeleteKeyframeToolTip
        {
            get { return _addDeleteKeyframeToolTip; }
            set
            {
                if (_addDeleteKeyframeToolTip != value)
                {
                    _addDeleteKeyframeToolTip = value;
                    this.Notify("AddDeleteKeyframeToolTip");
                }
            }
        }

        /// <summary>
        /// Loads the key frames.
        /// </summary>
        /// <param name="title3DTitle">The 3D title.</param>
        /// <param name="duration">The animation duration.</param>
        protected virtual void LoadKeyFrames(Title3DAdapter.Title3DTitle title3DTitle, double duration)
        {
        }

        /// <summary>
        /// Creates the keyframe.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <param name="value">The value.</param>
        /// <param name="duration">The duration.</param>
        /// <returns>A instance of KeyFrameValue.</returns>
        protected KeyFrameValue CreateKeyframe(double time, object value, double duration)
        {
            // The handler is attached after the initializer runs. Setting IsVisible and Time here
            // therefore triggers no EnableDisableKeyframe or MoveKeyframe.
            var keyframe = new KeyFrameValue() { IsVisible = true, Time = time, Value = value, Duration = duration };
            keyframe.PropertyChanged += KeyframeValuePropertyChanged;
            return keyframe;
        }

        /// <summary>
        /// The key frame value's property changed.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        protected virtual void KeyframeValuePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is KeyFrameValue)
            {
                // IsVisible is handled and returns early. Time changes go to MoveKeyframe, which
                // can read the old time from PreTime. Other properties are ignored.
                if (e.PropertyName == "IsVisible")
                {
                    this.EnableDisableKeyframe(sender as KeyFrameValue);
                    return;
                }

                if (e.PropertyName == "Time")
                {
                    this.MoveKeyframe(sender as KeyFrameValue);
                }
            }
        }

        /// <summary>
        /// Moves the key frame.
        /// </summary>
        /// <param name="keyframeValue">The key frame value.</param>
        protected virtual void MoveKeyframe(KeyFrameValue keyframeValue)
        {
        }

        /// <summary>
        /// Enables or disables the key frame.
        /// </summary>
        /// <param name="keyframeValue">The key frame value.</param>
        protected virtual void EnableDisableKeyframe(KeyFrameValue keyframeValue)
        {
        }

        /// <summary>
        /// Loads the key frame list.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="duration">The animation duration.</param>
        protected virtual void LoadKeyframeList(object value, double duration)
        {
        }

        /// <summary>
        /// Update keyframes when AnimateDouble3Value animation duration changed.
        /// </summary>
        /// <param name="duration">The new animation duration.</param>
        public void UpdateKeyframe(double duration)
        {
            // Clear raises a Reset before the reload. The same collection instance is reused, so
            // its default view and Time sort are kept.
            this.KeyframeList.Clear();
            this.LoadKeyFrames(this.Title3DTitle, duration);
        }
    }
}

/*
 * Maintains a timeline of keyframed attributes for the 3D titles in a document's workspace.
 * Workspace titles are mirrored into three parallel collections (TitleList, Title3DTitleTextes,
 * Title3DTitleAttributes) that share one index per title, and the selected index picks which
 * title's attribute rows the timeline shows. Incoming player, title, attribute, plugin and delete
 * notifications write keyframes at the playhead into the selected title's rows, then raise this
 * class's own events; each handler returns early when the sender is this instance. Moving Position
 * refreshes the on-keyframe flags and reloads the cached X/Y/Z transform values, and setting X, Y
 * or Z writes them back as a keyframe at Position. Edits call Document.PrepareDoAction first,
 * except while a drag is handled, when _pausePrepare suppresses it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Api;
using Api.AttributesData;
using Api.AttributesData.PluginAttributeData;
using Title3DAdapter;

namespace Timeline.ViewModel
{
    /// <summary>
    /// The class is both a listener and a source. The public ...Changed and PreviewPlayer...
    /// methods receive notifications, and the public events re-raise or report what was written, so
    /// it sits between the preview player and the other components subscribed to these interfaces.
    /// </summary>
    public class TimelineViewModel : ObservableObject, ITimelineViewModel, IPreviewPlayerDrag, IPreviewPlayerDragEvent,
        IPreviewPlayerStatusChangedEvent, IPreviewPlayerStatusChanged, ITitle3DTitleChangedEvent, ITitle3DTitleChanged,
        ITitleAttributeChangedEvent, ITitleAttributeChanged, ITitlePluginChangedEvent, ITitlePluginChanged,
        ITitleColorFaceTypeChangedEvent, IDelete3DTitleChanged
    {
        /// <summary>
        /// When true, Document_DocumentChangedEvent returns at once and skips its full rebuild of
        /// the title collections.
        /// </summary>
        private bool _pauseUpdate = false;

        /// <summary>
        /// Entry i of TitleList, Title3DTitleTextes and Title3DTitleAttributes describes the same
        /// title. InitTitleAttributeProperties appends to the text and attribute lists right after
        /// TitleList.Add, and the remove paths call RemoveAt with the same index on all three, so
        /// an edit to one list without the others breaks every index-based lookup.
        /// </summary>
        private ObservableCollection<Title3DTitle> _titleList;
        private ObservableCollection<ITitle3DTitleAttribute> _title3DTitleAttributes;
        private ObservableCollection<ITitle3DTitleTextModel> _title3DTitleTextes;
        /// <summary>
        /// Several paths assign this field directly instead of using TitleSelectedIndex. That
        /// avoids the setter's SetSelectIndex call and its Select event while the lists are being
        /// rebuilt.
        /// </summary>
        private int _titleSelectedIndex;

        /// <summary>
        /// In Rotate mode the XYZ getters divide by this rate and the setters multiply by it.
        /// The stored _xValue/_yValue/_zValue therefore differ from the values shown: showing 1.0
        /// stores 1.7453292519943295.
        /// </summary>
        private const double CIRCLE_TO_LINE_RATE = 1.7453292519943295;

        /// <summary>
        /// VisibleStartTime and VisibleTimespan describe the visible time window. The range-click
        /// command turns a pixel offset into a time with them, and changing either one reruns
        /// UpdateKeyframes.
        /// </summary>
        private double _visibleStartTime;
        private double _visibleTimeSpan;
        private double _frameLength;
        private double _maxValue;
        private double _duration;
        private double _position;
        private double _rangeStart;
        private double _rangeEnd;
        /// <summary>
        /// Row index into the current title's KeyFrameAttributes. The code also casts it to
        /// TitleAttributeType and DragType, so it relies on enum values matching row positions as
        /// built by InitTitleAttributeProperties: Position, Orientation, Scale, Color, Texture,
        /// Bevel, Transparency, ShowHide, lights, Camera, then any plugin rows that
        /// AddPluginKeyframe appends.
        /// </summary>
        private int _sceneListSelectIndex;
        private bool _isEnableAllAttributesFrames;
        /// <summary>
        /// Cached transform values for the selected row, kept in stored units. LoadXYZValue fills
        /// them from the interpolated keyframes, and the XValue/YValue/ZValue setters and
        /// AddKeyframe write them back.
        /// </summary>
        private double _xValue;
        private double _yValue;
        private double _zValue;
        /// <summary>
        /// After construction, only PreviewPlayerStatusChanged writes this flag. PausePlayer only
        /// asks the player to stop, so the flag stays true until the player reports back.
        /// </summary>
        private bool _isPlay;
        private TitleAttributeType _dragAttributeType;
        /// <summary>
        /// Faces that colour and texture keyframes apply to. It starts with all five faces, and
        /// ExecuteSelectColorFaceTypeCommand refuses to remove the last one. AddKeyframe hands this
        /// list to ColorAttributeData and TextureAttributeData values.
        /// </summary>
        private List<ColorFaceType> _selectedColorFaces;

        private IDocument _document = null;

        /// <summary>
        /// Events raised with this as sender are dropped by this class's own handlers. Forwarded
        /// events keep the original sender, which is null for calls made from AddNew3DTitle,
        /// ApplyPack and Delete3DTitle.
        /// </summary>
        public event EventHandler<Title3DTitleChangedEventArgs> Title3DTitleChangedEvent;
        public event EventHandler<TitleAttributeChangedEventArgs> TitleAttributeChangedEvent;
        public event EventHandler<PreviewPlayerStatusChangedEventArgs> PreviewPlayerStatusChangedEvent;
        public event EventHandler<PreviewPlayerDragEventArgs> PreviewPlayerDragEvent;
        public event EventHandler<TitleColorFaceTypeChangedEventArgs> TitleColorFaceTypeChangedEvent;
        public event EventHandler<TitlePluginChangedEventArgs> TitlePluginChangedEvent;

        /// <summary>
        /// Each command is created once in the constructor. Every CanExecute here returns true
        /// except the ones for deleting a title, which needs at least one title, and for resetting
        /// the transform.
        /// </summary>
        private ICommand _turnOnOffKeyframesCommand;
        private ICommand _jumpToPreviousKeyframesCommand;
        private ICommand _addDeleteKeyframesCommand;
        private ICommand _jumpToNextKeyframesCommand;
        private ICommand _dragTypeCommand;
        private DragType _dragType;
        private ICommand _addNew3DTitleCommand;
        private ICommand _selectColorFaceTypeCommand;
        private bool _isAutoState;
        private ICommand _deleteKeyframeCommand;
        private ICommand _resetTransformCommand;
        private ICommand _delete3DTitleCommand;
        private ICommand _timelineRangeClickCommand;

        /// <summary>
        /// Subscribes to the document's change event directly and to PropertyChanged through the
        /// Document setter. It then seeds the timeline defaults and builds the commands. No titles
        /// are loaded here; they arrive through DocumentChangedEvent or the Open and Add actions of
        /// Title3DTitleChanged.
        /// </summary>
        public TimelineViewModel(IDocument document)
        {
            // The value is assigned through the property rather than the field so that the setter
            // attaches OnDocumentPropertyChanged.
            Document = document;
            Document.DocumentChangedEvent += Document_DocumentChangedEvent;

            _rangeStart = 0.0;
            // The range and visible window both start at 0 to 20 and Duration starts at 30. These
            // are separate from Document.DocumentLength, which is the value the keyframe math
            // uses.
            _rangeEnd = 20.0;
            _visibleStartTime = 0.0;
            _visibleTimeSpan = 20.0;
            _frameLength = 0.05;
            _maxValue = 10;
            _duration = 30.0;
            _position = 0.0;
            _isPlay = false;
            _isAutoState = true;
            // All five faces start selected, so the first colour or texture keyframe applies to
            // every face.
            _selectedColorFaces = new List<ColorFaceType> { ColorFaceType.FrontFace, ColorFaceType.FrontBevelFace, ColorFaceType.SideFace, ColorFaceType.BackBevelFace, ColorFaceType.BackFace };

            _turnOnOffKeyframesCommand = new ModelCommand(ExecuteTurnOnOffKeyframesCommand, CanExecuteTurnOnOffKeyframesCommand);
            _jumpToPreviousKeyframesCommand = new ModelCommand(ExecuteJumpToPreviousKeyframesCommand, CanExecuteJumpToPreviousKeyframesCommand);
            _addDeleteKeyframesCommand = new ModelCommand(ExecuteAddDeleteKeyframesCommand, CanExecuteAddDeleteKeyframesCommand);
            _deleteKeyframeCommand = new ModelCommand(ExecuteDeleteKeyframeCommand, CanExecuteDeleteKeyframeCommand);
            _jumpToNextKeyframesCommand = new ModelCommand(ExecuteJumpToNextKeyframesCommand, CanExecuteJumpToNextKeyframesCommand);
            _dragTypeCommand = new ModelCommand(ExecuteDragTypeCommand, CanExecuteDragTypeCommand);
            _addNew3DTitleCommand = new ModelCommand(ExecuteAddNew3DTitleCommand, CanExecuteAddNew3DTitleCommand);
            _delete3DTitleCommand = new ModelCommand(ExecuteDelete3DTitleCommand, CanExecuteDelete3DTitleCommand);
            _resetTransformCommand = new ModelCommand(ExecuteResetTransformCommand, CanExecuteResetTransformCommand);
            _timelineRangeClickCommand = new ModelCommand(ExecuteTimelineRangeClickCommand, CanExecuteTimelineRangeClickCommand);

            _selectColorFaceTypeCommand = new ModelCommand(ExecuteSelectColorFaceTypeCommand, CanExecuteSelectColorFaceTypeCommand);
        }

        /// <summary>
        /// Rebuilds all three parallel collections from the workspace, one entry per title in
        /// workspace order. It then reselects and refreshes the timeline state, but raises no
        /// Select event.
        /// </summary>
        private void Document_DocumentChangedEvent()
        {
            if (_pauseUpdate)
                return;

            // All three lists are cleared before any title is re-added, so the rebuilt entries
            // start at index 0 in step.
            Title3DTitleTextes.Clear();
            TitleList.Clear();
            Title3DTitleAttributes.Clear();
            var count = Document.WorkSpace.GetTitleCount();
            for (uint i = 0; i < count; i++)
            {
                var title = Document.WorkSpace.GetTitle(i);
                TitleList.Add(title);
                InitTitleAttributeProperties(title);
            }

            // The clamp keeps the index inside TitleList. A workspace selection of -1 with 3
            // titles gives 0, and a selection of 5 with 3 titles gives 2. With no titles, Max
            // gives 0 and Min(-1, 0) gives -1, so KeyFrameAttributes and
            // CurrentTitle3DTitleAttribute fall back to empty placeholders.
            _titleSelectedIndex = Math.Max(0, Document.WorkSpace.GetSelectIndex());
            _titleSelectedIndex = Math.Min(TitleList.Count() - 1, _titleSelectedIndex);
            // Bindings are notified by hand because the field was set directly, bypassing the
            // TitleSelectedIndex setter.
            Notify("TitleSelectedIndex");
            Notify("KeyFrameAttributes");
            Notify("CurrentTitle3DTitleAttribute");
            Notify("SceneListSelectIndex");
            // The setter pushes the flag into the rows only when it changes from false to true. If
            // the flag was already true, freshly built rows keep whatever IsEnableAllFrames their
            // constructors gave them.
            IsEnableAllAttributesFrames = true;
            // The on-keyframe flags are computed before the X/Y/Z values are reloaded. Both read
            // Position against the newly selected title.
            CheckPositionOnKeyframe();
            LoadXYZValue();
        }

        /// <summary>
        /// Expects an object[] of { element, width }. The cursor X relative to the element is
        /// mapped into the visible window as VisibleStartTime + X * VisibleTimespan / width. With
        /// start 0, span 20, width 400 and X 100 this gives 0 + 100 * 20 / 400 = 5. Any other
        /// parameter shape is ignored.
        /// </summary>
        private void ExecuteTimelineRangeClickCommand(object obj)
        {
            if (obj is object[])
            {
                object[] rangeClickParameter = obj as object[];
                if (rangeClickParameter.Length == 2 && rangeClickParameter[0] is IInputElement &&
                    rangeClickParameter[1] is double)
                {
                    var cursorPoint = Mouse.GetPosition(rangeClickParameter[0] as IInputElement);
                    var range = (double)rangeClickParameter[1];
                    if (!Double.IsInfinity(cursorPoint.X))
                    {
                        var offsetTimespan = VisibleStartTime + cursorPoint.X * VisibleTimespan / range;
                        // The flag is raised before Position is assigned, so code reacting to the
                        // Position change can tell that the move came from a range click.
                        IsRangeBorderClick = true;
                        Position = offsetTimespan;
                    }
                }
            }
        }

        private bool CanExecuteTimelineRangeClickCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// The setter moves the PropertyChanged subscription from the old document to the new one,
        /// so only the current document's DocumentLength changes reach this view model.
        /// </summary>
        public IDocument Document
        {
            get { return _document; }
            private set
            {
                if (_document != null)
                    _document.PropertyChanged -= OnDocumentPropertyChanged;

                _document = value;

                if (_document != null)
                    _document.PropertyChanged += OnDocumentPropertyChanged;
            }
        }

        /// <summary>
        /// Reacts only to DocumentLength. Every keyframe row of every title gets the new length,
        /// the same property name is re-notified so bindings to this view model's DocumentLength
        /// refresh, and Position is clamped to the new end. Example: length 30 to 10 with Position
        /// 12 moves Position to 10.
        /// </summary>
        private void OnDocumentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DocumentLength")
            {
                if (Title3DTitleAttributes.Count > 0)
                {
                    foreach (var titleAttribute in Title3DTitleAttributes)
                    {
                        foreach (ITitle3DTitleKeyFrameAttribute keyframeAttribute in titleAttribute.KeyFrameAttributes)
                        {
                            keyframeAttribute.UpdateKeyframe(Document.DocumentLength);
                        }
                    }
                }

                Notify(e.PropertyName);
                Position = Math.Min(_position, Document.DocumentLength);
            }
        }

        /// <summary>
        /// 换算比例
        /// </summary>
        public void ReAnchorKeyframe(double oldDuration, double newDuration)
        {
            if (Title3DTitleAttributes.Count > 0)
            {
                foreach (var titleAttribute in Title3DTitleAttributes)
                {
                    foreach (ITitle3DTitleKeyFrameAttribute keyframeAttribute in titleAttribute.KeyFrameAttributes)
                    {
                        if (keyframeAttribute.KeyframeList.Count > 1)
                        {
                            // The keyframes are read in the order of the list's default collection
                            // view. The loop starts at 1, so the first keyframe in that order
                            // keeps its time.
                            ICollectionView view = CollectionViewSource.GetDefaultView(keyframeAttribute.KeyframeList);
                            List<KeyFrameValue> keyFrameList = view.OfType<KeyFrameValue>().ToList();
                            for (int index = 1; index < keyFrameList.Count; index++)
                            {
                                KeyFrameValue keyFrame = keyFrameList[index];
                                keyFrame.Time = keyFrame.Time * oldDuration / newDuration;
                            }
                        }
                    }
                }
            }

            // The new length is assigned only after every time has been rescaled.
            Document.DocumentLength = newDuration;
        }

        /// <summary>
        /// Only the selected title's rows are refreshed, each with the current DocumentLength. The
        /// visible-window setters call this.
        /// </summary>
        private void UpdateKeyframes()
        {
            foreach (var keyframeAttribute in KeyFrameAttributes)
            {
                keyframeAttribute.UpdateKeyframe(Document.DocumentLength);
            }
        }

        /// <summary>
        /// Created on first use. Entry i is the text model of TitleList[i].
        /// </summary>
        public ObservableCollection<ITitle3DTitleTextModel> Title3DTitleTextes
        {
            get { return _title3DTitleTextes ?? (_title3DTitleTextes = new ObservableCollection<ITitle3DTitleTextModel>()); }
        }

        /// <summary>
        /// When a title is selected, this returns that title's own attribute collection rather than
        /// a copy. Adding or removing rows through it changes the title's list, which is how
        /// AddPluginKeyframe and RemovePluginKeyframe work.
        /// </summary>
        public ObservableCollection<ITitle3DTitleKeyFrameAttribute> KeyFrameAttributes
        {
            get
            {
                // When the index is outside the list, such as -1 with no titles, a new empty
                // collection is returned on each call, so anything added to it is not kept.
                if (TitleSelectedIndex >= 0 && TitleSelectedIndex < Title3DTitleAttributes.Count)
                {
                    return Title3DTitleAttributes[TitleSelectedIndex].KeyFrameAttributes;
                }
                else
                {
                    return new ObservableCollection<ITitle3DTitleKeyFrameAttribute>();
                }
            }
        }

        /// <summary>
        /// Returns a new placeholder built with a null title on each call when no valid title is
        /// selected. The contents of its KeyFrameAttributes come from that constructor.
        /// </summary>
        public ITitle3DTitleAttribute CurrentTitle3DTitleAttribute
        {
            get
            {
                if (TitleSelectedIndex >= 0 && TitleSelectedIndex < Title3DTitleAttributes.Count)
                {
                    return Title3DTitleAttributes[TitleSelectedIndex];
                }
                else
                {
                    return new Title3DTitleAttribute(null);
                }
            }
        }

        /// <summary>
        /// Returns true when the workspace holds at least one title. ExecuteDragTypeCommand and
        /// CanExecuteResetTransformCommand use it as a has-titles test.
        /// </summary>
        public bool IsEmptyTitle
        {
            get { return Document.WorkSpace.GetTitleCount() != 0; }
        }

        public int TitleSelectedIndex
        {
            get { return _titleSelectedIndex; }
            set
            {
                // Negative values and unchanged values are ignored. A new value must index into
                // TitleList, because the Select event below reads TitleList[value].
                if (value >= 0 && _titleSelectedIndex != value)
                {
                    _titleSelectedIndex = value;
                    Notify("TitleSelectedIndex");
                    Notify("KeyFrameAttributes");
                    Notify("CurrentTitle3DTitleAttribute");
                    // The workspace selection is updated before the Select event is raised, so
                    // listeners reading the workspace see the new title.
                    Document.WorkSpace.SetSelectIndex(_titleSelectedIndex);
                    Title3DTitleChangedEvent?.Invoke(this, new Title3DTitleChangedEventArgs(Title3DTitleChangedAction.Select, TitleList[_titleSelectedIndex]));

                    // The X/Y/Z values are reloaded last, after the workspace and the listeners
                    // know the new title, so the shown transform belongs to the newly selected
                    // title.
                    LoadXYZValue();
                }
            }
        }

        public DragType DragType
        {
            get { return _dragType; }
            set
            {
                // Values outside the Move..Resize range are ignored. This lets callers cast any
                // scene index here without leaving the transform modes.
                if (_dragType != value && value >= DragType.Move && value <= DragType.Resize)
                {
                    _dragType = value;
                    // Only the mode changes here. Callers that also want the matching row selected
                    // set SceneListSelectIndex themselves.
                    Notify("DragType");
                }
            }
        }

        /// <summary>
        /// A switch for all rows of the selected title at once. It writes IsEnableAllFrames only on
        /// rows whose flag differs, and only when the overall flag actually changes.
        /// </summary>
        public bool IsEnableAllAttributesFrames
        {
            get { return _isEnableAllAttributesFrames; }
            set
            {
                if (_isEnableAllAttributesFrames != value)
                {
                    _isEnableAllAttributesFrames = value;
                    Notify("IsEnableAllAttributesFrames");

                    // KeyFrameAttributes is re-evaluated here, so the rows belong to whichever
                    // title is selected at the moment of the call.
                    KeyFrameAttributes.OfType<ITitle3DTitleKeyFrameAttribute>().ToList().ForEach(title3DTitleKeyFrameAttribute =>
                    {
                        if (title3DTitleKeyFrameAttribute.IsEnableAllFrames != value)
                        {
                            title3DTitleKeyFrameAttribute.IsEnableAllFrames = value;
                        }
                    });
                }
            }
        }

        public int SceneListSelectIndex
        {
            get { return _sceneListSelectIndex; }
            set
            {
                // A negative value, such as a list with no selection, is not stored. The re-notify
                // pushes the stored index back to the bound control.
                if (value < 0)
                {
                    Notify("SceneListSelectIndex");
                }
                else if (_sceneListSelectIndex != value)
                {
                    _sceneListSelectIndex = value;

                    Notify("SceneListSelectIndex");
                    // The scene index is cast to DragType. Non-transform indices like Color are
                    // dropped by the DragType setter, so the last transform mode stays active.
                    DragType = (DragType)value;
                    // The X/Y/Z values are reloaded for the new row. LoadXYZValue does nothing for
                    // rows other than Position, Orientation and Scale, so the old values stay
                    // cached.
                    LoadXYZValue();
                }
            }
        }

        /// <summary>
        /// A window change reruns UpdateKeyframes on the selected title's rows.
        /// </summary>
        public double VisibleStartTime
        {
            get { return _visibleStartTime; }
            set
            {
                if (_visibleStartTime != value)
                {
                    _visibleStartTime = value;
                    Notify("VisibleStartTime");
                    UpdateKeyframes();
                }
            }
        }

        public double RangeStart
        {
            get { return _rangeStart; }
            set
            {
                if (_rangeStart != value)
                {
                    _rangeStart = value;
                    Notify("RangeStart");
                }
            }
        }

        public double RangeEnd
        {
            get { return _rangeEnd; }
            set
            {
                if (_rangeEnd != value)
                {
                    _rangeEnd = value;
                    Notify("RangeEnd");
                }
            }
        }

        public double VisibleTimespan
        {
            get { return _visibleTimeSpan; }
            set
            {
                if (_visibleTimeSpan != value)
                {
                    _visibleTimeSpan = value;
                    Notify("VisibleTimespan");
                    UpdateKeyframes();
                }
            }
        }

        public double FrameLength
        {
            get { return _frameLength; }
            set
            {
                if (_frameLength != value)
                {
                    _frameLength = value;
                    Notify("FrameLength");
                }
            }
        }

        /// <summary>
        /// The getter reads the document directly. The setter records an undo point on the
        /// document, bypassing the _pausePrepare guard, then rescales keyframes from the current
        /// length to the new one, for example 30 to 60.
        /// </summary>
        public double DocumentLength
        {
            get { return Document.DocumentLength; }
            set
            {
                Document.PrepareDoAction();
                ReAnchorKeyframe(DocumentLength, value);
            }
        }

        public double MaxValue
        {
            get { return _maxValue; }
            set
            {
                if (_maxValue != value)
                {
                    _maxValue = value;
                    Notify("MaxValue");
                }
            }
        }

        public double Duration
        {
            get { return _duration; }
            set
            {
                if (_duration != value)
                {
                    _duration = value;
                    Notify("Duration");
                }
            }
        }

        /// <summary>
        /// Negative values clamp to 0, and setting the current value again does nothing. While the
        /// player is running, keyframe flags and X/Y/Z are not refreshed on each tick.
        /// PreviewPlayerStatusChanged refreshes them once playback stops.
        /// </summary>
        public double Position
        {
            get { return _position; }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }

                if (_position != value)
                {
                    _position = value;
                    // The player event is raised before the property notification and carries the
                    // current play state, so a seek made while playing does not report a pause.
                    PreviewPlayerStatusChangedEvent?.Invoke(this, new PreviewPlayerStatusChangedEventArgs(_isPlay, _position));

                    Notify("Position");

                    if (!_isPlay)
                    {
                        CheckPositionOnKeyframe();
                        LoadXYZValue();
                    }
                }
            }
        }

        /// <summary>
        /// Getter and setter convert between shown and stored units only in Rotate mode. In Rotate,
        /// setting 2 stores 2 * CIRCLE_TO_LINE_RATE, and the getter divides it back to 2. Move and
        /// Resize pass values through unchanged.
        /// </summary>
        public double XValue
        {
            get
            {
                if (DragType.Rotate == DragType)
                {
                    return _xValue / CIRCLE_TO_LINE_RATE;
                }

                return _xValue;
            }
            set
            {
                if (_xValue != value)
                {
                    if (DragType.Rotate == DragType)
                    {
                        _xValue = value * CIRCLE_TO_LINE_RATE;
                    }
                    else
                    {
                        _xValue = value;
                    }

                    Notify("XValue");
                    // The order matters: stop the player, align the row with the drag mode, record
                    // an undo point, then write a keyframe at Position holding all three stored
                    // values.
                    PausePlayer();

                    // The field is set directly, not through SceneListSelectIndex. The setter
                    // would call LoadXYZValue and overwrite the value just assigned with the
                    // interpolated one.
                    if (_sceneListSelectIndex != (int)DragType)
                    {
                        _sceneListSelectIndex = (int)DragType;
                        Notify("SceneListSelectIndex");
                    }

                    PrepareDoAction();
                    // The cast relies on the Move, Rotate and Resize values landing on the
                    // Position, Orientation and Scale rows. Because the row was just aligned with
                    // DragType, only those three types reach UpdateXYZValue from here.
                    UpdateXYZValue((TitleAttributeType)SceneListSelectIndex, _xValue, _yValue, _zValue);
                }
            }
        }

        /// <summary>
        /// Same conversion and write-back as XValue, for the second component.
        /// </summary>
        public double YValue
        {
            get
            {
                if (DragType.Rotate == DragType)
                {
                    return _yValue / CIRCLE_TO_LINE_RATE;
                }

                return _yValue;
            }
            set
            {
                if (_yValue != value)
                {
                    if (DragType.Rotate == DragType)
                    {
                        _yValue = value * CIRCLE_TO_LINE_RATE;
                    }
                    else
                    {
                        _yValue = value;
                    }

                    Notify("YValue");
                    PausePlayer();

                    if (_sceneListSelectIndex != (int)DragType)
                    {
                        _sceneListSelectIndex = (int)DragType;
                        Notify("SceneListSelectIndex");
                    }

                    PrepareDoAction();
                    UpdateXYZValue((TitleAttributeType)SceneListSelectIndex, _xValue, _yValue, _zValue);
                }
            }
        }

        /// <summary>
        /// Same conversion and write-back as XValue, for the third component, which middle-button
        /// drags change through AdjustZValue.
        /// </summary>
        public double ZValue
        {
            get
            {
                if (DragType.Rotate == DragType)
                {
                    return _zValue / CIRCLE_TO_LINE_RATE;
                }

                return _zValue;
            }
            set
            {
                if (_zValue != value)
                {
                    if (DragType.Rotate == DragType)
                    {
                        _zValue = value * CIRCLE_TO_LINE_RATE;
                    }
                    else
                    {
                        _zValue = value;
                    }

                    Notify("ZValue");
                    PausePlayer();

                    if (_sceneListSelectIndex != (int)DragType)
                    {
                        _sceneListSelectIndex = (int)DragType;
                        Notify("SceneListSelectIndex");
                    }

                    PrepareDoAction();
                    UpdateXYZValue((TitleAttributeType)SceneListSelectIndex, _xValue, _yValue, _zValue);
                }
            }
        }

        public ICommand AddNew3DTitleCommand
        {
            get { return _addNew3DTitleCommand; }
        }

        public ICommand DragTypeCommand
        {
            get { return _dragTypeCommand; }
        }

        public ICommand TurnOnOffKeyframesCommand
        {
            get { return _turnOnOffKeyframesCommand; }
        }

        public ICommand JumpToPreviousKeyframesCommand
        {
            get { return _jumpToPreviousKeyframesCommand; }
        }

        public ICommand AddDeleteKeyframesCommand
        {
            get { return _addDeleteKeyframesCommand; }
        }

        public ICommand JumpToNextKeyframesCommand
        {
            get { return _jumpToNextKeyframesCommand; }
        }

        /// <summary>
        /// Mirrors title-level changes into the parallel lists and the selection, then re-raises or
        /// reports them. Open and Add keep the incoming sender when forwarding, while Remove
        /// reports a new event with this as the sender.
        /// </summary>
        public void Title3DTitleChanged(object sender, Title3DTitleChangedEventArgs e)
        {
            if (sender == this)
                return;

            switch (e.Action)
            {
                case Title3DTitleChangedAction.Open:
                    //set title list and textes
                    var document = (Document.Document)e.ChangedItem;
                    if (document != null)
                    {
                        var count = document.WorkSpace.GetTitleCount();
                        for (uint i = 0; i < count; i++)
                        {
                            var title = document.WorkSpace.GetTitle(i);
                            // Titles already in TitleList are skipped, so repeated Open or
                            // ApplyPack calls do not duplicate rows.
                            if (title != null && !TitleList.Contains(title))
                            {
                                TitleList.Add(title);
                                InitTitleAttributeProperties(title);
                            }

                        }

                        // If the workspace has titles but no selection, the first title is
                        // selected in the workspace before the local index is derived from it.
                        if (document.WorkSpace.GetSelectIndex() < 0 && document.WorkSpace.GetTitleCount() != 0)
                        {
                            document.WorkSpace.SetSelectIndex(0);
                        }
                        // Same clamp as the document rebuild: the workspace selection is forced
                        // into 0 to Count - 1, which is -1 only when TitleList is empty.
                        _titleSelectedIndex = Math.Max(0, document.WorkSpace.GetSelectIndex());
                        _titleSelectedIndex = Math.Min(TitleList.Count() - 1, _titleSelectedIndex);

                        Notify("TitleSelectedIndex");
                        Notify("IsEmptyTitle");
                        Notify("KeyFrameAttributes");
                        Notify("CurrentTitle3DTitleAttribute");
                        IsEnableAllAttributesFrames = true;
                        CheckPositionOnKeyframe();
                        LoadXYZValue();

                        Title3DTitleChangedEvent?.Invoke(sender, e);
                    }
                    break;
                case Title3DTitleChangedAction.Add:
                    //add title
                    var title3DTitle = (Title3DTitle)e.ChangedItem;
                    if (title3DTitle != null && !TitleList.Contains(title3DTitle))
                    {
                        TitleList.Add(title3DTitle);
                        InitTitleAttributeProperties(title3DTitle);
                    }

                    _titleSelectedIndex = TitleList.Count - 1;
                    Document.WorkSpace.SetSelectIndex(_titleSelectedIndex);
                    Notify("TitleSelectedIndex");
                    Notify("IsEmptyTitle");
                    Notify("KeyFrameAttributes");
                    Notify("CurrentTitle3DTitleAttribute");
                    IsEnableAllAttributesFrames = true;
                    CheckPositionOnKeyframe();
                    LoadXYZValue();

                    Title3DTitleChangedEvent?.Invoke(sender, e);
                    break;
                case Title3DTitleChangedAction.Remove:
                    // The removed index is kept so it can go into the Remove event after the
                    // selection has been reset.
                    var titleId = TitleSelectedIndex;
                    // The title at the selected index is removed from the workspace first, and
                    // then the same index is removed from all three lists to keep them aligned.
                    Document.WorkSpace.RemoveTitle(Document.WorkSpace.GetTitle((uint)TitleSelectedIndex));
                    TitleList.RemoveAt(TitleSelectedIndex);
                    Title3DTitleTextes.RemoveAt(TitleSelectedIndex);
                    Title3DTitleAttributes.RemoveAt(TitleSelectedIndex);
                    // After a removal the first remaining title is selected, whatever was selected
                    // before.
                    _titleSelectedIndex = 0;
                    Notify("TitleSelectedIndex");
                    if (Document.WorkSpace.GetTitleCount() != 0)
                    {
                        Document.WorkSpace.SetSelectIndex(_titleSelectedIndex);
                    }
                    else
                    {
                        Document.WorkSpace.SetSelectIndex(-1);
                    }
                    Notify("IsEmptyTitle");
                    Notify("KeyFrameAttributes");
                    Notify("CurrentTitle3DTitleAttribute");
                    IsEnableAllAttributesFrames = true;
                    CheckPositionOnKeyframe();
                    LoadXYZValue();

                    // For Remove the changed item is an object[] of { removed index, newly
                    // selected title or null when none remain }.
                    Title3DTitleChangedEvent?.Invoke(this, new Title3DTitleChangedEventArgs(Title3DTitleChangedAction.Remove, new object[] { titleId, Document.WorkSpace.GetTitleCount() > 0 ? TitleList[_titleSelectedIndex] : null }));
                    break;
                case Title3DTitleChangedAction.Select:
                    // Select takes the index straight from the workspace, with no clamping.
                    _titleSelectedIndex = Document.WorkSpace.GetSelectIndex();
                    Notify("TitleSelectedIndex");
                    Notify("KeyFrameAttributes");
                    Notify("CurrentTitle3DTitleAttribute");
                    IsEnableAllAttributesFrames = true;
                    CheckPositionOnKeyframe();
                    LoadXYZValue();

                    Title3DTitleChangedEvent?.Invoke(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Routes attribute edits to the matching row of the selected title. Position, Orientation,
        /// Scale and TextSetting are ignored here, because transform edits arrive through
        /// XValue/YValue/ZValue or drags.
        /// </summary>
        public void TitleAttributeChanged(object sender, TitleAttributeChangedEventArgs e)
        {
            if (sender == this)
                return;

            switch (e.TitleAttribute)
            {
                case TitleAttributeType.Position:
                    break;
                case TitleAttributeType.Orientation:
                    break;
                case TitleAttributeType.Scale:
                    break;
                case TitleAttributeType.Color:
                    // The row is selected before the helper runs. For Color the DragType cast is
                    // rejected, so the transform mode stays as it was.
                    SceneListSelectIndex = (int)e.TitleAttribute;
                    TitleColorAttributeChanged(sender, e);
                    break;
                case TitleAttributeType.Texture:
                    SceneListSelectIndex = (int)e.TitleAttribute;
                    TitleTextureAttributeChanged(sender, e);
                    break;
                case TitleAttributeType.Bevel:
                    SceneListSelectIndex = (int)e.TitleAttribute;
                    // Bevel uses its TitleAttributeType value as the index into the title's
                    // attribute list, which relies on the add order in
                    // InitTitleAttributeProperties.
                    var keyframeAttribute = CurrentTitle3DTitleAttribute.KeyFrameAttributes[SceneListSelectIndex];
                    // The keyframe is written at the playhead, and listeners get the row type
                    // together with Position.
                    AddKeyframe(Position, keyframeAttribute, e.TitleAttribute, e.ChangedValue);
                    TitleAttributeChangedEvent?.Invoke(sender, new TitleAttributeChangedEventArgs((TitleAttributeType)SceneListSelectIndex, Position));
                    break;
                case TitleAttributeType.Transparency:
                    SceneListSelectIndex = (int)e.TitleAttribute;
                    TitleTransparencyAttributeChanged(sender, e);
                    break;
                case TitleAttributeType.TextSetting:
                    break;
                case TitleAttributeType.ShowHide:
                case TitleAttributeType.Camera:
                    // The exact string "DontChangeSelectIndex" keeps the current row. That string
                    // is then passed to AddKeyframe as the keyframe value, and the keyframe lands
                    // in whichever row is selected.
                    if (!(e.ChangedValue is string) ||
                        (e.ChangedValue as string) != "DontChangeSelectIndex")
                        SceneListSelectIndex = (int)e.TitleAttribute;

                    // The row comes from SceneListSelectIndex, not from e.TitleAttribute. These
                    // are the same unless the DontChangeSelectIndex string was sent.
                    var attribute = CurrentTitle3DTitleAttribute.KeyFrameAttributes[SceneListSelectIndex];
                    AddKeyframe(Position, attribute, e.TitleAttribute, e.ChangedValue);
                    TitleAttributeChangedEvent?.Invoke(sender, new TitleAttributeChangedEventArgs((TitleAttributeType)SceneListSelectIndex, Position));
                    break;
                case TitleAttributeType.TextObjects:
                    SceneListSelectIndex = (int)e.TitleAttribute;
                    var text = (string)e.ChangedValue;
                    // TextObjects only updates the text model of the selected title. No keyframe is
                    // written.
                    Title3DTitleTextes[TitleSelectedIndex].Text = text;
                    break;
                case TitleAttributeType.ApplyPack:
                    // ApplyPack takes a file path and acts only when the file exists. It stops
                    // playback, loads the file into the workspace, and then follows the same
                    // Open-or-Add choice as ExecuteAddNew3DTitleCommand. If the workspace now
                    // holds one title, Open adds every title; otherwise the last title is
                    // announced as added.
                    if (e.ChangedValue != null && e.ChangedValue is string &&
                        File.Exists(e.ChangedValue as string))
                    {
                        PausePlayer();
                        Document.WorkSpace.LoadFromMemoryFile(e.ChangedValue as string, true);
                        Title3DTitleChangedEventArgs changedArgs = null;
                        if (Document.WorkSpace.GetTitleCount() == 1)
                        {
                            changedArgs = new Title3DTitleChangedEventArgs(Title3DTitleChangedAction.Open,
                                Document);
                        }
                        else
                        {
                            changedArgs =
                                new Title3DTitleChangedEventArgs(Title3DTitleChangedAction.Add,
                                Document.WorkSpace.GetTitle(Document.WorkSpace.GetTitleCount() - 1));
                        }

                        // A null sender gets past the sender == this check in Title3DTitleChanged,
                        // and forwarded events carry null as their sender.
                        Title3DTitleChanged(null, changedArgs);
                    }
                    break;
                case TitleAttributeType.MaterialGallery:
                    // Applies the three parts of a gallery material as separate colour, texture
                    // and transparency keyframes at Position, in that order. Each raises its own
                    // TitleAttributeChangedEvent. The selected row is not changed.
                    if (e.ChangedValue != null && e.ChangedValue is MaterialGalleryAttributeData)
                    {
                        MaterialGalleryAttributeData materialGalleryAttributeData = e.ChangedValue as MaterialGalleryAttributeData;
                        TitleColorAttributeChanged(sender, new TitleAttributeChangedEventArgs(TitleAttributeType.Color,
                            materialGalleryAttributeData.ColorAttributeData));
                        TitleTextureAttributeChanged(sender, new TitleAttributeChangedEventArgs(TitleAttributeType.Texture,
                            materialGalleryAttributeData.TextureAttributeData));
                        TitleTransparencyAttributeChanged(sender, new TitleAttributeChangedEventArgs(TitleAttributeType.Transparency,
                            materialGalleryAttributeData.TransparencyAttributeData));
                    }
                    break;
            }
        }

        /// <summary>
        /// Playback is stopped before any plugin change. Add and Changed both write a keyframe,
        /// creating the plugin row if needed, and Remove deletes the row.
        /// </summary>
        public void TitlePluginChanged(object sender, TitlePluginChangedEventArgs e)
        {
            if (sender == this)
            {
                return;
            }

            PausePlayer();
            switch (e.Action)
            {
                case TitlePluginTypeChangedAction.Add:
                case TitlePluginTypeChangedAction.Changed:
                    AddPluginKeyframe(sender, e);
                    break;
                case TitlePluginTypeChangedAction.Remove:
                    RemovePluginKeyframe(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Each plugin type uses find-or-append. The first row of that plugin class is looked up.
        /// If there is none, a new row is appended after the built-in rows, for example at index 10
        /// when only the ten built-ins exist. The row is selected, a keyframe is added at Position,
        /// and the event is forwarded.
        /// </summary>
        private void AddPluginKeyframe(object sender, TitlePluginChangedEventArgs e)
        {
            switch (e.PluginType)
            {
                case TitlePluginType.Distort:
                    var distortIndex = CurrentTitle3DTitleAttribute.KeyFrameAttributes.OfType<ITitle3DTitleKeyFrameAttribute>().ToList().FindIndex(plugin => plugin is DistortPluginAttributeData);
                    DistortPluginAttributeData distortPlugin = null;
                    if (distortIndex == -1)
                    {
                        distortPlugin = new DistortPluginAttributeData(CurrentTitle3DTitleAttribute.Title3DTitle, DocumentLength);
                        CurrentTitle3DTitleAttribute.KeyFrameAttributes.Add(distortPlugin);
                        // Selecting a plugin row such as 10 changes no drag mode, because the
                        // DragType setter ignores values outside Move..Resize, and LoadXYZValue
                        // skips it.
                        SceneListSelectIndex = CurrentTitle3DTitleAttribute.KeyFrameAttributes.Count - 1;
                    }
                    else
                    {
                        distortPlugin = CurrentTitle3DTitleAttribute.KeyFrameAttributes[distortIndex] as
                            DistortPluginAttributeData;
                        SceneListSelectIndex = distortIndex;
                    }

                    distortPlugin.AddKeyframe(Position, e.ChangedValue, DocumentLength);
                    TitlePluginChangedEvent?.Invoke(sender, e);
                    break;
                // Frame follows the same find-or-append steps as Distort.
                case TitlePluginType.Frame:
                    var frameIndex = CurrentTitle3DTitleAttribute.KeyFrameAttributes.OfType<ITitle3DTitleKeyFrameAttribute>().ToList().FindIndex(plugin => plugin is FramePluginAttributeData);
                    FramePluginAttributeData framePlugin = null;
                    if (frameIndex == -1)
                    {
                        framePlugin = new FramePluginAttributeData(CurrentTitle3DTitleAttribute.Title3DTitle, DocumentLength);
                        CurrentTitle3DTitleAttribute.KeyFrameAttributes.Add(framePlugin);
                        SceneListSelectIndex = CurrentTitle3DTitleAttribute.KeyFrameAttributes.Count - 1;
                    }
                    else
                    {
                        framePlugin = CurrentTitle3DTitleAttribute.KeyFrameAttributes[frameIndex] as
                            FramePluginAttributeData;
                        SceneListSelectIndex = frameIndex;
                    }

                    framePlugin.AddKeyframe(Position, e.ChangedValue, DocumentLength);
                    TitlePluginChangedEvent?.Invoke(sender, e);
                    break;
                // Explosion follows the same find-or-append steps as Distort.
                case TitlePluginType.Explosion:
                    var explosionIndex =
                        CurrentTitle3DTitleAttribute.KeyFrameAttributes.OfType<ITitle3DTitleKeyFrameAttribute>().ToList().
                            FindIndex(plugin => plugin is ExplosionPluginAttributeData);
                    ExplosionPluginAttributeData explosionPlugin = null;
                    if (explosionIndex == -1)
                    {
                        explosionPlugin = new ExplosionPluginAttributeData(
                            CurrentTitle3DTitleAttribute.Title3DTitle, DocumentLength);
                        CurrentTitle3DTitleAttribute.KeyFrameAttributes.Add(explosionPlugin);
                        SceneListSelectIndex = CurrentTitle3DTitleAttribute.KeyFrameAttributes.Count - 1;
                    }
                    else
                    {
                        explosionPlugin = CurrentTitle3DTitleAttribute.KeyFrameAttributes[explosionIndex] as
                            ExplosionPluginAttributeData;
                        SceneListSelectIndex = explosionIndex;
                    }

                    explosionPlugin.AddKeyframe(Position, e.ChangedValue, DocumentLength);
                    TitlePluginChangedEvent?.Invoke(sender, e);
                    break;
                // MotionPath follows the same find-or-append steps as Distort.
                case TitlePluginType.MotionPath:
                    var motionIndex = CurrentTitle3DTitleAttribute.KeyFrameAttributes.OfType<ITitle3DTitleKeyFrameAttribute>().ToList().FindIndex(plugin => plugin is MotionPathPluginAttributeData);
                    MotionPathPluginAttributeData motionPlugin = null;
                    if (motionIndex == -1)
                    {
                        motionPlugin = new MotionPathPluginAttributeData(CurrentTitle3DTitleAttribute.Title3DTitle, DocumentLength);
                        CurrentTitle3DTitleAttribute.KeyFrameAttributes.Add(motionPlugin);
                        SceneListSelectIndex = CurrentTitle3DTitleAttribute.KeyFrameAttributes.Count - 1;
                    }
                    else
                    {
                        motionPlugin = CurrentTitle3DTitleAttribute.KeyFrameAttributes[motionIndex] as
                            MotionPathPluginAttributeData;
                        SceneListSelectIndex = motionIndex;
                    }

                    motionPlugin.AddKeyframe(Position, e.ChangedValue, DocumentLength);
                    TitlePluginChangedEvent?.Invoke(sender, e);
                    break;
                // Twist follows the same find-or-append steps as Distort.
                case TitlePluginType.Twist:
                    var twistIndex = CurrentTitle3DTitleAttribute.KeyFrameAttributes.OfType<ITitle3DTitleKeyFrameAttribute>().ToList().FindIndex(plugin => plugin is TwistPluginAttributeData);
                    TwistPluginAttributeData twistPlugin = null;
                    if (twistIndex == -1)
                    {
                        twistPlugin = new TwistPluginAttributeData(CurrentTitle3DTitleAttribute.Title3DTitle, DocumentLength);
                        CurrentTitle3DTitleAttribute.KeyFrameAttributes.Add(twistPlugin);
                        SceneListSelectIndex = CurrentTitle3DTitleAttribute.KeyFrameAttributes.Count - 1;
                    }
                    else
                    {
                        twistPlugin = CurrentTitle3DTitleAttribute.KeyFrameAttributes[twistIndex] as
                            TwistPluginAttributeData;
                        SceneListSelectIndex = twistIndex;
                    }

                    twistPlugin.AddKeyframe(Position, e.ChangedValue, DocumentLength);
                    TitlePluginChangedEvent?.Invoke(sender, e);
                    break;
                case TitlePluginType.CustomBevel:
                    // The CustomBevel plugin writes into the built-in bevel attribute at its fixed
                    // index, not into an appended plugin attribute.
                    SceneListSelectIndex = (int)TitleAttributeType.Bevel;
                    var bevelAttribute = CurrentTitle3DTitleAttribute.KeyFrameAttributes[SceneListSelectIndex];
                    AddKeyframe(Position, bevelAttribute, TitleAttributeType.Bevel, e.ChangedValue);
                    // Listeners get the bevel row type and Position, plus the original plugin
                    // arguments wrapped in TitleBevelPluginChangedEventArgs.
                    TitleAttributeChangedEvent?.Invoke(sender, new TitleBevelPluginChangedEventArgs((TitleAttributeType)SceneListSelectIndex, Position, e));
                    break;
            }
        }

        /// <summary>
        /// Finds the first row of the plugin's class and removes it from the selected title.
        /// CustomBevel and any unlisted type leave the index at -1, so nothing is removed. Rows
        /// after the removed one shift down by one index.
        /// </summary>
        private void RemovePluginKeyframe(object sender, TitlePluginChangedEventArgs e)
        {
            var index = -1;
            switch (e.PluginType)
            {
                case TitlePluginType.Distort:
                    index = CurrentTitle3DTitleAttribute.KeyFrameAttributes.OfType<ITitle3DTitleKeyFrameAttribute>().ToList().FindIndex(plugin => plugin is DistortPluginAttributeData);
                    break;
                case TitlePluginType.Frame:
                    index = CurrentTitle3DTitleAttribute.KeyFrameAttributes.OfType<ITitle3DTitleKeyFrameAttribute>().ToList().FindIndex(plugin => plugin is FramePluginAttributeData);
                    break;
                case TitlePluginType.Explosion:
                    index =
                        CurrentTitle3DTitleAttribute.KeyFrameAttributes.OfType<ITitle3DTitleKeyFrameAttribute>().ToList().
                            FindIndex(plugin => plugin is ExplosionPluginAttributeData);
                    break;
                case TitlePluginType.MotionPath:
                    index = CurrentTitle3DTitleAttribute.KeyFrameAttributes.OfType<ITitle3DTitleKeyFrameAttribute>().ToList().FindIndex(plugin => plugin is MotionPathPluginAttributeData);
                    break;
                case TitlePluginType.Twist:
                    index = CurrentTitle3DTitleAttribute.KeyFrameAttributes.OfType<ITitle3DTitleKeyFrameAttribute>().ToList().FindIndex(plugin => plugin is TwistPluginAttributeData);
                    break;
            }

            if (index != -1)
            {
                CurrentTitle3DTitleAttribute.KeyFrameAttributes.RemoveAt(index);
                // After a removal the row matching the current drag mode is selected again, which
                // reloads X/Y/Z if the row changed.
                SceneListSelectIndex = (int)DragType;
            }
        }

        /// <summary>
        /// Created on first use. It is private because the timeline binds to the per-title text and
        /// attribute lists rather than to the titles themselves.
        /// </summary>
        private ObservableCollection<Title3DTitle> TitleList
        {
            get { return _titleList ?? (_titleList = new ObservableCollection<Title3DTitle>()); }
        }

        private ObservableCollection<ITitle3DTitleAttribute> Title3DTitleAttributes
        {
            get { return _title3DTitleAttributes ?? (_title3DTitleAttributes = new ObservableCollection<ITitle3DTitleAttribute>()); }
        }

        public ICommand SelectColorFaceTypeCommand
        {
            get { return _selectColorFaceTypeCommand; }
        }

        /// <summary>
        /// ExecuteSelectColorFaceTypeCommand sets this to false when the last selected face cannot
        /// be removed, and to true after every other outcome.
        /// </summary>
        public bool IsAutoState
        {
            get { return _isAutoState; }
            set
            {
                if (_isAutoState != value)
                {
                    _isAutoState = value;
                    Notify("IsAutoState");
                }
            }
        }

        public ICommand DeleteKeyframeCommand
        {
            get { return _deleteKeyframeCommand; }
        }

        public ICommand ResetTransformCommand
        {
            get { return _resetTransformCommand; }
        }

        public ICommand Delete3DTitleCommand
        {
            get { return _delete3DTitleCommand; }
        }

        public ICommand TimelineRangeClickCommand
        {
            get { return _timelineRangeClickCommand; }
        }

        /// <summary>
        /// Set to true by ExecuteTimelineRangeClickCommand just before it moves Position.
        /// </summary>
        public bool IsRangeBorderClick { get; set; }

        /// <summary>
        /// Builds the text model and the ten-row attribute group for one title and appends them to
        /// the parallel lists. The order of the Add calls fixes the row indices that other code
        /// reads by casting TitleAttributeType or DragType values, so reordering them changes which
        /// row each edit reaches.
        /// </summary>
        private void InitTitleAttributeProperties(Title3DTitle title3DTitle)
        {
            var title3DTitleText = new Title3DTitleTextModel(title3DTitle);
            Title3DTitleTextes.Add(title3DTitleText);
            var title3DTitleAttribute = new Title3DTitleAttribute(title3DTitle);
            var title3DTitlePositionKeyFrameAttribute = new Title3DTitlePositionKeyFrameAttribute(title3DTitle, DocumentLength);
            title3DTitleAttribute.KeyFrameAttributes.Add(title3DTitlePositionKeyFrameAttribute);
            var title3DTitleOrientationKeyFrameAttribute = new Title3DTitleOrientationKeyFrameAttribute(title3DTitle, DocumentLength);
            title3DTitleAttribute.KeyFrameAttributes.Add(title3DTitleOrientationKeyFrameAttribute);
            var title3DTitleScaleKeyFrameAttribute = new Title3DTitleScaleKeyFrameAttribute(title3DTitle, DocumentLength);
            title3DTitleAttribute.KeyFrameAttributes.Add(title3DTitleScaleKeyFrameAttribute);
            var title3DTitleColorKeyFrameAttribute = new Title3DTitleColorKeyFrameAttribute(title3DTitle, DocumentLength);
            title3DTitleAttribute.KeyFrameAttributes.Add(title3DTitleColorKeyFrameAttribute);
            var title3DTitleTextureKeyFrameAttribute = new Title3DTitleTextureKeyFrameAttribute(title3DTitle, DocumentLength);
            title3DTitleAttribute.KeyFrameAttributes.Add(title3DTitleTextureKeyFrameAttribute);
            var title3DTitleBevelKeyFrameAttribute = new Title3DTitleBevelKeyFrameAttribute(title3DTitle, DocumentLength);
            title3DTitleAttribute.KeyFrameAttributes.Add(title3DTitleBevelKeyFrameAttribute);
            var title3DTitleTransparencyKeyFrameAttribute = new Title3DTitleTransparencyKeyFrameAttribute(title3DTitle, DocumentLength);
            title3DTitleAttribute.KeyFrameAttributes.Add(title3DTitleTransparencyKeyFrameAttribute);
            var showHideAttributeData = new ShowHideAttributeData(title3DTitle, DocumentLength);
            title3DTitleAttribute.KeyFrameAttributes.Add(showHideAttributeData);
            // The lights row receives the whole workspace and the camera row receives the
            // workspace camera, while every other row is built from the title and the document
            // length alone.
            var lightsKeyFrameAttribute = new LightsKeyFrameAttribute(Document.WorkSpace, title3DTitle, DocumentLength);
            title3DTitleAttribute.KeyFrameAttributes.Add(lightsKeyFrameAttribute);
            var cameraAttributeKeyFrameAttribute = new CameraAttributeKeyFrameAttribute(Document.WorkSpace.GetCamera(), title3DTitle, DocumentLength);
            title3DTitleAttribute.KeyFrameAttributes.Add(cameraAttributeKeyFrameAttribute);
            Title3DTitleAttributes.Add(title3DTitleAttribute);
        }

        /// <summary>
        /// Refreshes the cached X/Y/Z only when a transform row is selected. The value is
        /// interpolated at Position / DocumentLength; Position 5 with length 20 samples at 0.25.
        /// The fields are assigned directly, so no keyframe or undo point is written. A null
        /// interpolation or an empty workspace leaves the defaults: 1 for Scale, 0 otherwise.
        /// </summary>
        private void LoadXYZValue()
        {
            if (SceneListSelectIndex == (int)TitleAttributeType.Position ||
                SceneListSelectIndex == (int)TitleAttributeType.Orientation ||
                SceneListSelectIndex == (int)TitleAttributeType.Scale)
            {
                var defaultValue = SceneListSelectIndex == (int)TitleAttributeType.Scale ? 1.0 : 0;
                var value = new DoubleThreeValue { value1 = defaultValue, value2 = defaultValue, value3 = defaultValue };
                if (Document.WorkSpace.GetTitleCount() != 0)
                {
                    var item = CurrentTitle3DTitleAttribute.KeyFrameAttributes[SceneListSelectIndex];
                    var autoValue = item.Interpolate(Position / DocumentLength);
                    if (autoValue != null)
                    {
                        value = (DoubleThreeValue)autoValue;
                    }
                }

                // The values are stored raw. In Rotate mode the bound getters then show them
                // divided by CIRCLE_TO_LINE_RATE.
                _xValue = value.value1;
                Notify("XValue");
                _yValue = value.value2;
                Notify("YValue");
                _zValue = value.value3;
                Notify("ZValue");

            }

        }

        /// <summary>
        /// Asks the player to stop at the current Position only when playback is believed to be
        /// running. _isPlay itself changes only when PreviewPlayerStatusChanged arrives.
        /// </summary>
        private void PausePlayer()
        {
            if (_isPlay)
            {
                PreviewPlayerStatusChangedEvent?.Invoke(this, new PreviewPlayerStatusChangedEventArgs(false, Position));
            }
        }

        /// <summary>
        /// Replaces the keyframe that sits exactly at Position in the given row with one holding
        /// the passed values, then marks the row as on a keyframe. Times are compared with exact
        /// double equality, so a keyframe at 1.0000001 does not match Position 1.0 and both
        /// keyframes stay.
        /// </summary>
        private void UpdateXYZValue(TitleAttributeType titleAttributeType, double xValue, double yValue, double zValue)
        {
            var attribute = CurrentTitle3DTitleAttribute.KeyFrameAttributes[(int)titleAttributeType];
            var isExists = attribute.KeyframeList.Any(keyframe => keyframe.Time.Equals(Position));
            if (isExists)
            {
                var keyframe = attribute.KeyframeList.First(keyframe1 => keyframe1.Time.Equals(Position));
                attribute.KeyframeList.Remove(keyframe);
            }
            switch (titleAttributeType)
            {
                case TitleAttributeType.Position:
                case TitleAttributeType.Orientation:
                case TitleAttributeType.Scale:
                    attribute.AddKeyframe(Position, new DoubleThreeValue
                    {
                        value1 = xValue,
                        value2 = yValue,
                        value3 = zValue
                    }, DocumentLength);
                    // A value of 0 means on a keyframe and 1 means not, the same encoding
                    // CheckPositionOnKeyframe uses.
                    attribute.IsOnKeyframe = 0;
                    break;
                case TitleAttributeType.Color:

                    break;
                case TitleAttributeType.Texture:

                    break;
                case TitleAttributeType.Bevel:

                    break;
                case TitleAttributeType.Transparency:

                    break;
                case TitleAttributeType.TextSetting:

                    break;
                case TitleAttributeType.ShowHide:

                    break;
                case TitleAttributeType.Camera:

                    break;
            }
        }

        /// <summary>
        /// The play state is recorded before the sender check, so even events raised by this
        /// instance update _isPlay. A NaN position means no seek.
        /// </summary>
        public void PreviewPlayerStatusChanged(object sender, PreviewPlayerStatusChangedEventArgs e)
        {
            _isPlay = e.IsPlay;

            if (sender == this)
                return;

            if (!Double.IsNaN(e.Position))
            {
                Position = e.Position < 0 ? 0 : e.Position;
            }

            // When the player is stopped, the state is refreshed even if the position did not
            // change, because the Position setter refreshes only on a change.
            if (!_isPlay)
            {
                CheckPositionOnKeyframe();
                LoadXYZValue();
            }
        }

        public void PreviewPlayerDrag(object sender, PreviewPlayerDragEventArgs e)
        {
            if (sender == this)
                return;

            // In camera mode the drag is forwarded with Camera as its type, and no XYZ value
            // changes here.
            if (SceneListSelectIndex == (int)TitleAttributeType.Camera)
            {
                e.DragAttributeType = TitleAttributeType.Camera;
                PreviewPlayerDragEvent?.Invoke(sender, e);
                return;
            }

            // The row is aligned with the drag mode first. Its setter reloads X/Y/Z, so the deltas
            // below are applied to the current transform values.
            if (SceneListSelectIndex != (int)DragType)
            {
                SceneListSelectIndex = (int)DragType;
            }

            // While the flag is set, the X/Y/Z setters skip Document.PrepareDoAction, so handling
            // a drag event records no undo point from here.
            _pausePrepare = true;
            // A middle-button drag changes only Z. Any other button changes X and Y.
            if (e.DragMouseType == DragMouseType.MiddleButton)
            {
                AdjustZValue(e);
            }
            else
            {
                AdjustXYValues(e);
            }
            _pausePrepare = false;
        }

        /// <summary>
        /// Drag deltas are divided by 100. In Move, Z 1.0 with a delta of 50 becomes 1.5. Rotate
        /// subtracts the delta. Resize clamps at 0: Z 0.2 with a delta of -50 becomes -0.3 and then
        /// 0.
        /// </summary>
        private void AdjustZValue(PreviewPlayerDragEventArgs previewPlayerDragEventArgs)
        {
            switch (DragType)
            {
                case DragType.Move:
                    ZValue = ZValue + previewPlayerDragEventArgs.ZValue / 100;
                    break;
                case DragType.Rotate:
                    ZValue = ZValue - previewPlayerDragEventArgs.ZValue / 100;
                    break;
                case DragType.Resize:
                    double scaleZValue = ZValue;
                    scaleZValue = scaleZValue + previewPlayerDragEventArgs.ZValue / 100;
                    scaleZValue = Math.Max(0, scaleZValue);
                    ZValue = scaleZValue;
                    break;
            }
        }

        /// <summary>
        /// X and Y are set one after the other, and each set writes a keyframe at Position. The
        /// second write replaces the first, so the surviving keyframe holds both new values. In
        /// Rotate, the drag's Y delta changes XValue and its X delta changes YValue.
        /// </summary>
        private void AdjustXYValues(PreviewPlayerDragEventArgs previewPlayerDragEventArgs)
        {
            switch (DragType)
            {
                case DragType.Move:
                    XValue = XValue + previewPlayerDragEventArgs.XValue / 100;
                    YValue = YValue - previewPlayerDragEventArgs.YValue / 100;
                    break;
                case DragType.Rotate:
                    XValue = XValue - previewPlayerDragEventArgs.YValue / 100;
                    YValue = YValue - previewPlayerDragEventArgs.XValue / 100;
                    break;
                case DragType.Resize:
                    //correct for 0 and negative scale values - scale value should only be positive
                    double scaleXValue = XValue;
                    double scaleYValue = YValue;
                    // Example for Resize: X 0.3 with a delta of -40 gives 0.3 - 0.4 = -0.1, which
                    // the clamp raises to 0.
                    scaleXValue = scaleXValue + previewPlayerDragEventArgs.XValue / 100;
                    scaleXValue = Math.Max(0, scaleXValue);
                    scaleYValue = scaleYValue + previewPlayerDragEventArgs.YValue / 100;
                    scaleYValue = Math.Max(0, scaleYValue);
                    XValue = scaleXValue;
                    YValue = scaleYValue;
                    break;
            }
        }

        /// <summary>
        /// Works only when the row's keyframes are enabled. It stops playback and moves Position to
        /// the first keyframe, in the default view's order, whose time is greater than Position.
        /// With times 0, 5, 10 and Position 5 it jumps to 10. Nothing moves when no later keyframe
        /// exists.
        /// </summary>
        private void ExecuteJumpToNextKeyframesCommand(object obj)
        {
            var keyframeAttribute = obj as ITitle3DTitleKeyFrameAttribute;
            if (keyframeAttribute != null && keyframeAttribute.IsEnableAllFrames)
            {
                ICollectionView view = CollectionViewSource.GetDefaultView(keyframeAttribute.KeyframeList);
                List<KeyFrameValue> keyFrameList = view.OfType<KeyFrameValue>().ToList();
                PausePlayer();
                if (keyFrameList.Any(keyframe => keyframe.Time.CompareTo(Position) > 0))
                {
                    KeyFrameValue targetFrame = keyFrameList.First(keyframe => keyframe.Time.CompareTo(Position) > 0);
                    int index = keyFrameList.IndexOf(targetFrame);
                    if (index < keyFrameList.Count)
                    {
                        Position = keyFrameList[index].Time;
                    }
                }
            }
        }

        private bool CanExecuteJumpToNextKeyframesCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Toggles a keyframe at the playhead for the passed row. The row is first selected by its
        /// name, falling back to row 0. An existing keyframe at exactly Position is hidden and
        /// removed; otherwise a new one is added and the row is enabled.
        /// </summary>
        private void ExecuteAddDeleteKeyframesCommand(object obj)
        {
            var keyframeAttribute = obj as ITitle3DTitleKeyFrameAttribute;
            if (keyframeAttribute != null)
            {
                SceneListSelectIndex = GetSceneListSelectIndexByName(keyframeAttribute.AttributeName);
                ICollectionView view = CollectionViewSource.GetDefaultView(keyframeAttribute.KeyframeList);
                List<KeyFrameValue> keyFrameList = view.OfType<KeyFrameValue>().ToList();
                var isExists = keyFrameList.Any(keyframe => keyframe.Time.Equals(Position));
                PausePlayer();
                if (isExists)
                {
                    var keyframe = keyFrameList.First(keyframe1 => keyframe1.Time.Equals(Position));
                    keyframe.IsVisible = false;
                    keyframeAttribute.KeyframeList.Remove(keyframe);
                    keyframeAttribute.IsOnKeyframe = 1;
                    // Removing the last keyframe switches the row off, so its jump commands stop
                    // working until a keyframe is added again.
                    if (keyframeAttribute.KeyframeList.Count == 0)
                    {
                        keyframeAttribute.IsEnableAllFrames = false;
                    }

                    // The event is typed by the row's index in the selected title. A row from
                    // another title gives -1, and no event is raised.
                    int index = KeyFrameAttributes.IndexOf(keyframeAttribute);

                    if (index != -1)
                    {
                        PrepareDoAction();
                        TitleAttributeChangedEvent?.Invoke(this, new TitleAttributeChangedEventArgs((TitleAttributeType)index, Position));
                    }
                }
                else
                {

                    object autoValue = null;
                    // Colour and transparency rows take their current interpolated value, so the
                    // new keyframe keeps the present look. Other rows pass null. Transform rows
                    // then use the cached X/Y/Z, and texture, bevel, show/hide and camera rows add
                    // nothing for null.
                    if (SceneListSelectIndex == (int)TitleAttributeType.Color || SceneListSelectIndex == (int)TitleAttributeType.Transparency)
                    {
                        autoValue = keyframeAttribute.Interpolate(Position / DocumentLength);
                    }

                    if (Position >= 0)
                    {
                        PrepareDoAction();
                        AddKeyframe(Position, keyframeAttribute, (TitleAttributeType)SceneListSelectIndex, autoValue);
                    }

                    keyframeAttribute.IsOnKeyframe = 0;
                    keyframeAttribute.IsEnableAllFrames = true;
                }
            }
        }

        private bool CanExecuteAddDeleteKeyframesCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// The mirror of the next-keyframe jump. It picks the last keyframe in view order whose
        /// time is below Position; with times 0, 5, 10 and Position 5 it jumps to 0.
        /// </summary>
        private void ExecuteJumpToPreviousKeyframesCommand(object obj)
        {
            var keyframeAttribute = obj as ITitle3DTitleKeyFrameAttribute;
            if (keyframeAttribute != null && keyframeAttribute.IsEnableAllFrames)
            {
                ICollectionView view = CollectionViewSource.GetDefaultView(keyframeAttribute.KeyframeList);
                List<KeyFrameValue> keyFrameList = view.OfType<KeyFrameValue>().ToList();
                PausePlayer();
                if (keyFrameList.Any(keyframe => keyframe.Time.CompareTo(Position) < 0))
                {
                    KeyFrameValue targetFrame = keyFrameList.Last(keyframe => keyframe.Time.CompareTo(Position) < 0);
                    int index = keyFrameList.IndexOf(targetFrame);
                    if (index >= 0)
                    {
                        Position = keyFrameList[index].Time;
                    }
                }
            }
        }

        private bool CanExecuteJumpToPreviousKeyframesCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// If the row has no keyframes, it seeds one at 0 and, when the playhead is elsewhere, one
        /// at Position, typed by the selected row. If keyframes exist, it reads the row's
        /// IsEnableAllFrames flag, which this method does not change, and makes every keyframe's
        /// visibility match it.
        /// </summary>
        private void ExecuteTurnOnOffKeyframesCommand(object obj)
        {
            var keyframeAttribute = obj as ITitle3DTitleKeyFrameAttribute;
            if (keyframeAttribute != null)
            {
                PausePlayer();
                if (keyframeAttribute.KeyframeList.Count == 0)
                {
                    AddKeyframe(0, keyframeAttribute, (TitleAttributeType)SceneListSelectIndex);
                    if (!Position.Equals(0))
                    {
                        AddKeyframe(Position, keyframeAttribute, (TitleAttributeType)SceneListSelectIndex);
                    }

                    keyframeAttribute.IsOnKeyframe = 0;
                }
                else
                {
                    if (keyframeAttribute.IsEnableAllFrames)
                    {
                        // With the row enabled, the on-keyframe flags of all rows in the current
                        // title are recomputed. A disabled row is simply marked as not on a
                        // keyframe.
                        CheckPositionOnKeyframe();
                    }
                    else
                    {
                        keyframeAttribute.IsOnKeyframe = 1;
                    }

                    keyframeAttribute.KeyframeList.OfType<KeyFrameValue>().ToList().ForEach(keyframe => keyframe.IsVisible = keyframeAttribute.IsEnableAllFrames);
                    TitleAttributeChangedEvent?.Invoke(this, new TitleAttributeChangedEventArgs((TitleAttributeType)SceneListSelectIndex, Position));
                }
            }
        }

        private bool CanExecuteTurnOnOffKeyframesCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Creates a title in the workspace with default text and seeds keyframes at time 0:
        /// position and rotation 0, scale 1, transparency 1, and colour, specular colour and luster
        /// for face slots 0 to 4. The new title is then announced as Open when it is the only
        /// title, otherwise as Add.
        /// </summary>
        private void ExecuteAddNew3DTitleCommand(object obj)
        {
            PausePlayer();
            PrepareDoAction();
            var newTitle = Document.WorkSpace.CreateTitle();
            newTitle.SetText("3D Text");

            AnimateDouble3Value position = newTitle.GetPosition();
            position.CreateKeyframe(0).SetDouble3(0, 0, 0);
            AnimateDouble3Value orientation = newTitle.GetRotate();
            orientation.CreateKeyframe(0).SetDouble3(0, 0, 0);
            AnimateDouble3Value scale = newTitle.GetScale();
            scale.CreateKeyframe(0).SetDouble3(1, 1, 1);
            AnimateDoubleValue transparency = newTitle.GetTransparency();
            transparency.CreateKeyframe(0).SetDouble(1);
            for (int index = 0; index < 5; index++)
            {
                AnimateDouble3Value color = newTitle.GetColor(index);
                color.CreateKeyframe(0).SetDouble3(1, 0.9137254901960784, 0.7647058823529411);
                AnimateDouble3Value specularColor = newTitle.GetSpecularColor(index);
                specularColor.CreateKeyframe(0).SetDouble3(1, 1, 1);
                AnimateDoubleValue bevelLuster = newTitle.GetLuster(index);
                bevelLuster.CreateKeyframe(0).SetDouble(30);
            }

            Title3DTitleChangedEventArgs changedArgs = null;
            if (Document.WorkSpace.GetTitleCount() == 1)
            {
                // Open adds every workspace title missing from TitleList. For a first title that
                // is just the new one, and it also sets up the workspace selection.
                changedArgs = new Title3DTitleChangedEventArgs(Title3DTitleChangedAction.Open, Document);
            }
            else
            {
                changedArgs = new Title3DTitleChangedEventArgs(Title3DTitleChangedAction.Add, newTitle);
            }
            Title3DTitleChanged(null, changedArgs);
        }

        private bool CanExecuteAddNew3DTitleCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Acts only when titles exist and the argument is a DragType. The mode is set first, then
        /// the matching row is selected, which reloads X/Y/Z for it.
        /// </summary>
        private void ExecuteDragTypeCommand(object obj)
        {
            if (IsEmptyTitle && obj is DragType)
            {
                DragType = (DragType)obj;
                SceneListSelectIndex = (int)DragType;
            }
        }

        private bool CanExecuteDragTypeCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Expects an object[] of { keyframe, row } and removes that specific keyframe, whatever
        /// its time. Unlike the removal branch of ExecuteAddDeleteKeyframesCommand, it makes no
        /// PrepareDoAction call and does not change the selected row.
        /// </summary>
        private void ExecuteDeleteKeyframeCommand(object obj)
        {
            if (obj is object[])
            {
                var parms = obj as object[];
                if (parms.Length == 2)
                {
                    if (parms[0] is KeyFrameValue && parms[1] is ITitle3DTitleKeyFrameAttribute)
                    {
                        var keyFrameValue = parms[0] as KeyFrameValue;
                        var keyframeAttribute = parms[1] as ITitle3DTitleKeyFrameAttribute;
                        PausePlayer();
                        keyFrameValue.IsVisible = false;
                        keyframeAttribute.KeyframeList.Remove(keyFrameValue);
                        keyframeAttribute.IsOnKeyframe = 1;
                        if (keyframeAttribute.KeyframeList.Count == 0)
                        {
                            keyframeAttribute.IsEnableAllFrames = false;
                        }

                        int index = KeyFrameAttributes.IndexOf(keyframeAttribute);

                        if (index != -1)
                        {
                            TitleAttributeChangedEvent?.Invoke(this, new TitleAttributeChangedEventArgs((TitleAttributeType)index, Position));
                        }
                    }
                }
            }
        }

        private bool CanExecuteDeleteKeyframeCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Expects an object[] of { int flag, ColorFaceType }. A flag of 1 removes the face and any
        /// other value adds it. Example: with faces { Front, Side }, removing Side leaves { Front }
        /// and reports Front as the active face; removing Front next is refused because it is the
        /// last face.
        /// </summary>
        private void ExecuteSelectColorFaceTypeCommand(object obj)
        {
            if (obj is object[])
            {
                var parms = obj as object[];
                if (parms.Length == 2)
                {
                    var isSelected = (int)parms[0];
                    var faceType = (ColorFaceType)parms[1];
                    if (isSelected == 1)
                    {
                        if (_selectedColorFaces.Count == 1)
                        {
                            IsAutoState = false;
                            // The early return skips the final IsAutoState = true, so the refused
                            // removal is the only outcome that leaves IsAutoState false.
                            return;
                        }
                        else
                        {
                            _selectedColorFaces.Remove(faceType);
                            TitleColorFaceTypeChangedEvent?.Invoke(this, new TitleColorFaceTypeChangedEventArgs(TitleAttributeType.Color, _selectedColorFaces, _selectedColorFaces[0]));
                        }
                    }
                    else
                    {
                        _selectedColorFaces.Add(faceType);
                        // Sorting keeps the faces in enum order, so _selectedColorFaces[0], which
                        // is used as the active face after a removal, is the lowest selected face.
                        _selectedColorFaces.Sort();
                        TitleColorFaceTypeChangedEvent?.Invoke(this, new TitleColorFaceTypeChangedEventArgs(TitleAttributeType.Color, _selectedColorFaces, faceType));
                    }
                }
            }

            IsAutoState = true;
        }

        private bool CanExecuteSelectColorFaceTypeCommand(object arg)
        {
            return true;
        }

        private void ExecuteDelete3DTitleCommand(object obj)
        {
            // A null sender lets the call get past the sender == this check in
            // Delete3DTitleChanged.
            Delete3DTitleChanged(null, new EventArgs());
        }

        private bool CanExecuteDelete3DTitleCommand(object arg)
        {
            return Document.WorkSpace.GetTitleCount() != 0;
        }

        /// <summary>
        /// Checks the three transform rows at the playhead against their defaults (0, 0, and 1 for
        /// the row whose index equals DragType.Resize) and writes a default keyframe only for rows
        /// that differ. Example: position (0,0,0), rotation (0,5,0), scale (1,1,1) resets only
        /// rotation.
        /// </summary>
        private void ExecuteResetTransformCommand(object obj)
        {
            for (int index = 0; index < 3; index++)
            {
                var item = CurrentTitle3DTitleAttribute.KeyFrameAttributes[index];
                var value = (DoubleThreeValue)item.Interpolate(Position / DocumentLength);
                var defaultValue = 0.0;
                if (index == (int)DragType.Resize)
                {
                    defaultValue = 1.0;
                }
                if (value.value1 != defaultValue || value.value2 != defaultValue || value.value3 != defaultValue)
                {
                    // Only the row currently shown has its cached values and bindings updated. The
                    // other rows change only through their new keyframes.
                    if (index == SceneListSelectIndex)
                    {
                        _xValue = defaultValue;
                        _yValue = defaultValue;
                        _zValue = defaultValue;
                        Notify("XValue");
                        Notify("YValue");
                        Notify("ZValue");
                    }

                    PausePlayer();
                    // Each row that needs a reset records its own undo point before its keyframe
                    // is written.
                    PrepareDoAction();
                    UpdateXYZValue((TitleAttributeType)index, defaultValue, defaultValue, defaultValue);
                }
            }
        }

        /// <summary>
        /// A linear search for the first row whose AttributeName matches. It returns 0, the
        /// Position row, when no row matches.
        /// </summary>
        private int GetSceneListSelectIndexByName(string attributeName)
        {
            for (int index = 0; index < CurrentTitle3DTitleAttribute.KeyFrameAttributes.Count(); ++index)
            {
                var item = CurrentTitle3DTitleAttribute.KeyFrameAttributes[index];
                if (item.AttributeName.Equals(attributeName))
                {
                    return index;
                }
            }
            return 0;
        }

        /// <summary>
        /// Uses the same test as ExecuteResetTransformCommand, so the command is enabled exactly
        /// when executing it would write at least one keyframe. It returns false when the workspace
        /// has no titles.
        /// </summary>
        private bool CanExecuteResetTransformCommand(object arg)
        {
            if (!IsEmptyTitle)
            {
                return false;
            }
            for (int index = 0; index < 3; index++)
            {
                var item = CurrentTitle3DTitleAttribute.KeyFrameAttributes[index];
                var value = (DoubleThreeValue)item.Interpolate(Position / DocumentLength);
                var defaultValue = 0.0;
                if (index == (int)DragType.Resize)
                {
                    defaultValue = 1.0;
                }
                if (value.value1 != defaultValue || value.value2 != defaultValue || value.value3 != defaultValue)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Writes one keyframe of the given type. Transform types ignore value and use the cached
        /// X/Y/Z. Colour and transparency add even a null value, while texture, bevel, show/hide
        /// and camera need a non-null one. TextSetting and any type not listed add nothing.
        /// </summary>
        private void AddKeyframe(double position, ITitle3DTitleKeyFrameAttribute keyframeAttribute, TitleAttributeType titleAttributeType, object value = null)
        {
            switch (titleAttributeType)
            {
                case TitleAttributeType.Position:
                case TitleAttributeType.Orientation:
                case TitleAttributeType.Scale:
                    keyframeAttribute.AddKeyframe(position, new DoubleThreeValue() { value1 = _xValue, value2 = _yValue, value3 = _zValue }, DocumentLength);
                    break;
                case TitleAttributeType.Color:
                    // Colour and texture data are given the current face selection, so the
                    // keyframe applies to the faces selected at the moment it is written.
                    if (value is ColorAttributeData)
                    {
                        (value as ColorAttributeData).SelectedColorFaces = _selectedColorFaces;
                    }
                    keyframeAttribute.AddKeyframe(position, value, DocumentLength);
                    break;
                case TitleAttributeType.Transparency:
                    keyframeAttribute.AddKeyframe(position, value, DocumentLength);
                    break;
                case TitleAttributeType.Texture:
                    if (value != null)
                    {
                        if (value is TextureAttributeData)
                        {
                            (value as TextureAttributeData).SelectedColorFaces = _selectedColorFaces;
                        }
                        keyframeAttribute.AddKeyframe(position, value, DocumentLength);
                    }
                    break;
                case TitleAttributeType.Bevel:
                    if (value != null)
                    {
                        keyframeAttribute.AddKeyframe(position, value, DocumentLength);
                    }
                    break;
                case TitleAttributeType.TextSetting:
                    break;
                case TitleAttributeType.ShowHide:
                case TitleAttributeType.Camera:
                    if (value != null)
                    {
                        keyframeAttribute.AddKeyframe(position, value, DocumentLength);
                    }
                    break;
            }
        }

        /// <summary>
        /// For each row of the current title, IsOnKeyframe becomes 0 only when the row is enabled
        /// and has a keyframe exactly at Position, and 1 otherwise. Example: an enabled row with
        /// keyframes at 0 and 5 and Position 5 gets 0, and a disabled row gets 1.
        /// </summary>
        private void CheckPositionOnKeyframe()
        {
            foreach (ITitle3DTitleKeyFrameAttribute keyframeAttribute in CurrentTitle3DTitleAttribute.KeyFrameAttributes)
            {
                var contains = keyframeAttribute.KeyframeList.Any(keyframe => keyframe.Time.Equals(Position));
                keyframeAttribute.IsOnKeyframe = (keyframeAttribute.IsEnableAllFrames & contains) ? 0 : 1;
            }
        }

        /// <summary>
        /// Replaces any keyframe at exactly Position in the colour row with the new value, marks
        /// the row as on a keyframe, and forwards the change with the original sender.
        /// </summary>
        private void TitleColorAttributeChanged(object sender, TitleAttributeChangedEventArgs e)
        {
            var attribute = CurrentTitle3DTitleAttribute.KeyFrameAttributes[(int)e.TitleAttribute];
            var isExists = attribute.KeyframeList.Any(keyframe => keyframe.Time.Equals(Position));
            if (isExists)
            {
                var keyframe = attribute.KeyframeList.First(keyframe1 => keyframe1.Time.Equals(Position));
                attribute.KeyframeList.Remove(keyframe);
            }
            AddKeyframe(Position, attribute, e.TitleAttribute, e.ChangedValue);
            attribute.IsOnKeyframe = 0;
            TitleAttributeChangedEvent?.Invoke(sender, new TitleAttributeChangedEventArgs(e.TitleAttribute, Position));
        }

        /// <summary>
        /// Unlike the colour and transparency paths, this does not remove a keyframe already at
        /// Position and does not touch IsOnKeyframe. A null value adds nothing, because AddKeyframe
        /// skips it for textures.
        /// </summary>
        private void TitleTextureAttributeChanged(object sender, TitleAttributeChangedEventArgs e)
        {
            var attribute = CurrentTitle3DTitleAttribute.KeyFrameAttributes[(int)e.TitleAttribute];
            AddKeyframe(Position, attribute, e.TitleAttribute, e.ChangedValue);
            TitleAttributeChangedEvent?.Invoke(sender, new TitleAttributeChangedEventArgs(e.TitleAttribute, Position));
        }

        /// <summary>
        /// Same replace-at-Position steps as the colour path, applied to the transparency row.
        /// </summary>
        private void TitleTransparencyAttributeChanged(object sender, TitleAttributeChangedEventArgs e)
        {
            var attribute = CurrentTitle3DTitleAttribute.KeyFrameAttributes[(int)e.TitleAttribute];
            var isExists = attribute.KeyframeList.Any(keyframe => keyframe.Time.Equals(Position));
            if (isExists)
            {
                var keyframe = attribute.KeyframeList.First(keyframe1 => keyframe1.Time.Equals(Position));
                attribute.KeyframeList.Remove(keyframe);
            }
            AddKeyframe(Position, attribute, e.TitleAttribute, e.ChangedValue);
            attribute.IsOnKeyframe = 0;
            TitleAttributeChangedEvent?.Invoke(sender, new TitleAttributeChangedEventArgs(e.TitleAttribute, Position));
        }

        /// <summary>
        /// Removes the selected title from the workspace and from the three parallel lists, then
        /// selects the first remaining title. If playback is running, the player is told to stop
        /// and return to position 0 before the undo point is recorded.
        /// </summary>
        public void Delete3DTitleChanged(object sender, EventArgs e)
        {
            if (sender == this)
                return;

            if (Document.WorkSpace.GetTitleCount() != 0)
            {
                if (_isPlay)
                {
                    PreviewPlayerStatusChangedEvent?.Invoke(this, new PreviewPlayerStatusChangedEventArgs(false, 0));
                }
                PrepareDoAction();
                Document.WorkSpace.RemoveTitle(Document.WorkSpace.GetTitle((uint)TitleSelectedIndex));
                TitleList.RemoveAt(TitleSelectedIndex);
                Title3DTitleTextes.RemoveAt(TitleSelectedIndex);
                Title3DTitleAttributes.RemoveAt(TitleSelectedIndex);
                _titleSelectedIndex = 0;
                Notify("TitleSelectedIndex");
                if (Document.WorkSpace.GetTitleCount() != 0)
                {
                    Document.WorkSpace.SetSelectIndex(_titleSelectedIndex);
                }
                else
                {
                    Document.WorkSpace.SetSelectIndex(-1);
                }
                // Listeners get Select with the new first title, or null when none remain.
                Title3DTitleChangedEvent?.Invoke(this, new Title3DTitleChangedEventArgs(Title3DTitleChangedAction.Select, Document.WorkSpace.GetTitleCount() > 0 ? TitleList[_titleSelectedIndex] : null));
                // These notifications follow the Select event, so listeners act on the new title
                // before this view model's bindings refresh.
                Notify("IsEmptyTitle");
                Notify("KeyFrameAttributes");
                Notify("CurrentTitle3DTitleAttribute");
                IsEnableAllAttributesFrames = true;
                CheckPositionOnKeyframe();
                LoadXYZValue();
            }
        }
        /// <summary>
        /// Set only while PreviewPlayerDrag adjusts values, so each X/Y/Z setter run during a drag
        /// skips recording an undo point.
        /// </summary>
        bool _pausePrepare = false;
        /// <summary>
        /// The guarded route to Document.PrepareDoAction. The DocumentLength setter calls the
        /// document directly, so that call is never suppressed.
        /// </summary>
        private void PrepareDoAction()
        {
            if (!_pausePrepare)
                Document.PrepareDoAction();
        }
    }
}

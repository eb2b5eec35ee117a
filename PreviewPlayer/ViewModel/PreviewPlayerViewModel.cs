/*
 * Acts as the view model for a 3D title preview player: it keeps a play position in seconds, runs
 * playback from the wall clock, exposes commands for seeking, ambient light, and title creation,
 * and exchanges status, drag, and title events with other views. Play records an anchor time and
 * position. Each DoRender call then runs OnTimer, which sets Position to the anchor plus the
 * elapsed seconds. The Position setter wraps or clamps at MaxDuration, keeps the background render
 * in step, and raises the status event. Incoming events whose sender is this instance are ignored
 * so forwarded events are not handled twice. Most work goes through the concrete Document.Document
 * cast of the injected IDocument.
 */
using Api;
using System;
using System.Drawing;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace PreviewPlayer.ViewModel
{
    public class PreviewPlayerViewModel : ObservableObject, IPreviewPlayerViewModel, IPreviewPlayerDragEvent, IPreviewPlayerStatusChangedEvent, IPreviewPlayerStatusChanged, ITitle3DTitleChangedEvent, ITitle3DTitleChanged, ITitleAttributeChangedEvent, ITitleAttributeChanged
    {
        #region MenoryProperty
        /// <summary>
        /// Falls back to 10 seconds when there is no document; otherwise it uses the document
        /// length, in the same units as Position.
        /// </summary>
        private double MaxDuration
        {
            get
            {
                return this.Document == null ? 10.0 : this.Document.DocumentLength;
            }
        }
        /// <summary>
        /// Minimum spacing in milliseconds between rendered frames, checked in DoRender.
        /// </summary>
        private double _frameLength;
        /// <summary>
        /// Wall-clock time at which playback was last anchored. Together with _playPosition it lets
        /// OnTimer derive the position from elapsed time instead of adding up per-frame steps.
        /// </summary>
        private DateTime _playTime;
        /// <summary>
        /// Position in seconds at the anchor time stored in _playTime.
        /// </summary>
        private double _playPosition;
        private double _position;
        private bool _isPlay;
        /// <summary>
        /// Time of the last frame that was actually rendered; starting at MinValue lets the first
        /// DoRender pass the throttle.
        /// </summary>
        private DateTime _lastRenderTime;
        private bool _isLoopMode;
        private bool _isShow;
        private bool _isWireframeRendering;
        private double _zoomLevel;
        private ICommand _playPauseCommand;
        private ICommand _endCommand;
        private ICommand _lightenAmbienceCommand;
        private ICommand _nextCommand;
        private ICommand _previousCommand;
        private ICommand _previousOutputQualityCommand;
        private ICommand _rewindCommand;
        private ICommand _darkenAmbienceCommand;
        private ICommand _mouseDoubleClickCommand;
        private ICommand _mouseWheelDownCommand;
        private ICommand _mouseWheelUpCommand;
        #endregion

        #region input event
        public event EventHandler<Title3DTitleChangedEventArgs> Title3DTitleChangedEvent;
        public event EventHandler<TitleAttributeChangedEventArgs> TitleAttributeChangedEvent;
        public event EventHandler<PreviewPlayerStatusChangedEventArgs> PreviewPlayerStatusChangedEvent;
        public event EventHandler<PreviewPlayerDragEventArgs> PreviewPlayerDragEvent;
        #endregion

        #region constructor
        /// <summary>
        /// Starts paused at position 0. _playTime is only read while playing, and Play sets it
        /// first, so its MinValue start is never used in a calculation.
        /// </summary>
        public PreviewPlayerViewModel(IDocument document)
        {
            this.Document = document;
            _frameLength = 33.0;
            _playTime = DateTime.MinValue;
            _lastRenderTime = DateTime.MinValue;
            _playPosition = 0.0;
            _position = 0.0;
            _isPlay = false;
            // Each command pairs an execute callback with a CanExecute predicate defined further
            // down in this class.
            _playPauseCommand = new ModelCommand(ExecutePlayPauseCommand, CanExecutePlayPauseCommand);
            _endCommand = new ModelCommand(ExecuteEndCommand, CanExecuteEndCommand);
            _lightenAmbienceCommand = new ModelCommand(ExecuteLightenAmbienceCommand, CanExecuteLightenAmbienceCommand);
            _nextCommand = new ModelCommand(ExecuteNextCommand, CanExecuteNextCommand);
            _previousCommand = new ModelCommand(ExecutePreviousCommand, CanExecutePreviousCommand);
            _previousOutputQualityCommand = new ModelCommand(ExecutePreviousOutputQualityCommand, CanExecutePreviousOutputQualityCommand);
            _darkenAmbienceCommand = new ModelCommand(ExecuteDarkenAmbienceCommand, CanExecuteDarkenAmbienceCommand);
            _rewindCommand = new ModelCommand(ExecuteRewindCommand, CanExecuteRewindCommand);
            _mouseDoubleClickCommand = new ModelCommand(ExecuteMouseDoubleClickCommand, CanExecuteMouseDoubleClickCommand);
            _mouseWheelDownCommand = new ModelCommand(ExecuteMouseWheelDownCommand, CanExecuteMouseWheelDownCommand);
            _mouseWheelUpCommand = new ModelCommand(ExecuteMouseWheelUpCommand, CanExecuteMouseWheelUpCommand);
        }
        #endregion

        public IDocument Document { get; private set; }

        public int PreviewWidth { get; set; }
        public int PreviewHeight { get; set; }

        /// <summary>
        /// This setter and the next three only notify when the value really changes, so rebinding
        /// the same value raises nothing.
        /// </summary>
        public bool IsLoopMode
        {
            get
            {
                return this._isLoopMode;
            }
            set
            {
                if (this._isLoopMode != value)
                {
                    this._isLoopMode = value;
                    base.Notify("IsLoopMode");
                }
            }
        }
        public bool IsShow
        {
            get
            {
                return this._isShow;
            }
            set
            {
                if (this._isShow != value)
                {
                    this._isShow = value;
                    base.Notify("IsShow");
                }
            }
        }
        public bool IsWireframeRendering
        {
            get
            {
                return this._isWireframeRendering;
            }
            set
            {
                if (this._isWireframeRendering != value)
                {
                    this._isWireframeRendering = value;
                    base.Notify("IsWireframeRendering");
                }
            }
        }
        public double ZoomLevel
        {
            get
            {
                return this._zoomLevel;
            }

            set
            {
                if (this._zoomLevel != value)
                {
                    this._zoomLevel = value;
                    base.Notify("ZoomLevel");
                }
            }
        }

        /// <summary>
        /// Setting past MaxDuration never keeps the overshoot. Playing in loop mode restarts from
        /// 0. Otherwise the value is clamped to MaxDuration, playback pauses, and the method
        /// returns early, so only Pause raises the status event.
        /// </summary>
        public double Position
        {
            get
            {
                return this._position;
            }
            set
            {
                if (this._position != value)
                {
                    this._position = value;
                    if (this._position >= this.MaxDuration)
                    {
                        // Example with MaxDuration 10 in loop mode: OnTimer yields 10.02, Pause
                        // raises a paused status, the position resets to 0, and Play re-anchors
                        // the clock and raises a playing status; the code below then reports
                        // position 0.
                        if (this.IsLoopMode && this.IsPlay)
                        {
                            this.Pause();
                            this._position = 0.0;
                            this.Play();
                        }
                        else
                        {
                            this._position = this.MaxDuration;
                            base.Notify("Position");
                            this.Pause();
                            return;
                        }
                    }
                    base.Notify("Position");
                    // While playing, the background render advances on its own after PlayBgRender;
                    // only paused moves need an explicit seek.
                    if (!this.IsPlay)
                        (this.Document as Document.Document).SeekBgRender(this.Position);
                    // Raised with this as sender, so other views update while this instance
                    // ignores the event when it comes back.
                    PreviewPlayerStatusChangedEvent?.Invoke(this, new PreviewPlayerStatusChangedEventArgs(this.IsPlay, this._position));
                }
            }
        }
        /// <summary>
        /// Setting this directly starts or seeks the background render but neither re-anchors the
        /// play clock nor raises the status event; Play and Pause do both.
        /// </summary>
        public bool IsPlay  // true 为动画正在播放
        {
            get
            {
                return this._isPlay;
            }
            set
            {
                if (this._isPlay != value)
                {
                    this._isPlay = value;
                    if(value)
                        (this.Document as Document.Document).PlayBgRender(this.Position,(this.Document as Document.Document).DocumentLength);
                    else
                        (this.Document as Document.Document).SeekBgRender(this.Position);
                    base.Notify("IsPlay");
                }
            }
        }
        //添加对应的Command用来响应输入新事件
        public ICommand DarkenAmbienceCommand
        {
            get
            {
                return this._darkenAmbienceCommand;
            }
        }

        public ICommand EndCommand
        {
            get
            {
                return this._endCommand;
            }
        }

        public ICommand LightenAmbienceCommand
        {
            get
            {
                return this._lightenAmbienceCommand;
            }
        }

        public ICommand NextCommand
        {
            get
            {
                return this._nextCommand;
            }
        }

        public ICommand PlayPauseCommand
        {
            get
            {
                return this._playPauseCommand;
            }
        }

        public ICommand PreviousCommand
        {
            get
            {
                return this._previousCommand;
            }
        }

        public ICommand PreviousOutputQualityCommand       //添加一个对应xml文件里情景菜单添加的新按钮属性
        {
            get
            {
                return this._previousOutputQualityCommand;
            }
        }

        public ICommand RewindCommand
        {
            get
            {
                return this._rewindCommand;
            }
        }
        public ICommand MouseDoubleClickCommand
        {
            get
            {
                return this._mouseDoubleClickCommand;
            }
        }

        public ICommand MouseWheelDownCommand
        {
            get
            {
                return this._mouseWheelDownCommand;
            }
        }

        public ICommand MouseWheelUpCommand
        {
            get
            {
                return this._mouseWheelUpCommand;
            }
        }
        /// <summary>
        /// Playback pauses before any drag is forwarded, and the drag is forwarded only when the
        /// workspace holds at least one title.
        /// </summary>
        public void DealDrag(PreviewPlayerDragEventArgs e)
        {
            if (this.IsPlay)
            {
                Pause();
            }
            if(((Document.Document)this.Document).WorkSpace.GetTitleCount() != 0)
                this.PreviewPlayerDragEvent?.Invoke(this, e);
        }
        /// <summary>
        /// Picks at the current play position with the given coordinates. It returns true only when
        /// a title index of 0 or more was hit, after raising a Select event for that title; the
        /// double-click handler uses this to choose between selecting and creating.
        /// </summary>
        public bool DealPick(PreviewPlayerPickerEventArgs e)
        {
            if (this.IsPlay)
            {
                Pause();
            }
            if (((Document.Document)this.Document).WorkSpace.GetTitleCount() != 0)
            {
                int idx = ((Document.Document)this.Document).DoPick(this._position, e.XValue, e.YValue);
                if (idx >= 0)
                {
                    this.Title3DTitleChangedEvent?.Invoke(this, new Title3DTitleChangedEventArgs(Title3DTitleChangedAction.Select, ((Document.Document)this.Document).WorkSpace.GetTitle((uint)idx)));
                    return true;
                }
            }
            return false;
        }
        //用于响应编辑模式视图下数据改变对预览视图的影响
        //处理时跳过消息发送者为自己的消息，防止消息转发后自己处理了自己的消息
        public void Title3DTitleChanged(object sender, Title3DTitleChangedEventArgs e)
        {
            if (sender == this)
                return;
            switch (e.Action)
            {
                case Title3DTitleChangedAction.Open:
                    break;
                case Title3DTitleChangedAction.Add:
                    break;
                case Title3DTitleChangedAction.Remove:
                    break;
                case Title3DTitleChangedAction.Select:
                    break;
            }
        }

        //用于响应编辑模式视图图层停止和图层位置改变（关键帧）对预览视图的影响，其中停止只需要关闭动画即可
        public void TitleAttributeChanged(object sender, TitleAttributeChangedEventArgs e)
        {
            if (sender == this)
                return;
            switch (e.TitleAttribute)
            {
                case TitleAttributeType.TextSetting:
                    break;
                case TitleAttributeType.Texture:
                    break;
                case TitleAttributeType.Camera:
                    break;
                case TitleAttributeType.Position:
                case TitleAttributeType.Orientation:
                case TitleAttributeType.ShowHide:
                case TitleAttributeType.Scale:
                case TitleAttributeType.Color:
                case TitleAttributeType.Transparency:
                    if (this.IsPlay)
                    {
                        this.Pause();
                    }
                    break;
                case TitleAttributeType.TextObjects:
                    break;
            }
        }
        //处理渲染消息的函数
        public void DoRender(IntPtr surface, bool isNewSurface)
        {
            // 更新播放器状态
            this.OnTimer(null, null);
            TimeSpan t = DateTime.Now - this._lastRenderTime;
            // Frames closer together than _frameLength (33 ms, about 30 per second) are dropped,
            // but a new surface always renders so it never stays blank.
            if (!isNewSurface && t.TotalMilliseconds < this._frameLength)//减少渲染频率是的播放流畅
            {
                return;
            }
            this._lastRenderTime = DateTime.Now;
            if (this.Document == null)
            {
                return;
            }
            if (!(this.Document as Document.Document).DoRender(surface, isNewSurface, this._position))
            {
                if (this.IsPlay)
                {
                    this.Pause();
                }
            }
        }
        /// <summary>
        /// Draws the background into the image at the current position.
        /// </summary>
        public void DoRenderBg(System.Windows.Controls.Image image)
        {
            (this.Document as Document.Document).DoRenderBg(image, this._position);
        }
        /// <summary>
        /// Passes the new size, together with the current Position, to the background render.
        /// </summary>
        public void SetWidthHeight(int width, int height)//文档宽高改变时执行改变渲染视图宽高
        {
            this.PreviewWidth = width;
            this.PreviewHeight = height;
            (this.Document as Document.Document).SetRenderBgParam(this.PreviewWidth, this.PreviewHeight, this.Position);
        }
        /// <summary>
        /// Ignores its own events to avoid echo loops. NaN means "position unchanged" and negative
        /// positions are clamped to 0. A new position while playing restarts the play clock from
        /// it. Setting Position raises its own status event with this as sender.
        /// </summary>
        public void PreviewPlayerStatusChanged(object sender, PreviewPlayerStatusChangedEventArgs e)
        {
            if (sender == this)
                return;
            if (!double.IsNaN(e.Position))
            {
                double position = e.Position < 0.0 ? 0.0 : e.Position;
                // Re-anchoring before Position is set makes the next OnTimer count from the new
                // point. Example: while playing at 3.0, an external seek to 7.5 sets the anchor to
                // 7.5 now, so 0.5 s later OnTimer gives 8.0 instead of jumping back.
                if (this.IsPlay && position != this._position)
                {
                    this._playTime = DateTime.Now;
                    this._playPosition = position;
                }
                this.Position = position;
            }
            // Pause gets the original sender so it raises no event of its own. The event is then
            // re-raised once with that sender, which lets the originating view skip it through its
            // own sender check.
            if (!e.IsPlay && this.IsPlay)
            {
                this.Pause(sender);
                PreviewPlayerStatusChangedEvent?.Invoke(sender, new PreviewPlayerStatusChangedEventArgs(false, this.Position));
            }
        }
        #region Private
        #region 播放控制
        #region CommandCallBack
        //播放控制请求可否执行判定
        private bool CanExecutePlayPauseCommand(object arg)
        {
            // Play/pause is enabled only while the workspace contains titles.
            if (this.Document.WorkSpace.GetTitleCount() != 0)
            {
                return true;
            }
            return false;
        }
        //播放控制具体方法
        private void ExecutePlayPauseCommand(object obj)
        {
            if (this.IsPlay)
            {
                this.Pause();
                return;
            }
            this.Play();
        }
        #endregion
        #region Playback control method
        /// <summary>
        /// Matches the EventHandler signature but is called from DoRender with null arguments.
        /// Example: anchored at 2.0 and 1500 ms later, Position becomes 2.0 + 1.5 = 3.5.
        /// </summary>
        private void OnTimer(object sender, EventArgs e)
        {
            if (!this.IsPlay)
            {
                return;
            }
            TimeSpan t = DateTime.Now - this._playTime;
            this.Position = this._playPosition + t.TotalMilliseconds / 1000.0;
        }
        /// <summary>
        /// Does nothing without titles. Starting at or past the end restarts from 0. The anchor is
        /// set before IsPlay so the first OnTimer tick measures from now, and setting IsPlay starts
        /// the background render from the current position.
        /// </summary>
        private void Play()
        {
            if (this.Document.WorkSpace.GetTitleCount() != 0)
            {
                if (this._position >= this.MaxDuration)
                {
                    this._position = 0.0;
                }
                this._playTime = DateTime.Now;
                this._playPosition = this._position;
                this.IsPlay = true;
                PreviewPlayerStatusChangedEvent?.Invoke(this, new PreviewPlayerStatusChangedEventArgs(true, this.Position));
            }
        }
        /// <summary>
        /// A null sender means a local pause, which raises its own status event. A non-null sender
        /// suppresses that event so the caller can forward it under the original sender.
        /// </summary>
        private void Pause(object sender = null)
        {
            this.IsPlay = false;
            if (sender == null)
            {
                PreviewPlayerStatusChangedEvent?.Invoke(this, new PreviewPlayerStatusChangedEventArgs(false, this.Position));
            }
        }
        #endregion
        #endregion
        #region rewind控制
        #region CommandCallBack
        //rewind控制请求可否执行判定
        private bool CanExecuteRewindCommand(object arg)
        {
            // Disabled while playing and when the position is exactly 0.
            if (this.IsPlay || this.Position.Equals(0.0))
            {
                return false;
            }
            return true;
        }
        //rewind控制具体方法
        private void ExecuteRewindCommand(object obj)
        {
            this.Position = 0.0;
        }
        #endregion
        #endregion
        #region 改变光环境 减暗
        #region CommandCallBack
        //改变光环境（减暗）控制请求可否执行判定
        private bool CanExecuteDarkenAmbienceCommand(object arg)
        {
            if (this.Document == null || this.Document.WorkSpace.GetTitleCount() == 0)
            {
                return false;
            }
            return true;
        }
        //改变光环境（减暗）控制具体方法
        private void ExecuteDarkenAmbienceCommand(object obj)
        {
            // PrepareDoAction is called before the light is changed, as the other editing commands
            // do before they modify the workspace.
            this.Document.PrepareDoAction();
            UpdateAmbientLight(false);
        }
        #endregion
        #endregion
        #region 输出质量显示控制
        #region CommandCallBack
        //输出质量显示控制请求可否执行判定
        private bool CanExecutePreviousOutputQualityCommand(object arg)
        {
            return true;
        }
        //输出质量显示控制具体方法
        private void ExecutePreviousOutputQualityCommand(object obj)
        {
        }
        #endregion
        #endregion
        #region 向前调帧控制
        #region CommandCallBack
        //向前调帧控制请求可否执行判定
        private bool CanExecutePreviousCommand(object arg)
        {
            // Uses an exact comparison with 0, which holds after ExecutePreviousCommand clamps, so
            // stepping back to the start disables the command.
            if (this.Document.WorkSpace.GetTitleCount() == 0 || this.IsPlay || this.Position.Equals(0.0))
            {
                return false;
            }
            return true;
        }
        //向前调帧控制具体方法
        private void ExecutePreviousCommand(object obj)
        {
            // Steps back 0.1 s and clamps at 0. Example: 0.05 becomes 0.0, and 0.35 becomes about
            // 0.25.
            if ((this.Position - 0.1).CompareTo(0.0) < 0)
            {
                this.Position = 0.0;
                return;
            }
            this.Position -= 0.1;
        }
        #endregion
        #endregion
        #region 向前跳帧控制
        #region CommandCallBack
        //向前跳帧控制请求可否执行判定
        private bool CanExecuteNextCommand(object arg)
        {
            // Disabled while playing, without titles, or when the position equals MaxDuration
            // exactly.
            if (this.Document.WorkSpace.GetTitleCount() == 0 || this.IsPlay || this.Position.Equals(this.MaxDuration))
            {
                return false;
            }
            return true;
        }
        //向前跳帧控制具体方法
        private void ExecuteNextCommand(object obj)
        {
            // Steps forward 0.1 s and clamps at the end. Example with MaxDuration 10: 9.95 becomes
            // 10, which then disables the command.
            if ((this.Position + 0.1).CompareTo(this.MaxDuration) > 0)
            {
                this.Position = this.MaxDuration;
                return;
            }
            this.Position += 0.1;
        }
        #endregion
        #endregion
        #region 改变光环境 加亮
        #region CommandCallBack
        //改变光环境（加亮）控制请求可否执行判定
        private bool CanExecuteLightenAmbienceCommand(object arg)
        {
            if (this.Document == null || this.Document.WorkSpace.GetTitleCount() == 0)
            {
                return false;
            }
            return true;
        }
        //改变光环境（加亮）控制具体方法
        private void ExecuteLightenAmbienceCommand(object obj)
        {
            this.Document.PrepareDoAction();
            UpdateAmbientLight(true);
        }
        #endregion
        #endregion
        #region 播放到结尾
        #region CommandCallBack
        //播放到结尾控制请求可否执行判定
        private bool CanExecuteEndCommand(object arg)
        {
            // Same enabling rule as NextCommand; after ExecuteEndCommand the position equals
            // MaxDuration, so the command disables itself.
            if (this.Document.WorkSpace.GetTitleCount() == 0 || this.IsPlay || this.Position.Equals(this.MaxDuration))
            {
                return false;
            }
            return true;
        }
        //播放到结尾控制具体方法
        private void ExecuteEndCommand(object obj)
        {
            // Going through the setter clamps the value, notifies, and raises the status event;
            // while paused it also seeks the background render.
            this.Position = this.MaxDuration;
        }
        #endregion
        #endregion
        #region private功能函数
        #region 环境光
        /// <summary>
        /// Pauses, then reads the ambient light color as doubles in the 0 to 1 range and converts
        /// it through bytes to System.Drawing hue (0 to 360), saturation, and brightness, with the
        /// last two scaled to 0 to 255. The brightness is changed, and the color is rebuilt with
        /// ColorUtil.HSBtoRGB and written back as 0 to 1 values.
        /// </summary>
        private void UpdateAmbientLight(bool isBrighten)
        {
            if (this.IsPlay)
            {
                Pause();
            }
            double r = 1.0;
            double g = 1.0;
            double b = 1.0;
            Title3DAdapter.Title3DLight ambientLight = this.Document.WorkSpace.GetAmbientLight();
            // Without an ambient light the method returns after pausing, and no update event is
            // raised.
            if (ambientLight == null)
            {
                return;
            }
            ambientLight.GetColor().GetDouble3(ref r, ref g, ref b);
            System.Windows.Media.Color c = System.Windows.Media.Color.FromArgb(255, (byte)(r * 255.0), (byte)(g * 255.0), (byte)(b * 255.0));
            System.Drawing.Color color = System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B);
            int Alpha = color.A;
            double Brightness = color.GetBrightness() * 255.0;
            double Saturation = color.GetSaturation() * 255.0;
            float Hue = color.GetHue();
            if (isBrighten)//调亮环境光比当前的亮度值相距255的1/5
            {
                // Example: brightness 100 gains (255 - 100 + 4) / 5 = 31.8, giving 131.8. At 255
                // the result of 255.8 truncates to 255 when cast to int.
                double Add = (255.0 - Brightness + 4.0) / 5.0;
                Brightness += (float)Add;
            }
            else
            {
                // Example: brightness 100 becomes 80.
                Brightness = (float)(Brightness * 4.0 / 5.0);//调暗环境光调成当前亮度的4/5
            }
            color = SkinPackage.Util.ColorUtil.HSBtoRGB(Alpha, (int)Hue, (int)Saturation, (int)Brightness);
            ambientLight.GetColor().SetDouble3(color.R / 255.0, color.G / 255.0, color.B / 255.0);
            // Raised as a ShowHide change with the "DontChangeSelectIndex" marker so other views
            // redraw without touching selection.
            TitleAttributeChangedEvent?.Invoke(this, new TitleAttributeChangedEventArgs(TitleAttributeType.ShowHide, "DontChangeSelectIndex"));//发送视图区域更新消息
        }
        #endregion
        #endregion
        #endregion

        #region Mouse Double Click
        /// <summary>
        /// If the double-click hits a title, that title is selected. Otherwise a title is created
        /// at the clicked point: a new default title when nothing is selected, or a copy of the
        /// selected title moved there. Afterwards an Open or Add event is raised so other views
        /// refresh.
        /// </summary>
        private void ExecuteMouseDoubleClickCommand(object obj)
        {
            System.Windows.Point p = System.Windows.Input.Mouse.GetPosition(obj as System.Windows.IInputElement);
            if (this.IsPlay)
            {
                Pause();
            }
            double dpiScalex = 1.0;
            HwndTarget hwndtarget = PresentationSource.FromVisual(obj as Visual).CompositionTarget as HwndTarget;
            if (hwndtarget != null)
            {
                // The mouse position is in device-independent units; M11 is the horizontal device
                // scale. Example at 150 percent: a point at (100, 40) becomes (150, 60).
                dpiScalex = hwndtarget.TransformToDevice.M11;
            }
            if (DealPick(new PreviewPlayerPickerEventArgs(p.X * dpiScalex, p.Y * dpiScalex)))
                return;
            Title3DAdapter.Title3DTitle title = null;
            this.Document.PrepareDoAction();
            // A negative select index means no title is selected.
            if (this.Document.WorkSpace.GetSelectIndex() < 0)
            {
                title = this.Document.WorkSpace.CreateTitle();
                title.SetText("3D Text");
                double objx = 0.0;
                double objy = 0.0;
                double objz = 0.0;
                ((Document.Document)this.Document).UnprojectToPlane((int)p.X * dpiScalex, (int)p.Y * dpiScalex, ref objx, ref objy, ref objz);
                Title3DAdapter.AnimateDouble3Value position = title.GetPosition();
                // All initial keyframes are placed at time 0, so the new title is static: no
                // rotation, scale 1, and full opacity.
                position.CreateKeyframe(0.0).SetDouble3(objx, objy, objz);//设定text位置为鼠标刚点击的位置（3d场景中的）
                Title3DAdapter.AnimateDouble3Value rotate = title.GetRotate();
                rotate.CreateKeyframe(0.0).SetDouble3(0.0, 0.0, 0.0);
                Title3DAdapter.AnimateDouble3Value scale = title.GetScale();
                scale.CreateKeyframe(0.0).SetDouble3(1.0, 1.0, 1.0);
                Title3DAdapter.AnimateDoubleValue opacity = title.GetTransparency();
                opacity.CreateKeyframe(0.0).SetDouble(1.0);
                // Sets the same color, white specular color, and luster 30 on each of the five
                // color slots.
                for (int i = 0; i < 5; i++)
                {
                    Title3DAdapter.AnimateDouble3Value color = title.GetColor(i);
                    color.CreateKeyframe(0.0).SetDouble3(1.0, 233.0 / 255.0, 195.0 / 255.0);
                    Title3DAdapter.AnimateDouble3Value specularColor = title.GetSpecularColor(i);
                    specularColor.CreateKeyframe(0.0).SetDouble3(1.0, 1.0, 1.0);
                    Title3DAdapter.AnimateDoubleValue luster = title.GetLuster(i);
                    luster.CreateKeyframe(0.0).SetDouble(30.0);
                }
            }
            else
            {
                title = this.Document.WorkSpace.CopyTitle((uint)this.Document.WorkSpace.GetSelectIndex());
                double objx = 0.0;
                double objy = 0.0;
                double objz = 0.0;
                ((Document.Document)this.Document).UnprojectToPlane((int)p.X * dpiScalex, (int)p.Y * dpiScalex, ref objx, ref objy, ref objz);
                Title3DAdapter.AnimateDouble3Value position = title.GetPosition();
                // Existing position keyframes on the copy are cleared, leaving a single keyframe
                // at the clicked point.
                position.ClearKeyframe();
                position.CreateKeyframe(0.0).SetDouble3(objx, objy, objz);//设定text位置为鼠标刚点击的位置（3d场景中的）
            }
            Title3DTitleChangedEventArgs eventargs = null;
            // When the new title is the only one, an Open event with the whole document is raised
            // so other views rebuild; otherwise an Add event carries just the new title.
            if (this.Document.WorkSpace.GetTitleCount() == 1)//如果第一个text为摧毁重建后的，使用InitDoc，如果第一个text为由水印图补画第一个，就使用newEle来刷新
                eventargs = new Title3DTitleChangedEventArgs(Title3DTitleChangedAction.Open, this.Document);
            else
                eventargs = new Title3DTitleChangedEventArgs(Title3DTitleChangedAction.Add, title);
            this.Title3DTitleChangedEvent?.Invoke(this, eventargs);
        }

        private bool CanExecuteMouseDoubleClickCommand(object arg)
        {
            return true;
        }
        #endregion
        #region Mouse Wheel Up/Down
        /// <summary>
        /// Both wheel commands are enabled only while the workspace contains titles.
        /// </summary>
        private bool CanExecuteMouseWheelUpCommand(object arg)
        {
            return this.Document.WorkSpace.GetTitleCount() != 0;
        }

        private void ExecuteMouseWheelUpCommand(object obj)
        {
            this.Document.PrepareDoAction();
            MouseWheelUpDown(true);
        }
        private bool CanExecuteMouseWheelDownCommand(object arg)
        {
            return this.Document.WorkSpace.GetTitleCount() != 0;
        }

        private void ExecuteMouseWheelDownCommand(object obj)
        {
            this.Document.PrepareDoAction();
            MouseWheelUpDown(false);
        }
        /// <summary>
        /// Wheel movement is sent as a drag of +10 or -10 with MiddleButton type and zero x and y, so
        /// the selected titles move through the same path as a mouse drag.
        /// </summary>
        private void MouseWheelUpDown(bool isUp)
        {
            if (this.IsPlay)
            {
                Pause();
            }
            this.PreviewPlayerDragEvent?.Invoke(this, new PreviewPlayerDragEventArgs(0, 0, isUp ? 10 : -10, Api.DragMouseType.MiddleButton));//鼠标滚轮前推或后推动虽然是鼠标“类型”和对应的值与左右键拖动都不一样，但最终都是使每一个被选中的text向某个方向移动某长度的动作，所以也就使用一个事件来发送消息
        }
        #endregion
    }
}

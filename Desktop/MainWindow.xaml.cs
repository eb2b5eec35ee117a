using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Api;
using PreviewPlayer.ViewModel;
using Timeline.ViewModel;

namespace Desktop
{
    /// <summary>
    /// The main window: creates the document and the two view models over it, joins their events
    /// both ways, and drives the preview's rendering, size and mouse drags.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly TimelineViewModel _timeline;
        private readonly PreviewPlayerViewModel _player;
        private Point _dragPoint;
        private DragMouseType _dragMouseType;
        private bool _isDragging;

        /// <summary>
        /// Initializes a new instance of MainWindow.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            var document = new Document.Document();
            _timeline = new TimelineViewModel(document);
            _player = new PreviewPlayerViewModel(document);

            _timeline.PreviewPlayerStatusChangedEvent += _player.PreviewPlayerStatusChanged;
            _player.PreviewPlayerStatusChangedEvent += _timeline.PreviewPlayerStatusChanged;
            _timeline.Title3DTitleChangedEvent += _player.Title3DTitleChanged;
            _player.Title3DTitleChangedEvent += _timeline.Title3DTitleChanged;
            _timeline.TitleAttributeChangedEvent += _player.TitleAttributeChanged;
            _player.TitleAttributeChangedEvent += _timeline.TitleAttributeChanged;
            _player.PreviewPlayerDragEvent += _timeline.PreviewPlayerDrag;

            previewPanel.DataContext = _player;
            timelinePanel.DataContext = _timeline;
            CompositionTarget.Rendering += OnRendering;
        }

        /// <summary>
        /// Each frame advances playback and redraws the preview image, so that edits at a still
        /// playhead show too.
        /// </summary>
        private void OnRendering(object sender, EventArgs e)
        {
            _player.DoRender(IntPtr.Zero, false);
            _player.DoRenderBg(previewImage);
        }

        /// <summary>
        /// Ctrl+Z goes back one undo point of the document.
        /// </summary>
        private void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            _player.Document.UndoOne();
        }

        /// <summary>
        /// Ctrl+Y goes forward one redo point of the document.
        /// </summary>
        private void Redo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            _player.Document.RedoOne();
        }

        /// <summary>
        /// The preview renders at the area's size in device pixels, the unit of picking.
        /// </summary>
        private void PreviewArea_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            DpiScale dpi = VisualTreeHelper.GetDpi(previewArea);
            _player.SetWidthHeight((int)(e.NewSize.Width * dpi.DpiScaleX), (int)(e.NewSize.Height * dpi.DpiScaleY));
            _player.DoRenderBg(previewImage);
        }

        private void PreviewArea_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _dragPoint = e.GetPosition(previewArea);
            _dragMouseType = e.ChangedButton == MouseButton.Right ? DragMouseType.RightButton
                : e.ChangedButton == MouseButton.Middle ? DragMouseType.MiddleButton : DragMouseType.LeftButton;
            _isDragging = false;
            previewArea.CaptureMouse();
        }

        /// <summary>
        /// A drag hands the player its offsets in pixels; Z carries the upward offset, so that a
        /// middle-button drag moves in depth as the wheel does. The drag is one undo point.
        /// </summary>
        private void PreviewArea_MouseMove(object sender, MouseEventArgs e)
        {
            Point point = e.GetPosition(previewArea);
            if (!previewArea.IsMouseCaptured || point == _dragPoint)
            {
                return;
            }
            if (!_isDragging)
            {
                _isDragging = true;
                _player.Document.PrepareDoAction();
            }
            _player.DealDrag(new PreviewPlayerDragEventArgs(point.X - _dragPoint.X, point.Y - _dragPoint.Y, _dragPoint.Y - point.Y, _dragMouseType));
            _dragPoint = point;
        }

        private void PreviewArea_MouseUp(object sender, MouseButtonEventArgs e)
        {
            previewArea.ReleaseMouseCapture();
        }

        /// <summary>
        /// A click on the ruler that did not zoom moves the position to the clicked time.
        /// </summary>
        private void TimeZoom_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _timeline.TimelineRangeClickCommand.Execute(new object[] { ruler, ruler.ActualWidth });
        }

        private void TimeZoom_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            timeZoom.ZoomByWheelCallback(e.Delta);
            e.Handled = true;
        }
    }
}

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using Api.AttributesData;
using Title3DAdapter;
using Timeline.ViewModel;

namespace Timeline
{
    /// <summary>
    /// Interaction logic for SceneTrack.xaml
    /// </summary>
    public partial class SceneTrack : UserControl
    {
        public SceneTrack()
        {
            InitializeComponent();
            mainGrid.AddHandler(TimelineKeyframe.KeyframeDragEvent, new RoutedEventHandler(OnKeyframeDrag));
        }

        /// <summary>
        /// Expects DataContext to already be a TimelineViewModel when the grid loads.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            TimelineViewModel vm = DataContext as TimelineViewModel;
            vm.PropertyChanged -= OnModelPropertyChange;
            vm.PropertyChanged += OnModelPropertyChange;
        }

        /// <summary>
        /// Releases the view model's hold on this control until it loads again.
        /// </summary>
        private void Grid_Unloaded(object sender, RoutedEventArgs e)
        {
            TimelineViewModel vm = DataContext as TimelineViewModel;
            if (vm != null)
                vm.PropertyChanged -= OnModelPropertyChange;
        }

        private void OnModelPropertyChange(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "SceneListSelectIndex")
            {
                // The list box is the first child of mainGrid, as declared in the XAML.
                TimeRangeListBox lb = mainGrid.Children[0] as TimeRangeListBox;
                var binding = BindingOperations.GetBinding(lb, ListBox.SelectedIndexProperty);
                // Clearing the binding first keeps the -1 from being written to the view model.
                // Rebinding then reloads the index from the source, so the selection changes even
                // when the index is the same.
                BindingOperations.ClearBinding(lb, ListBox.SelectedIndexProperty);
                lb.SelectedIndex = -1;
                lb.SetBinding(ListBox.SelectedIndexProperty, binding);
            }
        }

        /// <summary>
        /// A dragged marker moves its keyframe to the time under the pointer, and the attribute
        /// moves its track keyframe with it; when the drag completes, the row sorts again.
        /// </summary>
        private void OnKeyframeDrag(object sender, RoutedEventArgs e)
        {
            var args = e as KeyframeDragEventArgs;
            var keyframe = (e.OriginalSource as FrameworkElement).DataContext as KeyFrameValue;
            if (args.DragType == KeyframeDragEventArgs.DragTypeEnum.DragMove && keyframe != null)
            {
                TimeRangeListBox lb = mainGrid.Children[0] as TimeRangeListBox;
                keyframe.Time = lb.GetTimeFromX(Mouse.GetPosition(lb).X);
            }
            else if (args.DragType == KeyframeDragEventArgs.DragTypeEnum.DragComplete)
            {
                // The row's default view, which the jumps read in time order, sorts again.
                var attribute = (e.OriginalSource as FrameworkElement).Tag as ITitle3DTitleKeyFrameAttribute;
                CollectionViewSource.GetDefaultView(attribute.KeyframeList).Refresh();
            }
        }

        /// <summary>
        /// A right click on a marker deletes its keyframe from the row's attribute, which the
        /// marker carries in its Tag.
        /// </summary>
        private void Keyframe_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            TimelineViewModel vm = DataContext as TimelineViewModel;
            var marker = sender as FrameworkElement;
            vm.DeleteKeyframeCommand.Execute(new object[] { marker.DataContext, marker.Tag });
            e.Handled = true;
        }
    }
}

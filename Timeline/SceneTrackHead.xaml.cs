using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Title3DAdapter;
using Timeline.ViewModel;
using System.ComponentModel;

namespace Timeline
{
    /// <summary>
    /// Interaction logic for SceneTrackHead.xaml
    /// </summary>
    public partial class SceneTrackHead : UserControl
    {
        public SceneTrackHead()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Expects DataContext to already be a TimelineViewModel when the grid loads.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            TimelineViewModel vm = DataContext as TimelineViewModel;
            vm.PropertyChanged -= OnModelPropertyChange;
            vm.PropertyChanged += OnModelPropertyChange;
        }

        /// <summary>
        /// Releases the view model's hold on this control until it loads again.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            TimelineViewModel vm = DataContext as TimelineViewModel;
            if (vm != null)
                vm.PropertyChanged -= OnModelPropertyChange;
        }

        /// <summary>
        /// A click or the focus anywhere in a row selects that row first, so that the row's
        /// buttons act on the attribute of their own row.
        /// </summary>
        private void ListBoxItem_SelectFirst(object sender, RoutedEventArgs e)
        {
            ((ListBoxItem)sender).IsSelected = true;
        }

        private void OnModelPropertyChange(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SceneListSelectIndex")
            {
                var binding = BindingOperations.GetBinding(listBox, ListBox.SelectedIndexProperty);
                // The binding is cleared before deselecting so the -1 never reaches the view
                // model. SetBinding then reads the index back from the source, which makes the
                // selection change even when the index is the same.
                BindingOperations.ClearBinding(listBox, ListBox.SelectedIndexProperty);
                listBox.SelectedIndex = -1;
                listBox.SetBinding(ListBox.SelectedIndexProperty, binding);
            }
        }
    }
}

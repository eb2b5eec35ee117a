using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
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
        }

        /// <summary>
        /// Expects DataContext to already be a TimelineViewModel when the grid loads.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            TimelineViewModel vm = DataContext as TimelineViewModel;
            vm.PropertyChanged += OnModelPropertyChange;
        }

        private void OnModelPropertyChange(object sender, PropertyChangedEventArgs e)
        {
            TimelineViewModel vm = DataContext as TimelineViewModel;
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
    }
}

using System.Windows;
using System.Windows.Controls;

namespace Timeline
{
    /// <summary>
    /// Interaction logic for GeneralTrackHead.xaml
    /// </summary>
    public partial class GeneralTrackHead : UserControl
    {
        /// <summary>
        /// Header control for a general track; it only loads its XAML layout.
        /// </summary>
        public GeneralTrackHead()
        {
            InitializeComponent();
        }
    }
}

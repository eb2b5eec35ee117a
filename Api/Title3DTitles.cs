using System.Windows;
using Title3DAdapter;

namespace Api
{
    /// <summary>
    /// Collection of 3D titles.
    /// </summary>
    public class Title3DTitles : System.Collections.ObjectModel.ObservableCollection<Title3DTitleProperty>
    {
    }
}

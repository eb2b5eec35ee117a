namespace System.Windows.Controls
{
    /// <summary>
    /// Only the name of WPF's Image, for type loading in the tests; see the project file.
    /// </summary>
    public class Image
    {
    }
}

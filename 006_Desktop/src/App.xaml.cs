using System.Windows;
using SkinPackage.Controls.ToolTipControl;

namespace Desktop
{
    /// <summary>
    /// The application: merges the skin's strings and opens the main window.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Closing a linked tooltip with its close button turns extended tooltips off; then the
        /// main window opens.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            LinkedToolTipEx.DontAskAgainHandler = () => LinkedToolTipEx.SetExtendedTooltipIsEnabled(false);
            base.OnStartup(e);
            new MainWindow().Show();
        }
    }
}

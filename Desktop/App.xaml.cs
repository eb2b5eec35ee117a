using System.Windows;
using Api;
using SkinPackage.Controls.ToolTipControl;

namespace Desktop
{
    /// <summary>
    /// The application: merges the skin's strings and tooltip style, starts the extenders and opens
    /// the main window.
    /// </summary>
    public partial class App : Application
    {
        private readonly ExtenderManager _extenderManager = new ExtenderManager();

        /// <summary>
        /// Closing a linked tooltip with its close button turns extended tooltips off; the
        /// extenders start, then the main window opens.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            LinkedToolTipEx.DontAskAgainHandler = () => LinkedToolTipEx.SetExtendedTooltipIsEnabled(false);
            base.OnStartup(e);
            _extenderManager.Initialize(true);
            new MainWindow().Show();
        }

        /// <summary>
        /// The extenders shut down in reverse order of their start.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            _extenderManager.Shutdown();
            base.OnExit(e);
        }
    }
}

/*
 * Declares a Popup with a XAML-defined view and keeps one shared instance, built with
 * AllowsTransparency when the type is first used, next to a static ElementType field reachable
 * within the assembly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using SkinPackage.Controls.ToolTipControl.Util;

namespace SkinPackage.Controls.ToolTipControl
{
    public partial class LinkedToolTip : Popup
    {
        internal static Type ElementType;
        internal static LinkedToolTip Instance { get; set; }

        /// <summary>
        /// Loads the popup's view of its ToolTipDataContext.
        /// </summary>
        public LinkedToolTip()
        {
            InitializeComponent();
        }

        static LinkedToolTip()
        {
            Instance = new LinkedToolTip
            {
                AllowsTransparency = true,
            };
        }
    }
}

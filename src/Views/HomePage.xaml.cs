/*
 * WPF user control code-behind that implements IHomePage with a fixed title, false float and close
 * flags, and a menu agent assigned from outside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using ZALRIREN.Framework.Launcher.Services.MenuExecutionService;

namespace ZALRIREN.Framework.Launcher.Views
{
    public partial class HomePage : UserControl, IHomePage
    {
        public string Title { get; } = "工作台";

        /// <summary>
        /// Get-only with no initializer and unset by the constructor, so both flags stay false.
        /// </summary>
        public bool CanFloat { get; }

        public bool CanClose { get; }

        /// <summary>
        /// Null until assigned.
        /// </summary>
        public IMenuAgent? MenuAgent { get; set; }

        public HomePage()
        {
            InitializeComponent();
        }
    }
}

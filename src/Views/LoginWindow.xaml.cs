/*
 * Login window whose only code-behind behaviour is letting the user drag the window by pressing
 * the left mouse button.
 */
using ZALRIREN.Framework.BaseControls;
using System.Windows;
using System.Windows.Input;

namespace ZALRIREN.Framework.Launcher.Views
{
    internal partial class LoginWindow : ZalrirenWindow
    {
        public LoginWindow()
        {
            InitializeComponent();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}

// Stand-in for the product's custom-component context: remembers the container and shows an empty tool box.
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZALRIREN.Framework.Components.Controls.CustomComponents
{
    public class CustomComponentContext
    {
        private Visual _container;

        public static CustomComponentContext Instance { get; } = new CustomComponentContext();

        public Task ResetComponentContainerAsync(Visual container)
        {
            _container = container;
            return Task.CompletedTask;
        }

        public void OpenTooBox()
        {
            new Window { Title = "工具箱", Owner = Application.Current.MainWindow, Width = 240, Height = 360, Content = new ListBox() }.Show();
        }
    }
}

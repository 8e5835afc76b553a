using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.ComponentModel;

namespace ZALRIREN.Framework.Launcher
{
    public partial class DesignApp : Application
    {
    }
}

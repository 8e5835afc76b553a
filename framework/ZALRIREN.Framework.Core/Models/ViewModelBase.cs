/*
 * Base class that raises PropertyChanged for view models.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZALRIREN.Framework.Models
{
    /// <summary>
    /// 视图模型基类
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters can call this with no
        /// argument; an explicit null tells WPF bindings that all properties changed.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

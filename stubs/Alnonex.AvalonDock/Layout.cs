// Stand-in for the AvalonDock docking library: layout model.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Alnonex.AvalonDock.Layout
{
    /// <summary>Root of a docking layout.</summary>
    [ContentProperty("RootPanel")]
    public class LayoutRoot
    {
        public LayoutPanel RootPanel { get; set; }
    }

    /// <summary>Lays out panels and panes side by side.</summary>
    [ContentProperty("Children")]
    public class LayoutPanel
    {
        public Orientation Orientation { get; set; }

        public List<object> Children { get; } = new List<object>();
    }

    /// <summary>Pane of documents, shown as tabs.</summary>
    [ContentProperty("Children")]
    public class LayoutDocumentPane
    {
        public ObservableCollection<LayoutContent> Children { get; } = new ObservableCollection<LayoutContent>();
    }

    /// <summary>Pane of tool contents, shown as tabs.</summary>
    [ContentProperty("Children")]
    public class LayoutAnchorablePane
    {
        public ObservableCollection<LayoutContent> Children { get; } = new ObservableCollection<LayoutContent>();
    }

    /// <summary>One content of a pane.</summary>
    [ContentProperty("Content")]
    public abstract class LayoutContent
    {
        private bool _isActive;
        private bool _isSelected;

        public string Title { get; set; }

        public string ContentId { get; set; }

        public bool CanClose { get; set; } = true;

        /// <summary>
        /// CanFloat is stored but never read here, whereas AvalonDock uses it to allow or block
        /// floating.
        /// </summary>
        public bool CanFloat { get; set; } = true;

        public object Content { get; set; }

        internal ObservableCollection<LayoutContent> Pane { get; set; }

        internal TabItem Tab { get; set; }

        public bool IsActive
        {
            get => _isActive;
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    IsActiveChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    if (Tab != null)
                    {
                        Tab.IsSelected = value;
                    }
                    IsSelectedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler IsActiveChanged;

        public event EventHandler IsSelectedChanged;

        public event EventHandler<CancelEventArgs> Closing;

        public event EventHandler Closed;

        public event EventHandler FloatingPropertiesUpdated;

        public void Close()
        {
            var args = new CancelEventArgs();
            Closing?.Invoke(this, args);
            if (args.Cancel)
            {
                return;
            }
            Pane?.Remove(this);
            Closed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Empty in this stub, whereas AvalonDock's Dock returns floating or hidden content to the
        /// layout.
        /// </summary>
        public void Dock()
        {
        }

        /// <summary>
        /// Only raises FloatingPropertiesUpdated; no floating window is made, unlike AvalonDock's
        /// Float.
        /// </summary>
        public void Float()
        {
            FloatingPropertiesUpdated?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A document.</summary>
    public class LayoutDocument : LayoutContent
    {
    }

    /// <summary>A tool content; not closable by default.</summary>
    public class LayoutAnchorable : LayoutContent
    {
        public LayoutAnchorable()
        {
            CanClose = false;
        }
    }
}

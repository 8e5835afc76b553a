// Stand-in for the AvalonDock docking library: docking manager.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using Alnonex.AvalonDock.Layout;
using Alnonex.AvalonDock.Themes;

namespace Alnonex.AvalonDock
{
    /// <summary>Shows a layout: panels as grids, panes as tab controls.</summary>
    [ContentProperty("Layout")]
    public class DockingManager : Control
    {
        private UIElement _child;
        private LayoutRoot _layout;
        private object _activeContent;

        /// <summary>
        /// Setting Theme has no effect in this stub, unlike AvalonDock, where it loads that theme's
        /// styles.
        /// </summary>
        public Theme Theme { get; set; }

        public LayoutRoot Layout
        {
            get => _layout;
            set
            {
                _layout = value;
                if (_child != null)
                {
                    RemoveVisualChild(_child);
                }
                _child = Build(value.RootPanel);
                AddVisualChild(_child);
                InvalidateMeasure();
            }
        }

        public object ActiveContent
        {
            get => _activeContent;
            set
            {
                if (_activeContent == value)
                {
                    return;
                }
                var previous = _activeContent as LayoutContent;
                _activeContent = value;
                if (previous != null)
                {
                    previous.IsActive = false;
                }
                if (value is LayoutContent content)
                {
                    content.IsSelected = true;
                    content.IsActive = true;
                }
            }
        }

        protected override int VisualChildrenCount => _child == null ? 0 : 1;

        protected override Visual GetVisualChild(int index) => _child;

        private UIElement Build(object element)
        {
            if (element is LayoutPanel panel)
            {
                // Panels become plain grids of equal rows or columns with no splitters, so pane
                // sizes cannot be dragged, unlike in AvalonDock.
                var grid = new Grid();
                foreach (var item in panel.Children)
                {
                    var child = Build(item);
                    if (panel.Orientation == Orientation.Vertical)
                    {
                        Grid.SetRow(child, grid.RowDefinitions.Count);
                        grid.RowDefinitions.Add(new RowDefinition());
                    }
                    else
                    {
                        Grid.SetColumn(child, grid.ColumnDefinitions.Count);
                        grid.ColumnDefinitions.Add(new ColumnDefinition());
                    }
                    grid.Children.Add(child);
                }
                return grid;
            }
            // Panes are bare tab controls with no drag-to-dock and no floating windows, both of
            // which AvalonDock provides.
            var pane = element is LayoutDocumentPane documents ? documents.Children : ((LayoutAnchorablePane)element).Children;
            var tabs = new TabControl();
            tabs.SelectionChanged += (sender, e) =>
            {
                if (e.OriginalSource != tabs)
                {
                    return;
                }
                foreach (TabItem tab in e.RemovedItems)
                {
                    ((LayoutContent)tab.Tag).IsSelected = false;
                }
                foreach (TabItem tab in e.AddedItems)
                {
                    ActiveContent = tab.Tag;
                }
            };
            pane.CollectionChanged += (sender, e) =>
            {
                if (e.OldItems != null)
                {
                    foreach (LayoutContent content in e.OldItems)
                    {
                        if (ActiveContent == content)
                        {
                            ActiveContent = null;
                        }
                        tabs.Items.Remove(content.Tab);
                    }
                }
                if (e.NewItems != null)
                {
                    foreach (LayoutContent content in e.NewItems)
                    {
                        AddTab(tabs, pane, content);
                    }
                }
            };
            foreach (var content in pane)
            {
                AddTab(tabs, pane, content);
            }
            return tabs;
        }

        private static void AddTab(TabControl tabs, ObservableCollection<LayoutContent> pane, LayoutContent content)
        {
            var header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(new TextBlock { Text = content.Title });
            if (content.CanClose)
            {
                var close = new Button { Content = "×", ToolTip = "关闭", Margin = new Thickness(6, 0, 0, 0), Padding = new Thickness(3, 0, 3, 0) };
                close.Click += (sender, e) => content.Close();
                header.Children.Add(close);
            }
            content.Pane = pane;
            content.Tab = new TabItem { Header = header, Content = content.Content, Tag = content };
            tabs.Items.Add(content.Tab);
        }
    }
}

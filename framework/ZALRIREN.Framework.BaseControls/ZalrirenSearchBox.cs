/*
 * A text box with a drop-down list of suggestions. Each text change asks SourceProvider for
 * matches and shows them in a popup below the input. Enter runs Command with the selected or first
 * item, and clicking an item runs it with that item. The popup closes before the command runs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace ZALRIREN.Framework.BaseControls
{
    /// <summary>
    /// 搜索框：输入时向数据源查询，回车或点击执行命令。
    /// </summary>
    public class ZalrirenSearchBox : UserControl
    {
        public static readonly DependencyProperty SourceProviderProperty =
            DependencyProperty.Register(nameof(SourceProvider), typeof(ISourceProvider), typeof(ZalrirenSearchBox));

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(ZalrirenSearchBox));

        public static readonly DependencyProperty ItemTemplateSelectorProperty =
            DependencyProperty.Register(nameof(ItemTemplateSelector), typeof(DataTemplateSelector), typeof(ZalrirenSearchBox));

        /// <summary>
        /// MinWidth keeps the input usable before any width is set, and the list matches the
        /// input's actual width.
        /// </summary>
        private readonly ZalrirenTextBox _input = new ZalrirenTextBox { MinWidth = 200 };
        private readonly ListBox _list = new ListBox { MaxHeight = 400 };
        private readonly Popup _popup;

        public ZalrirenSearchBox()
        {
            // Bound to this control's own property, so changing ItemTemplateSelector later still
            // reaches the list.
            _list.SetBinding(ItemsControl.ItemTemplateSelectorProperty, new Binding(nameof(ItemTemplateSelector)) { Source = this });
            // The list is at least as wide as the input box.
            _list.SetBinding(MinWidthProperty, new Binding(nameof(ActualWidth)) { Source = _input });
            _list.PreviewMouseLeftButtonUp += OnListMouseUp;
            _input.TextChanged += OnTextChanged;
            _input.PreviewKeyDown += OnInputKeyDown;
            // StaysOpen = false closes the popup on a click outside it.
            _popup = new Popup { Child = _list, PlacementTarget = _input, Placement = PlacementMode.Bottom, StaysOpen = false };
            // The popup sits in the grid for its logical parent and placement; it draws in its own
            // layer and takes no layout space.
            Content = new Grid { Children = { _input, _popup } };
        }

        public ISourceProvider SourceProvider
        {
            get => (ISourceProvider)GetValue(SourceProviderProperty);
            set => SetValue(SourceProviderProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public DataTemplateSelector ItemTemplateSelector
        {
            get => (DataTemplateSelector)GetValue(ItemTemplateSelectorProperty);
            set => SetValue(ItemTemplateSelectorProperty, value);
        }

        public void FocusInput()
        {
            _input.Focus();
            _input.SelectAll();
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Without a SourceProvider, ItemsSource becomes null, the list is empty and the popup
            // closes.
            _list.ItemsSource = SourceProvider?.Search(_input.Text);
            // Opens only when there is at least one result, so an empty search hides the list.
            _popup.IsOpen = _list.Items.Count > 0;
        }

        private void OnInputKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Uses the selected item, otherwise the first item, otherwise null, which Run
                // ignores. Marking the key handled stops the text box from processing Enter
                // itself.
                Run(_list.SelectedItem ?? (_list.Items.Count > 0 ? _list.Items[0] : null));
                e.Handled = true;
            }
        }

        private void OnListMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the clicked element to its ListBoxItem; clicks on empty space or the
            // scrollbar find none and are ignored.
            if (ItemsControl.ContainerFromElement(_list, (DependencyObject)e.OriginalSource) is ListBoxItem container)
            {
                // A ListBoxItem's DataContext is the item it shows, so the command receives the
                // data item rather than the container.
                Run(container.DataContext);
            }
        }

        private void Run(object item)
        {
            if (item == null)
            {
                return;
            }
            // Closes even when the command then refuses to run.
            _popup.IsOpen = false;
            // The command runs only if CanExecute returns true for this item; a null Command does
            // nothing.
            if (Command?.CanExecute(item) == true)
            {
                Command.Execute(item);
            }
        }
    }
}

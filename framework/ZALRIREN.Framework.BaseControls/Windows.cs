/*
 * Window types for the framework. ZalrirenWindow takes its style from a resource keyed by its own
 * type. ZalrirenDialog adds a standard button row and an optional dim overlay over the owner's
 * content when first loaded, and removes the overlay on close. ToastFollowWindow is a transparent,
 * non-activating window that keeps its owner's position and size. ZalrirenToast maps windows to
 * such hosts without keeping the windows alive.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ZALRIREN.Framework.BaseControls
{
    /// <summary>
    /// 窗口基类，样式取资源 typeof(ZalrirenWindow)。
    /// </summary>
    public class ZalrirenWindow : Window
    {
        public ZalrirenWindow()
        {
            // The resource key is the Type object typeof(ZalrirenWindow), so derived dialogs also
            // resolve this same style.
            SetResourceReference(StyleProperty, typeof(ZalrirenWindow));
        }
    }

    /// <summary>
    /// 对话框：可选的标准按钮行与遮罩。
    /// </summary>
    public class ZalrirenDialog : ZalrirenWindow
    {
        /// <summary>
        /// Nullable so "never set" differs from Buttons.OK, the enum's zero value. The Buttons
        /// getter reports OK when unset, but only a set value adds a button row.
        /// </summary>
        private Buttons? _buttons;
        private Adorner _mask;

        public ZalrirenDialog()
        {
            // The dialog sizes itself to its content, including the button row added later.
            SizeToContent = SizeToContent.WidthAndHeight;
            Loaded += OnDialogLoaded;
        }

        public Buttons Buttons
        {
            get => _buttons.GetValueOrDefault();
            set => _buttons = value;
        }

        public bool ShowMask { get; set; }

        protected override void OnClosed(EventArgs e)
        {
            if (_mask != null)
            {
                // Removes the overlay from the owner's adorner layer so the owner does not stay
                // dimmed after the dialog closes.
                AdornerLayer.GetAdornerLayer(_mask.AdornedElement)?.Remove(_mask);
            }
            base.OnClosed(e);
        }

        private void OnDialogLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes first, so a later Loaded event does not add a second button row or
            // overlay.
            Loaded -= OnDialogLoaded;
            if (_buttons != null)
            {
                AddButtonRow(_buttons.Value);
            }
            // Falls back to the main window when there is no Owner. The overlay is skipped when
            // this dialog is itself that window or the window's content is not a UIElement.
            var owner = Owner ?? Application.Current.MainWindow;
            if (ShowMask && owner != this && owner?.Content is UIElement element)
            {
                _mask = new MaskAdorner(element);
                // If the element has no adorner layer, the overlay is created but never shown, and
                // OnClosed finds no layer to remove it from.
                AdornerLayer.GetAdornerLayer(element)?.Add(_mask);
            }
        }

        /// <summary>
        /// Close gives one close button with result false. OK gives one confirm button with result
        /// true, and OKCancel adds a cancel button with result false after it.
        /// </summary>
        private void AddButtonRow(Buttons buttons)
        {
            var row = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            if (buttons == Buttons.Close)
            {
                row.Children.Add(CreateButton("关闭", false));
            }
            else
            {
                row.Children.Add(CreateButton("确定", true));
                if (buttons == Buttons.OKCancel)
                {
                    row.Children.Add(CreateButton("取消", false));
                }
            }
            var content = Content;
            // The original content is detached first, because an element can have only one logical
            // parent and must be free before it is placed in the ContentPresenter.
            Content = null;
            DockPanel.SetDock(row, Dock.Bottom);
            // The row is docked at the bottom. As the last child, the presenter fills the
            // remaining space under DockPanel's default LastChildFill.
            Content = new DockPanel { Children = { row, new ContentPresenter { Content = content } } };
        }

        private ZalrirenButton CreateButton(string caption, bool result)
        {
            var button = new ZalrirenButton { Content = caption, MinWidth = 75, Margin = new Thickness(8) };
            // Setting DialogResult closes a window shown with ShowDialog; in a window opened with
            // Show, WPF throws InvalidOperationException.
            button.Click += (sender, e) => DialogResult = result;
            return button;
        }

        private sealed class MaskAdorner : Adorner
        {
            /// <summary>
            /// Black at alpha 128 of 255, so the owner's content shows through at about half
            /// strength.
            /// </summary>
            private static readonly Brush _brush = new SolidColorBrush(Color.FromArgb(128, 0, 0, 0));

            public MaskAdorner(UIElement element) : base(element)
            {
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                // Covers exactly the adorned element's rendered area.
                drawingContext.DrawRectangle(_brush, null, new Rect(AdornedElement.RenderSize));
            }
        }
    }

    /// <summary>
    /// 跟随所属窗口位置与大小的透明提示宿主窗口。
    /// </summary>
    public class ToastFollowWindow : Window
    {
        /// <summary>
        /// A borderless, transparent, non-activating window outside the taskbar. Its panel is
        /// aligned bottom-right, so added children stack in the owner's lower-right corner.
        /// </summary>
        public ToastFollowWindow(Window owner)
        {
            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            Background = Brushes.Transparent;
            ShowInTaskbar = false;
            ShowActivated = false;
            Owner = owner;
            Content = new StackPanel { HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Bottom };
            // The handlers keep the window aligned whenever the owner moves or resizes; the
            // Follow() call below sets the initial position.
            owner.LocationChanged += (sender, e) => Follow();
            owner.SizeChanged += (sender, e) => Follow();
            Follow();
        }

        private void Follow()
        {
            // Reads the owner's current position and actual size each time, so the two windows
            // stay the same size.
            Left = Owner.Left;
            Top = Owner.Top;
            Width = Owner.ActualWidth;
            Height = Owner.ActualHeight;
        }
    }

    /// <summary>
    /// 每个窗口的提示宿主。
    /// </summary>
    public static class ZalrirenToast
    {
        /// <summary>
        /// A ConditionalWeakTable holds no strong reference to the window, so an entry disappears
        /// once its window is collected.
        /// </summary>
        private static readonly ConditionalWeakTable<Window, ToastFollowWindow> _hosts = new ConditionalWeakTable<Window, ToastFollowWindow>();

        public static void SetToastHost(Window window, ToastFollowWindow host)
        {
            // Replaces any host already registered for the window.
            _hosts.AddOrUpdate(window, host);
        }
    }
}

namespace ZALRIREN.Framework.BaseControls.Windows
{
    /// <summary>
    /// 颜色资源键。
    /// </summary>
    public static class ZalrirenColors
    {
        /// <summary>
        /// A resource key string, used with resource lookups rather than as a colour value.
        /// </summary>
        public const string WindowBack = "ZalrirenColors.WindowBack";
    }
}

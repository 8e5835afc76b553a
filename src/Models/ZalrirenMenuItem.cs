/*
 * Wraps a menu record as a quick-search entry. The constructor wraps the whole child tree
 * recursively, and matching and display text both read the menu name. Execute forwards to a menu
 * agent that SetExecuteAgent must supply first. Changing the star state raises PropertyChanged so
 * bound views refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using ZALRIREN.Framework.BaseControls;
using ZALRIREN.Framework.BaseControls.Media;
using ZALRIREN.Framework.Core.Annotations;
using ZALRIREN.Framework.Launcher.Services.MenuExecutionService;
using ZALRIREN.Framework.Launcher.Services.QuickSearchService;
using ZALRIREN.Framework.Models;

namespace ZALRIREN.Framework.Launcher.Models
{
    public sealed class ZalrirenMenuItem : IFlattenMenuItem, IQuickSearchable, IHighlightTextSource, INotifyPropertyChanged
    {
        private bool _isStared;
        private static ResourceDictionary _resource;
        private IMenuAgent _executeAgent;
        public ZalrirenMenuItem(MenuItem item)
        {
            // Each wrapper gets a fresh Guid, so two wrappers of the same menu differ here, and
            // EqualsTo compares menu_id instead.
            InternalId = Guid.NewGuid();
            Item = item;

            if (item.children != null)
            {
                // This recurses into every child, so the full subtree is wrapped at construction.
                // Children stays null when the record has no children.
                Children = item.children.Select(child => new ZalrirenMenuItem(child)).ToList();
            }
        }

        public Guid InternalId { get; set; }

        public MenuItem Item { get; }

        public string MenuId => Item.menu_code;

        public string MenuTitle => Item.menu_name;

        public string MenuIcon => Item.menu_icon;

        public IEnumerable<IFlattenMenuItem> Children { get; }

        public bool IsStared
        {
            get => _isStared;
            set
            {
                // Skipping unchanged values keeps PropertyChanged from firing when the same star
                // state is set again.
                if (_isStared != value)
                {
                    _isStared = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool Match(string pattern)
        {
            if(string.IsNullOrEmpty(Item?.menu_name)) return false;
            // First a case-insensitive substring test on the name, so the pattern "ab" matches a
            // name containing "AB".
            if (Item.menu_name.IndexOf(pattern, StringComparison.InvariantCultureIgnoreCase) != -1) return true;
            // Then it falls back to the head characters that ChineseUtil.GetHeadChar derives from
            // the name, compared in lower case. This lets a pattern match them even when the name
            // itself lacks it.
            var headChars = ChineseUtil.GetHeadChar(Item.menu_name);
            if (headChars != null && headChars.ToLower().Contains(pattern.ToLower())) return true;
            return false;
        }

        public bool EqualsTo(IQuickSearchable other)
        {
            if (other is ZalrirenMenuItem otherMenuItem)
            {
                // Two wrappers whose Item is null, or whose menu_id values are equal, count as
                // equal. Any other IQuickSearchable type never matches.
                return Item?.menu_id == otherMenuItem.Item?.menu_id;
            }
            return false;
        }

        public string GetDisplayText()
        {
            return Item?.menu_name;
        }

        public void Execute()
        {
            // Execute cannot run until SetExecuteAgent has supplied an agent.
            if (_executeAgent == null)
                throw new Exception("IMenuAgent not set yet. Can not execute the menu");
            _executeAgent.ExecuteMenu(Item);
        }

        /// <summary>
        /// 用于展示菜单项的 Template
        /// </summary>
        /// <returns></returns>
        public DataTemplate GetDataTemplate()
        {
            // The dictionary is static and loaded on the first call, so all items share one load.
            // The indexer gives null if the entry is not a DataTemplate.
            if (_resource == null)
            {
                _resource = new ResourceDictionary() { Source = new Uri("ZALRIREN.Framework.Launcher;component/Services/QuickSearchService/SearchForMenu/MenuQuickSearchItemTemplate.xaml", UriKind.RelativeOrAbsolute) };
            }
            return _resource["QuickSearchSearchBoxSelectorItemTemplate"] as DataTemplate;
        }

        string IHighlightTextSource.GetText(object item)
        {
            return Item?.menu_name;
        }

        internal void SetExecuteAgent(IMenuAgent agent)
        {
            _executeAgent = agent;
        }
        #region INotifyPropertyChanged Support

        public event PropertyChangedEventHandler PropertyChanged;
        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}

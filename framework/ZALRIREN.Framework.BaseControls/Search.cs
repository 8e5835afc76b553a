/*
 * Contracts for the search box. SourceProvider<T> runs a query through Filter, removes duplicates
 * with AreEqual, and caches the text and result. When the next text extends the previous one, it
 * filters the cached result instead of the full source. The formatter, menu-item and highlight
 * interfaces give other controls typed access to item text.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZALRIREN.Framework.BaseControls
{
    /// <summary>
    /// 搜索框的数据源。
    /// </summary>
    public interface ISourceProvider
    {
        IEnumerable Search(string text);
    }

    /// <summary>
    /// 搜索数据源：输入延长时在上次结果中继续筛选。
    /// </summary>
    public abstract class SourceProvider<T> : ISourceProvider
    {
        /// <summary>
        /// Text and deduplicated result of the previous successful search; both are reset when
        /// Filter returns null.
        /// </summary>
        private string _lastText;
        private List<T> _lastResult;

        public abstract StringComparison StringComparison { get; set; }

        public abstract bool SupportPinyinInitials { get; set; }

        public abstract ISearchItemFormatter Formatter { get; }

        public IEnumerable Search(string text)
        {
            // Typing "ab" after "a" re-filters the previous result, because "ab" starts with "a"
            // under StringComparison. Deleting back to "a" does not start with "ab", so the full
            // Filter runs.
            var found = _lastResult != null && text.StartsWith(_lastText, StringComparison)
                ? Filter(text, _lastResult)
                : Filter(text);
            var result = new List<T>();
            // A null from Filter clears the cache so the next search starts from the full source,
            // and an empty list is returned.
            if (found == null)
            {
                _lastText = null;
                _lastResult = null;
                return result;
            }
            // Keeps the first of any items AreEqual matches and preserves their order; each item
            // is compared with every item already kept.
            foreach (var item in found)
            {
                if (!result.Exists(existing => AreEqual(existing, item)))
                {
                    result.Add(item);
                }
            }
            _lastText = text;
            _lastResult = result;
            return result;
        }

        protected abstract IEnumerable<T> Filter(string text);

        /// <summary>
        /// The second argument is the previous, already deduplicated result to narrow down.
        /// </summary>
        protected abstract IEnumerable<T> Filter(string text, IEnumerable<T> exists);

        protected abstract bool AreEqual(T item, T comparedItem);
    }

    /// <summary>
    /// 搜索项的文本格式化。
    /// </summary>
    public interface ISearchItemFormatter
    {
        string GetSearchText(object item);

        string GetDisplayText(object item);

        string GetItemText(object item);
    }

    /// <summary>
    /// 强类型的搜索项格式化。
    /// </summary>
    public abstract class SearchItemFormatter<T> : ISearchItemFormatter
    {
        protected abstract string GetSearchText(T item);

        protected abstract string GetDisplayText(T item);

        protected abstract string GetItemText(T item);

        /// <summary>
        /// The explicit implementations cast object to T, so an item of another type throws
        /// InvalidCastException.
        /// </summary>
        string ISearchItemFormatter.GetSearchText(object item) => GetSearchText((T)item);

        string ISearchItemFormatter.GetDisplayText(object item) => GetDisplayText((T)item);

        string ISearchItemFormatter.GetItemText(object item) => GetItemText((T)item);
    }

    /// <summary>
    /// 可展开为树的菜单项。
    /// </summary>
    public interface IFlattenMenuItem
    {
        string MenuId { get; }

        IEnumerable<IFlattenMenuItem> Children { get; }

        bool IsStared { get; set; }
    }

    /// <summary>
    /// 提供需要高亮的文本。
    /// </summary>
    public interface IHighlightTextSource
    {
        string GetText(object item);
    }
}

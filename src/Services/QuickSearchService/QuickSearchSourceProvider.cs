using ZALRIREN.Framework.BaseControls;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALRIREN.Framework.Launcher.Services.QuickSearchService
{
    public class QuickSearchSourceProvider : SourceProvider<IQuickSearchable>
    {
        /// <summary>
        /// The same list instance the service changes under its lock; filtering here reads it
        /// under that lock too.
        /// </summary>
        private readonly IReadOnlyList<IQuickSearchable> _items;
        private readonly object _lock;

        public override StringComparison StringComparison { get; set; } = StringComparison.InvariantCultureIgnoreCase;
        public override bool SupportPinyinInitials { get; set; } = true;

        public QuickSearchSourceProvider(IReadOnlyList<IQuickSearchable> items, ISearchItemFormatter formatter, object syncRoot)
        {
            _items = items;
            _lock = syncRoot;
            Formatter = formatter;
        }

        public override ISearchItemFormatter Formatter { get; }

        /// <summary>
        /// Empty text returns null rather than all items. The matches are copied under the lock,
        /// so registrations from other threads do not change them while they are read.
        /// </summary>
        protected override IEnumerable<IQuickSearchable> Filter(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            lock (_lock)
            {
                return _items.Where(item => item.Match(text)).ToArray();
            }
        }

        /// <summary>
        /// Narrows a previous result set as the user types further.
        /// </summary>
        protected override IEnumerable<IQuickSearchable> Filter(string text, IEnumerable<IQuickSearchable> exists)
        {
            return exists.Where(item => item.Match(text));
        }

        protected override bool AreEqual(IQuickSearchable item, IQuickSearchable comparedItem)
        {
            // Two nulls count as equal; otherwise equality is decided by the item itself.
            if (item == null && comparedItem == null)
            {
                return true;
            }
            if (item == null || comparedItem == null)
            {
                return false;
            }
            return item.EqualsTo(comparedItem);
        }
    }
}

/*
 * Keeps the registry of quick-search items and builds the formatter and source provider used to
 * search them. Registering, removing and copying out items all take one lock object. The same list
 * and lock are passed to the source provider, so its filtering reads the list under that lock too.
 */
using ZALRIREN.Framework.BaseControls;
using System.Collections.Generic;
using System.Linq;

namespace ZALRIREN.Framework.Launcher.Services.QuickSearchService
{
    public class QuickSearchService : IQuickSearchService
    {
        private readonly object _lock = new object();

        private readonly List<IQuickSearchable> _items = new List<IQuickSearchable>();

        public QuickSearchService()
        {
            Formatter = new QuickSearchItemFormatter();
            // The formatter must exist first because the provider is constructed with it.
            SourceProvider = new QuickSearchSourceProvider(_items, Formatter, _lock);
        }

        public ISourceProvider SourceProvider { get; }

        public ISearchItemFormatter Formatter { get; }

        public void RegisterSource(IQuickSearchable item)
        {
            lock (_lock)
            {
                _items.Add(item);
            }
        }

        public void RegisterSource(IEnumerable<IQuickSearchable> items)
        {
            lock (_lock)
            {
                _items.AddRange(items);
            }
        }

        public void UnregisterSource(IQuickSearchable item)
        {
            lock (_lock)
            {
                // List.Remove takes out only the first equal entry, so an item registered twice
                // stays listed once after one removal.
                _items.Remove(item);
            }
        }

        public void UnregisterSource(IEnumerable<IQuickSearchable> items)
        {
            lock (_lock)
            {
                foreach (var item in items)
                {
                    _items.Remove(item);
                }
            }
        }

        public IEnumerable<IQuickSearchable> GetAll()
        {
            lock (_lock)
            {
                // Returns a copy, so callers can enumerate it while other threads register or
                // remove items.
                return _items.ToArray();
            }
        }
    }
}

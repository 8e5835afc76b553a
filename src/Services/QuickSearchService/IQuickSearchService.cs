/*
 * Declares a registry of quick-searchable entries, with single and bulk register and unregister
 * calls and GetAll to read them back, plus a source provider and a formatter.
 */
using System.Collections.Generic;
using ZALRIREN.Framework.BaseControls;

namespace ZALRIREN.Framework.Launcher.Services.QuickSearchService
{
    public interface IQuickSearchService
    {
        ISourceProvider SourceProvider { get; }
        ISearchItemFormatter Formatter { get; }

        void RegisterSource(IQuickSearchable item);
        void RegisterSource(IEnumerable<IQuickSearchable> items);
        void UnregisterSource(IQuickSearchable item);
        void UnregisterSource(IEnumerable<IQuickSearchable> items);
        IEnumerable<IQuickSearchable> GetAll();
    }
}

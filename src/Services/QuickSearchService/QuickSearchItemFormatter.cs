/*
 * Search text for quick-search items comes from each item's own GetDisplayText. The display text
 * and item text overrides return null.
 */
using ZALRIREN.Framework.BaseControls;

namespace ZALRIREN.Framework.Launcher.Services.QuickSearchService
{
    public class QuickSearchItemFormatter: SearchItemFormatter<IQuickSearchable>
    {
        protected override string GetSearchText(IQuickSearchable item)
        {
            return item.GetDisplayText();
        }

        protected override string GetDisplayText(IQuickSearchable item)
        {
            return null;
        }

        protected override string GetItemText(IQuickSearchable item)
        {
            return null;
        }
    }
}

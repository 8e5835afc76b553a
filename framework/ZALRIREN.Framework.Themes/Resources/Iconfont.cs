/*
 * Named single-character string constants for glyphs of an icon font. Each one shows its icon only
 * when rendered with that font.
 */
namespace ZALRIREN.Framework.Themes.Resources
{
    /// <summary>
    /// 图标字体字形（占位）。
    /// </summary>
    public static class Iconfont
    {
        public const string caidan_dingdanguanli = "\ue601";
        public const string caidanshouqi = "\ue602";
        public const string caidan_jiaoyi = "\ue603";
        public const string caidan_hangqing = "\ue604";
        public const string caidan_chaxun = "\ue605";
        public const string caidan_shezhi = "\ue606";
    }
}

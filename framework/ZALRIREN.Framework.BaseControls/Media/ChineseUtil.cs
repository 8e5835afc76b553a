/*
 * Builds a lowercase initials string for text. ASCII letters and digits are kept, other ASCII is
 * dropped, and each other character is encoded as GB2312 and its two-byte code is matched against
 * an ascending table of lower bounds. The index of the last bound that does not exceed the code
 * selects a letter from Letters.
 */
using System;
using System.Text;

namespace ZALRIREN.Framework.BaseControls.Media
{
    /// <summary>
    /// 汉字拼音首字母（GB2312 一级汉字区间）。
    /// </summary>
    public static class ChineseUtil
    {
        /// <summary>
        /// Holds 23 letters, one per entry of _bounds, so an index into the table is also an index
        /// into this string.
        /// </summary>
        private const string Letters = "abcdefghjklmnopqrstwxyz";

        private static readonly int[] _bounds =
        {
            0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7, 0xBFA6, 0xC0AC, 0xC2E8,
            0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1
        };

        /// <summary>
        /// Created during type initialization, so the code-page provider is registered before any
        /// call to GetHeadChar.
        /// </summary>
        private static readonly Encoding _gb2312 = CreateEncoding();

        public static string GetHeadChar(string text)
        {
            var builder = new StringBuilder();
            // A null text throws NullReferenceException here.
            foreach (var c in text)
            {
                if (c < 128)
                {
                    if (char.IsLetterOrDigit(c))
                    {
                        builder.Append(char.ToLowerInvariant(c));
                    }
                    continue;
                }
                var bytes = _gb2312.GetBytes(c.ToString());
                // A character that does not encode to exactly two bytes gets code 0, which is
                // below _bounds[0] and is skipped.
                var code = bytes.Length == 2 ? bytes[0] << 8 | bytes[1] : 0;
                if (code < _bounds[0] || code > 0xD7F9)
                {
                    continue;
                }
                // Example: a code equal to _bounds[1] makes FindLastIndex return 1, which appends
                // 'b'. A code between _bounds[1] and _bounds[2] also gives 1.
                builder.Append(Letters[Array.FindLastIndex(_bounds, bound => bound <= code)]);
            }
            return builder.ToString();
        }

        private static Encoding CreateEncoding()
        {
            // On .NET Core, GB2312 is only available after the code-pages provider is registered;
            // without it GetEncoding throws.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Encoding.GetEncoding("GB2312");
        }
    }
}

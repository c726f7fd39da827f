/*
 * Matches a colon-separated permission name against a pattern of alternatives joined by | or
 * requirements joined by &. It compares segment by segment, with * matching exactly one segment.
 */
using System;

namespace Sysato.AspNetCore.Authorization
{
    public class PermissionUtil
    {
        public static bool TestPermission(string input, string pattern)
        {
            // An empty or whitespace pattern means no restriction and always passes.
            if (string.IsNullOrWhiteSpace(pattern))
            {
                return true;
            }

            pattern = pattern.Trim();

            // Without &, the pattern is an OR list. If any & appears, it is split only on &, so in
            // "a&b|c" the item "b|c" is compared as written. Only the whole pattern is trimmed, so
            // a space next to | or & stays inside its item.
            if (pattern.IndexOf("&", StringComparison.OrdinalIgnoreCase) < 0)
            {
                var orArray = pattern.Split("|");
                foreach (var orItem in orArray)
                {
                    if (TestPermissionUtil(input, orItem))
                    {
                        return true;
                    }
                }

                return false;
            }
            else
            {
                var andArray = pattern.Split("&");
                foreach (var andItem in andArray)
                {
                    if (!TestPermissionUtil(input, andItem))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        private static bool TestPermissionUtil(string input, string pattern)
        {
            // Both sides are lowercased, so matching ignores case; input must not be null.
            pattern = pattern.ToLowerInvariant();
            input = input.ToLowerInvariant();

            // 匹配 A:B:C
            string[] inputArray = input.Split(":");
            var patternArray = pattern.Split(":");
            // Segment counts must be equal: input "order:edit" matches "order:*" but not
            // "order:*:x" or "order".
            if (patternArray.Length != inputArray.Length)
            {
                return false;
            }
            for (int i = 0; i < inputArray.Length; i++)
            {
                if (patternArray[i] != "*" && inputArray[i] != patternArray[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}

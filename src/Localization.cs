/*
 * Reads the table lazily on the first GetString and keeps it in a static dictionary for all later
 * calls. Lookups never fail, since a missing key gives back the key itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 字符串表：资源 "Localization" 每行 "键\t文本"，文本里的 {n} 由调用者填入。
/// </summary>
public class Localization
{
    private static Dictionary<string, string> _strings;

    public static string GetString(string key)
    {
        if (_strings == null)
        {
            TextAsset table = ResourceMgr.Load("Localization") as TextAsset;
            if (table == null)
            {
                Debug.LogError("Localization table missing");
                // _strings stays null here, so the next call tries loading again.
                return key;
            }
            _strings = new Dictionary<string, string>();
            foreach (string line in table.text.Split('\n'))
            {
                string[] pair = line.TrimEnd('\r').Split('\t');
                // Lines with no tab or with more than one tab are skipped, as is an empty last
                // line.
                if (pair.Length == 2)
                {
                    // A later line with the same key wins. The two characters backslash and n
                    // become a real newline, so a stored text of b, backslash, n, c reads as b,
                    // newline, c.
                    _strings[pair[0]] = pair[1].Replace("\\n", "\n");
                }
            }
        }
        string text;
        return _strings.TryGetValue(key, out text) ? text : key;
    }
}

/*
 * Static helpers shared across the game: parsing key=value query strings, walking and clearing
 * transform hierarchies, playing legacy Animation clips, shortening big numbers through localized
 * formats, and logging start-up platform info. The query parser is how other code reads the
 * Settings text asset and the update server's version page.
 */
using System;
using UnityEngine;

namespace Assets.Core.Helper
{
    /// <summary>
    /// 通用辅助函数
    /// </summary>
    public class DRAVEVANHelper
    {
        public static float fLastGCTime = 0f;          // 上次回收内存的时间
        public static bool nIOSVersion70 = false;       // iOS 7.0 及以上
        public static bool LowMemWaring = false;        // 系统发出内存不足警告

        // 启动信息
        public static void PostStartGameInfo()
        {
            Debug.Log("StartGame platform=" + Application.platform + " os=" + SystemInfo.operatingSystem + " ios70=" + nIOSVersion70);
        }

        /// <summary>
        /// 从 "a=1&amp;b=2" 形式的字符串中取出 key 的值（已解码），没有时返回空串。
        /// </summary>
        public static string ParseUrlParaByKey(string url, string key)
        {
            // Only text after the first '?' is parsed; with no '?' IndexOf gives -1, so the start
            // becomes 0 and the whole string is parsed.
            string query = url.Substring(url.IndexOf('?') + 1);
            foreach (string pair in query.Split('&'))
            {
                int eq = pair.IndexOf('=');
                // eq > 0 skips pairs with no '=' or an empty name; keys and values are trimmed,
                // and the first matching pair wins, so in "a=1&a=2" key a gives "1".
                if (eq > 0 && pair.Substring(0, eq).Trim() == key)
                {
                    return Uri.UnescapeDataString(pair.Substring(eq + 1).Trim());
                }
            }
            return string.Empty;
        }

        // 设置自己和所有子节点的层
        public static void SetLayer(GameObject obj, int layer)
        {
            obj.layer = layer;
            // Recurses into every descendant, so the whole subtree ends up on the same layer.
            for (int i = 0; i < obj.transform.childCount; ++i)
            {
                SetLayer(obj.transform.GetChild(i).gameObject, layer);
            }
        }

        // 立即删除所有子节点
        public static void ClearChildren(Transform tf)
        {
            while (tf.childCount > 0)
            {
                // DestroyImmediate removes the child at once, so childCount shrinks on each pass;
                // a deferred Destroy would leave childCount unchanged and this loop would never
                // end.
                UnityEngine.Object.DestroyImmediate(tf.GetChild(0).gameObject);
            }
        }

        /// <summary>
        /// 播放动作：crossFade 时淡入，否则直接播放；restart 时从头开始。没有这个动作时返回 false。
        /// </summary>
        public static bool DoAction(Animation anim, string action, bool crossFade, bool restart)
        {
            if (anim == null || anim[action] == null)
            {
                return false;
            }
            if (restart)
            {
                // Rewinding happens before play, so a clip that is already playing restarts from
                // its first frame.
                anim[action].time = 0f;
            }
            if (crossFade)
            {
                anim.CrossFade(action);
            }
            else
            {
                anim.Play(action);
            }
            return true;
        }

        // 按名字深度优先查找子节点（不含自己）
        public static Transform GetChildRecursively(GameObject root, string name)
        {
            for (int i = 0; i < root.transform.childCount; ++i)
            {
                Transform child = root.transform.GetChild(i);
                // Each child is checked before its own subtree, and children are visited in index
                // order, so the first match in that order is returned.
                if (child.name == name)
                {
                    return child;
                }
                Transform found = GetChildRecursively(child.gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // 大数字缩写：十万以上以万为单位，亿以上以亿为单位
        public static string ShortenNumberString(uint number)
        {
            if (number >= 100000000)
            {
                // Integer division drops the remainder: 250000000 gives 2 and 123456 gives 12,
                // passed as the argument of the localized format. Numbers from 100000 up use the
                // ten-thousand unit, so 100000 shows as 10.
                return string.Format(Localization.GetString("num_hundred_million"), number / 100000000);
            }
            if (number >= 100000)
            {
                return string.Format(Localization.GetString("num_ten_thousand"), number / 10000);
            }
            return number.ToString();
        }
    }
}

/*
 * Checks whether the player runs on iOS with major version 7 or later by reading the first number
 * in the operating system string.
 */
using UnityEngine;

namespace Assets.Core.Helper
{
    // 设备信息
    public class GetDeviceInfo
    {
        /// <summary>
        /// iPhone 上系统版本是否为 7.0 及以上，例如 "iPhone OS 7.0.4"。
        /// </summary>
        public static bool IsOsVersion70()
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
                return false;
            }
            string os = SystemInfo.operatingSystem;
            int start = os.IndexOfAny("0123456789".ToCharArray());
            int major;
            // For "iPhone OS 7.0.4" parsing starts at "7.0.4" and takes "7"; a string with no
            // digit returns false.
            return start >= 0 && int.TryParse(os.Substring(start).Split('.')[0], out major) && major >= 7;
        }
    }
}

// Stand-in for the Java side of the Android bridge: the device helper class
// cn.lordabex.fod.device.DeviceHelper. It records each call; the device itself is not reached.
using System;
using System.Collections.Generic;
using System.IO;

namespace cn.lordabex.fod.device
{
    public class DeviceHelper
    {
        public static readonly List<string> Calls = new List<string>();
        public static object Activity;

        public static void Init(object activity) { Activity = activity; Record("Init"); }
        public static string GetSavePath() { Record("GetSavePath"); return Path.Combine(Path.GetTempPath(), "device-download"); }
        public static void Chmod(string path) { Record("Chmod " + path); }
        public static void Install(string path) { Record("Install " + path); }

        private static void Record(string call)
        {
            Calls.Add(call);
            Console.WriteLine("[Java DeviceHelper] " + call);
        }
    }
}

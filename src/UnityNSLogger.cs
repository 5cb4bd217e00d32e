/*
 * Writes through Debug.Log under a fixed prefix.
 */
using UnityEngine;

/// <summary>
/// 原生日志：写到设备日志（NSLog/logcat），这里经由引擎日志输出。
/// </summary>
public class UnityNSLogger
{
    public static void Log(string msg)
    {
        Debug.Log("[NSLog] " + msg);
    }
}

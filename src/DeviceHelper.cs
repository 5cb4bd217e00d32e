/*
 * Static wrapper around an Android Java helper class reached through AndroidJavaClass. Outside the
 * macOS and Windows editors, Init creates the class handles once and passes the current activity
 * to the Java side. The other methods then call static Java methods on it. On a device, Init must
 * run before GetSavePath, Chmod or Install, because the class handle is only set there. In those
 * editors, GetSavePath falls back to persistentDataPath and the other calls do nothing.
 */
using UnityEngine;

/// <summary>
/// Android设备相关辅助类
/// </summary>
public class DeviceHelper
{
    private static AndroidJavaClass agent;
    private static AndroidJavaClass unityClass;
    private static string JAVA_CLASS = "cn.lordabex.fod.device.DeviceHelper";
    private static string UNTIFY_CLASS = "com.unity3d.player.UnityPlayer";


    static public void Init()
    {
        // Only the two editors are excluded, so every other platform takes the Java path.
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
        {
            // The handles are created once and reused on later Init calls.
            if (agent == null)
            {
                agent = new AndroidJavaClass(JAVA_CLASS);
            }

            if(unityClass == null)
            {
                unityClass = new AndroidJavaClass(UNTIFY_CLASS);
            }

            // The current activity is read from UnityPlayer on every Init and handed to the Java
            // Init.
            AndroidJavaObject jo = unityClass.GetStatic<AndroidJavaObject>("currentActivity");

            agent.CallStatic("Init", new object[] { jo});
        }
    }
    /// <summary>
    /// 获取安装包下载路径
    /// </summary>
    /// <returns></returns>
    static public string GetSavePath()
    {
        string path = string.Empty;
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
        {
            // Uses the handle set by Init, so Init must have run first.
            path = agent.CallStatic<string>("GetSavePath");
        }
        else
        {
            path = Application.persistentDataPath;
        }
        return path;
    }

    /// <summary>
    /// 赋予可执行权限
    /// </summary>
    /// <param name="strPkgPath"></param>
    static public void Chmod(string strPkgPath)
    {
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
        {
            // Passes the package path to the Java Chmod method; in the editors nothing happens.
            agent.CallStatic("Chmod", new object[] { strPkgPath });
        }

    }
    /// <summary>
    /// 安装app文件
    /// </summary>
    /// <param name="strPkgPath"></param>
    static public void Install(string strPkgPath)
    {
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
        {
            // Passes the package path to the Java Install method; in the editors nothing happens.
            agent.CallStatic("Install", new object[] { strPkgPath });
        }
    }
}

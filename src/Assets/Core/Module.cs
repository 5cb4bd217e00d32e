/*
 * Lazily creates one shared T with its parameterless constructor on the first Instance read. If
 * that constructor throws, _instance stays null and the next read tries again.
 */
namespace Assets.Core
{
    /// <summary>
    /// 模块基类：每个模块和管理器的单例，第一次使用时创建，Module&lt;X&gt;.Instance 与 X.Instance 是同一个对象。
    /// </summary>
    public class Module<T> where T : class, new()
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T();
                }
                return _instance;
            }
        }
    }
}

/*
 * Caches one controller per short class name, and the generic and string lookups share that cache,
 * so GetControler<MainUIControler>() and GetControler("MainUIControler") return the same object.
 */
using System;
using System.Collections.Generic;
using Scripts.Com.Game.Module;

namespace Scripts.Com.Game
{
    /// <summary>
    /// 控制器门面：每种控制器只有一个实例，第一次取用时创建，按类名登记
    /// </summary>
    public class AppFacde
    {
        public static AppFacde instance = new AppFacde();

        private Dictionary<string, IBaseControler> controlers = new Dictionary<string, IBaseControler>();

        public void Init()
        {
            // After this, every lookup builds a new controller; ones handed out earlier are no
            // longer returned.
            controlers.Clear();
        }

        public T GetControler<T>() where T : class, IBaseControler, new()
        {
            IBaseControler controler;
            if (!controlers.TryGetValue(typeof(T).Name, out controler))
            {
                controler = new T();
                controlers.Add(typeof(T).Name, controler);
            }
            return (T)controler;
        }

        /// <summary>
        /// 按类名取控制器（小游戏按配置表中的类名打开）
        /// </summary>
        public IBaseControler GetControler(string className)
        {
            IBaseControler controler;
            if (!controlers.TryGetValue(className, out controler))
            {
                // Scans the assembly containing AppFacde for a concrete IBaseControler class with
                // this short name. On a miss it returns null and caches nothing, so the next call
                // scans again.
                Type type = Array.Find(typeof(AppFacde).Assembly.GetTypes(),
                    t => t.Name == className && typeof(IBaseControler).IsAssignableFrom(t) && !t.IsAbstract);
                if (type == null)
                {
                    UnityEngine.Debug.LogError("没有控制器 " + className);
                    return null;
                }
                controler = (IBaseControler)Activator.CreateInstance(type);
                controlers.Add(className, controler);
            }
            return controler;
        }
    }
}

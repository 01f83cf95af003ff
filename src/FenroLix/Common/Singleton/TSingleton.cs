/*
 * Creates one shared T on the first read of Instance via reflection, with private constructors
 * allowed, then returns it; the null check repeated inside the lock stops two threads that both
 * saw null from each creating one.
 */
using System;

namespace FenroLix.Common.Singleton
{
    /// <summary>
    /// 普通单例基类, 第一次访问Instance时创建(子类的构造函数是私有的)
    /// </summary>
    public class TSingleton<T> where T : class
    {
        private static readonly object locker = new object();

        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (locker)
                    {
                        if (instance == null)
                        {
                            instance = (T)Activator.CreateInstance(typeof(T), true);
                        }
                    }
                }
                return instance;
            }
        }
    }
}

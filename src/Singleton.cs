/*
 * Lazily creates one shared instance for each type T on first read of Instance, using reflection
 * so a non-public parameterless constructor also works.
 */
using System;

/// <summary>
/// Singleton<T>类
/// </summary>
public class Singleton<T> where T : class
{
    private static T _instance = null;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                Type t = typeof(T);
                //允许私有构造函数
                _instance = Activator.CreateInstance(t, true) as T;
            }
            return _instance;
        }
    }
}

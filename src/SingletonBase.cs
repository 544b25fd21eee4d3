/*
 * Creates one T with Activator.CreateInstance on the first Instance access and returns it
 * afterward. Init is an optional override that the getter never calls.
 */
using System;

/// <summary>
/// 单例基类
/// </summary>
public abstract class SingletonBase<T> where T : new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Activator.CreateInstance<T>();
            }
            return instance;
        }
    }

    public virtual void Init() { }
}

/*
 * Lazily resolved singleton for components. The first access of Instance returns an existing T
 * found in the scene, or else creates a GameObject named "(Singleton)" plus the type name and adds
 * T to it. The getter never calls Init.
 */
using UnityEngine;

public abstract class MonoSingletonBase<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    /// <summary>
    /// 初始化方法
    /// </summary>
    public abstract void Init();

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject monoSingleton = new GameObject();
                    monoSingleton.name = "(Singleton)" + typeof(T).ToString();
                    instance = monoSingleton.AddComponent<T>();
                }
            }
            return instance;
        }
    }
}

/*
 * Gives lazy access to one component of type T: it first looks for one already in the scene, else
 * creates a GameObject kept across scene loads and adds T to it.
 */
using UnityEngine;

/// <summary>
/// 脚本单例 先查找场景中已有的,没有则创建一个跨场景保留的物体挂载
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // Unity's overloaded == also treats a destroyed component as null, so a destroyed
            // instance is found again or recreated on next access.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject obj = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(obj);
                    instance = obj.AddComponent<T>();
                }
            }
            return instance;
        }
    }
}

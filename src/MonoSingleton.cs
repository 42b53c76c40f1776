/*
 * Gives each T one shared instance, because static fields are separate for every closed generic
 * type. The first Instance read searches the scene for a T. If none is found, it creates a
 * GameObject named after T, marks it DontDestroyOnLoad and adds T. OnDestroy destroys the cached
 * component and resets both flags, so the next read searches again.
 */
using UnityEngine;

//generic singleton to make each instance singleton
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_Instance = null;
    private static bool s_IsCreated = false;
    public static T Instance
    {
        get
        {
            if (s_IsCreated)
            {
                return s_Instance;
            }
            else if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(T)) as T;
                if (s_Instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent(typeof(T)) as T;
                }
                s_IsCreated = true;
            }
            return s_Instance;
        }
    }

    protected virtual void OnDestroy()
    {
        if (s_Instance)
        {
            Destroy(s_Instance);
        }
        s_Instance = null;
        s_IsCreated = false;
    }
}

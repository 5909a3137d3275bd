/*
 * Two generic singleton bases for MonoBehaviours. SimpleSingleton only finds an existing object of
 * type T and caches it, returning null when there is none. Singleton finds one or, failing that,
 * creates a GameObject named after T and keeps it across scene loads. Its Awake lets the first
 * instance claim the slot and destroys later duplicates.
 */
using UnityEngine;

public class SimpleSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();   
            }
            return _instance;
        }
    }
}

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).ToString()).AddComponent<T>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }
            return _instance;
        }
    }
    
    /// <summary>
    /// Checks for an instance without the lookup or creation that Instance would do.
    /// </summary>
    public static bool IsActive { get { return _instance != null; } }

    protected virtual void Awake()
    {
        if (_instance == null)
        {
            _instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            if (_instance != this)
            {
                // Destroys the whole GameObject, including any other components on it.
                Destroy(gameObject);
            }
        }
    }

    protected virtual void OnAwake()
    {
        
    }
}

/*
 * A generic base that gives each component type T one shared instance through Instance. The static
 * field belongs to each constructed type, so every T has its own.
 */
using UnityEngine;

public class SingletonForScripts<T> : MonoBehaviour where T : Component
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;

                // If no T exists in any loaded scene, a hidden GameObject that is not saved is
                // created to host a new T.
                if (_instance == null)
                {
                    var obj = new GameObject();
                    obj.hideFlags = HideFlags.HideAndDontSave;
                    _instance = obj.AddComponent(typeof(T)) as T;
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// The first instance to wake becomes _instance. Later copies are destroyed.
    /// </summary>
    public virtual void Awake()
    {
        if (_instance == null)
        {
            _instance = this as T;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }
    }
}

using UnityEngine;

public class GenericSingleton<T> : MonoBehaviour where T : Component
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // Unity's null check, so an instance destroyed with its scene is looked up again.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if ((object)instance == null)
                {
                    // A fresh object is created if none exists in the scene, so Instance is never
                    // null.
                    GameObject t_Obj = new GameObject();
                    t_Obj.name = typeof(T).Name;
                    instance = t_Obj.AddComponent<T>();
                }
            }
            return (T)(object)instance;
        }
    }

    public virtual void Awake()
    {
        // The first Awake claims the slot and later duplicates destroy themselves. An instance
        // that the getter found or created earlier counts as the first, and keeps its place.
        if (instance == null)
        {
            instance = this as T;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

    }
}

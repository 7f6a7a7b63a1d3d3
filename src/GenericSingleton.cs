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
                if (instance == null)
                {
                    // A fresh object is created if none exists in the scene, so Instance is never
                    // null.
                    GameObject singletonObject = new GameObject();
                    singletonObject.name = typeof(T).Name;
                    instance = singletonObject.AddComponent<T>();
                }
            }
            return instance;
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

using UnityEngine;

/// <summary>
/// One instance of T: the one found in the loaded scenes, else one created on a new GameObject.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        instance = (T)this;
        Awakened();
    }

    protected virtual void Awakened()
    {
    }
}

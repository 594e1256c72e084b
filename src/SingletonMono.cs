using UnityEngine;

/// <summary>
/// A MonoBehaviour with one shared instance. I returns the instance already in the scene, or, when
/// there is none, adds T to a new GameObject named after T. A destroyed instance counts as missing,
/// so the next call finds or makes another.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T I
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject holder = new GameObject(typeof(T).Name);
                    instance = holder.AddComponent<T>();
                }
            }

            return instance;
        }
    }
}

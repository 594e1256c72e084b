using UnityEngine;

/// <summary>
/// A MonoBehaviour that looks its transform up once and keeps it in transform_.
/// </summary>
public class CachedMonoBehaviour : MonoBehaviour
{
    private Transform cachedTransform;

    public Transform transform_
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }

            return cachedTransform;
        }
    }
}

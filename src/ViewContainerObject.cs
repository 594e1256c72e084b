/*
 * Adds no members and only inherits from CachedMonoBehaviour.
 */
using UnityEngine;

public class ViewContainerObject : CachedMonoBehaviour
{
}

using UnityEngine;

namespace AFramework
{
    /// <summary>
    /// Transform helpers.
    /// </summary>
    public static class TransformExtensions
    {
        /// <summary>
        /// Depth-first search of the descendants (not the transform itself) for the first one with
        /// this name: each child is checked, then its own descendants, before the next child.
        /// Returns null when none matches.
        /// </summary>
        public static Transform FindDeepChild(this Transform parent, string name)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }

                Transform found = child.FindDeepChild(name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }
    }
}

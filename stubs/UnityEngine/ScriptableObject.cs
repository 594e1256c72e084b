// Stand-in for the Unity engine (UnityEngine): ScriptableObject, a data asset (no lifecycle calls).
// Not the real engine.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }
}

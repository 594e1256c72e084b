// Stand-in for the Unity engine (UnityEngine): Camera, which keeps its settings and draws nothing.
// Not the real engine.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first enabled camera on an active live object tagged "MainCamera"; null if none.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.LiveComponents<Camera>())
                {
                    if (c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera"))
                        return c;
                }
                return null;
            }
        }
    }
}

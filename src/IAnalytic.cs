using System.Collections.Generic;

namespace AFramework.Analytics
{
    /// <summary>
    /// One analytics backend that TrackingManager sends every event to.
    /// </summary>
    public interface IAnalytic
    {
        void Init();

        void TrackEvent(string eventName);

        void TrackEvent(string eventName, Dictionary<string, object> parameters);

        void ApplicationOnPause(bool pauseStatus);
    }
}

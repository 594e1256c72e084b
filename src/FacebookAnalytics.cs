using System.Collections.Generic;
using Facebook.Unity;

namespace AFramework.Analytics
{
    /// <summary>
    /// Sends events to Facebook app events. Events tracked before the SDK is initialised are
    /// dropped.
    /// </summary>
    public class FacebookAnalytics : IAnalytic
    {
        public void Init()
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                FB.Init(OnInitComplete);
            }
        }

        private void OnInitComplete()
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
        }

        public void TrackEvent(string eventName)
        {
            if (!FB.IsInitialized)
            {
                return;
            }

            FB.LogAppEvent(eventName);
        }

        public void TrackEvent(string eventName, Dictionary<string, object> parameters)
        {
            if (!FB.IsInitialized)
            {
                return;
            }

            FB.LogAppEvent(eventName, null, parameters);
        }

        /// <summary>
        /// Coming back from a pause counts as a new app activation.
        /// </summary>
        public void ApplicationOnPause(bool pauseStatus)
        {
            if (!pauseStatus)
            {
                Init();
            }
        }
    }
}

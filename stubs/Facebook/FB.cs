// Stand-in for the Facebook SDK (namespace Facebook.Unity), used for app event analytics: Init calls
// back at once, and LogAppEvent writes the event and its parameters to the console. Not the real SDK.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        static FB()
        {
            Engine.reset += () => IsInitialized = false;
        }

        public static bool IsInitialized { get; private set; }

        // Initialises at once and calls onInitComplete.
        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            Console.WriteLine("[FB] ActivateApp");
        }

        // Writes "[FB] LogAppEvent name {key=value, ...}" to the console.
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            StringBuilder line = new StringBuilder("[FB] LogAppEvent ");
            line.Append(logEvent);
            if (parameters != null && parameters.Count > 0)
            {
                line.Append(" {");
                bool first = true;
                foreach (KeyValuePair<string, object> p in parameters)
                {
                    if (!first)
                    {
                        line.Append(", ");
                    }

                    first = false;
                    line.Append(p.Key).Append('=').Append(Convert.ToString(p.Value, CultureInfo.InvariantCulture));
                }

                line.Append('}');
            }

            Console.WriteLine(line.ToString());
        }
    }
}

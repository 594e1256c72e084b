// Stand-in for the Fyber ad network plugin (namespace FyberPlugin): no ad is ever filled. Every ad
// request answers FyberCallback.AdNotAvailable for its format, and a virtual currency request answers
// FyberCallback.VirtualCurrencyError, at once, inside the call. Not the real plugin.
using System;

namespace FyberPlugin
{
    public enum AdFormat
    {
        REWARDED_VIDEO,
        INTERSTITIAL,
        OFFER_WALL
    }

    public enum AdStatus
    {
        OK
    }

    // What Start returns.
    public class Settings
    {
        internal Settings()
        {
        }
    }

    public class Fyber
    {
        private Fyber(string appId)
        {
        }

        public static Fyber With(string appId)
        {
            return new Fyber(appId);
        }

        /// <summary>
        /// The token is ignored in this stub, whereas the real plugin keeps it for use when Start
        /// runs.
        /// </summary>
        public Fyber WithSecurityToken(string securityToken)
        {
            return this;
        }

        /// <summary>
        /// Start here initializes nothing and returns an empty Settings; the real plugin starts its
        /// native SDK with the app id and token.
        /// </summary>
        public Settings Start()
        {
            return new Settings();
        }
    }

    // A filled ad. The stand-in fills none, so none is ever made.
    public class Ad
    {
        public AdFormat AdFormat { get; private set; }

        internal Ad(AdFormat adFormat)
        {
            AdFormat = adFormat;
        }

        // Nothing to show.
        public void Start()
        {
        }
    }

    public class AdResult
    {
        public AdStatus Status { get; private set; }

        public AdFormat AdFormat { get; private set; }

        public string Message { get; private set; }

        internal AdResult(AdStatus status, AdFormat adFormat, string message)
        {
            Status = status;
            AdFormat = adFormat;
            Message = message;
        }
    }

    public class RequestError
    {
        internal RequestError(string description)
        {
        }
    }

    public class VirtualCurrencyResponse
    {
        public string LatestTransactionId { get; private set; }

        public double DeltaOfCoins { get; private set; }

        internal VirtualCurrencyResponse(string latestTransactionId, double deltaOfCoins)
        {
            LatestTransactionId = latestTransactionId;
            DeltaOfCoins = deltaOfCoins;
        }
    }

    public class VirtualCurrencyErrorResponse
    {
        internal VirtualCurrencyErrorResponse(string message)
        {
        }
    }

    public static class FyberCallback
    {
        // No ad is filled, so only AdNotAvailable and VirtualCurrencyError are ever raised.
#pragma warning disable CS0067
        public static event Action<Ad> AdAvailable;
        public static event Action<AdFormat> AdNotAvailable;
        public static event Action<RequestError> RequestFail;
        public static event Action<string> NativeError;
        public static event Action<Ad> AdStarted;
        public static event Action<AdResult> AdFinished;
        public static event Action<VirtualCurrencyResponse> VirtualCurrencySuccess;
        public static event Action<VirtualCurrencyErrorResponse> VirtualCurrencyError;
#pragma warning restore CS0067

        internal static void RaiseAdNotAvailable(AdFormat adFormat)
        {
            if (AdNotAvailable != null)
            {
                AdNotAvailable(adFormat);
            }
        }

        internal static void RaiseVirtualCurrencyError(VirtualCurrencyErrorResponse response)
        {
            if (VirtualCurrencyError != null)
            {
                VirtualCurrencyError(response);
            }
        }
    }

    public class RewardedVideoRequester
    {
        private RewardedVideoRequester()
        {
        }

        public static RewardedVideoRequester Create()
        {
            return new RewardedVideoRequester();
        }

        public void Request()
        {
            FyberCallback.RaiseAdNotAvailable(AdFormat.REWARDED_VIDEO);
        }
    }

    public class InterstitialRequester
    {
        private InterstitialRequester()
        {
        }

        public static InterstitialRequester Create()
        {
            return new InterstitialRequester();
        }

        public void Request()
        {
            FyberCallback.RaiseAdNotAvailable(AdFormat.INTERSTITIAL);
        }
    }

    public class OfferWallRequester
    {
        private OfferWallRequester()
        {
        }

        public static OfferWallRequester Create()
        {
            return new OfferWallRequester();
        }

        public OfferWallRequester CloseOnRedirect(bool closeOnRedirect)
        {
            return this;
        }

        public void Request()
        {
            FyberCallback.RaiseAdNotAvailable(AdFormat.OFFER_WALL);
        }
    }

    public class VirtualCurrencyRequester
    {
        private VirtualCurrencyRequester()
        {
        }

        public static VirtualCurrencyRequester Create()
        {
            return new VirtualCurrencyRequester();
        }

        // There is no currency server to ask.
        public void Request()
        {
            FyberCallback.RaiseVirtualCurrencyError(new VirtualCurrencyErrorResponse("No currency server is reachable."));
        }
    }
}

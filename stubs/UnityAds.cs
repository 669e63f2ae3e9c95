// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad is always ready; showing one prints its placement.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady()
        {
            return true;
        }

        public static void Show(string placementId)
        {
            Console.WriteLine("[Ads] " + placementId + " ad shown");
        }
    }
}

// Stand-in for the ad service (UnityEngine.Advertisements). No ad is ever loaded here: IsReady
// answers false unless a test's own call marks a placement ready. Show records what was shown.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static readonly HashSet<string> ready = new HashSet<string>();
        public static readonly List<string> shown = new List<string>();

        /// <summary>For tests only: marks a placement as having an ad ready, or not.</summary>
        public static void MarkReady(string placementId, bool isReady)
        {
            if (isReady) ready.Add(placementId);
            else ready.Remove(placementId);
        }

        public static bool IsReady(string placementId) => ready.Contains(placementId);

        public static void Show(string placementId) => shown.Add(placementId);
    }
}

using System;
using System.Collections;
using UnityEngine;

namespace ValdeLix.Utils
{
    public class Utils
    {
        public static bool IsNetworkAvailable()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        /// <summary>
        /// Waits a frame at a time until the condition holds, then delay seconds more.
        /// </summary>
        public static IEnumerator WaitFor(Func<bool> condition, float delay)
        {
            while (!condition())
                yield return null;
            yield return new WaitForSeconds(delay);
        }
    }
}

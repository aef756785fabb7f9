using System;
using System.Collections;
using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// Runs actions after a delay of real time, so that they also run while the game is paused.
    /// </summary>
    public static class Invoker
    {
        public static void InvokeRealtime(Action action, float delay, MonoBehaviour owner)
        {
            owner.StartCoroutine(InvokeAfter(action, delay));
        }

        private static IEnumerator InvokeAfter(Action action, float delay)
        {
            yield return new WaitForSecondsRealtime(delay);
            action();
        }
    }
}

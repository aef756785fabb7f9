// Stand-ins for two outside plug-ins: the CurvedLine trail renderer (drawing is the renderer's)
// and DOTween's audio fade.
using System.Collections;
using UnityEngine;

namespace IndieMarc.CurvedLine
{
    public class CurvedLine3D : MonoBehaviour
    {
        public bool auto_refresh_playmode;
        public Transform[] paths;
    }
}

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Moves the volume to endValue over duration seconds of game time.
        /// </summary>
        public static void DOFade(this AudioSource source, float endValue, float duration) =>
            Engine.StartCoroutine(source, Fade(source, endValue, duration));

        private static IEnumerator Fade(AudioSource source, float endValue, float duration)
        {
            var speed = Mathf.Abs(endValue - source.volume) / duration;
            while (source.volume != endValue)
            {
                yield return null;
                source.volume = Mathf.MoveTowards(source.volume, endValue, speed * Time.deltaTime);
            }
        }
    }
}

/*
 * Pops an object in by scale. Tween sets its scale to fromSize on all axes, then waits delay
 * seconds of real time. After that, iTween scales x and y back to 1 over time seconds with an
 * elastic ease, ignoring timeScale. StopTween cancels the pending delay and removes any iTween
 * component. Disabling the object always stops the tween.
 */
using UnityEngine;
using System.Collections;

namespace Game3
{
    public class TweenObject : MonoBehaviour
    {
        // time
        public float time = 1;
        public float delay;

        public float fromSize;

        public bool tweenOnStart;

        Coroutine delayCoroutine;

        private void OnEnable()
        {
            if (tweenOnStart)
            {
                Tween();
            }
        }

        private void OnDisable()
        {
            StopTween();
        }

        public void Tween()
        {
            // activeSelf keeps StartCoroutine from being called on an inactive object, which Unity
            // does not allow.
            if (gameObject.activeSelf)
            {
                Vector3 fromScale = new Vector3(fromSize, fromSize, fromSize);
                transform.localScale = fromScale;

                delayCoroutine = StartCoroutine(IDelay());
            }
        }

        public void StopTween()
        {
            if (delayCoroutine != null) StopCoroutine(delayCoroutine);

            iTween it = gameObject.GetComponent<iTween>();
            // Destroying the iTween component ends a scale already in progress, not just the
            // pending delay.
            if (it != null) Destroy(it);
        }

        IEnumerator IDelay()
        {
            yield return new WaitForSecondsRealtime(delay);

            iTween.ScaleTo(gameObject, iTween.Hash(
                                     "x", 1f,
                                     "y", 1f,
                                     "time", time,
                                     "ignoretimescale", true,
                                     "easetype", iTween.EaseType.easeOutElastic));
        }
    }
}

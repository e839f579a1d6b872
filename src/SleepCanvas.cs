/*
 * Lets the player sleep through the night. Sleep hides the sleep button and, only at night,
 * reports a sleep action to the quest master. It then opens this canvas and runs a fade to black
 * and back before reopening the master canvas. The fade uses real-time waits, so it runs even
 * while timeScale is 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Game3
{
    public class SleepCanvas : MonoBehaviour
    {
        Canvas canvas;
        public CanvasMaster canvasMaster;
        public Button sleepButton;
        public Image bg;

        public void OpenCanvas()
        {
            // закрываем другое canvas
            canvasMaster.Close();
            // открываем это canvas
            canvas.enabled = true;
        }

        public void CloseCanvas()
        {
            // закрываем это canvas
            canvas.enabled = false;
            // открываем canvas master
            canvasMaster.Open();
        }

        private void Start()
        {
            canvas = GetComponent<Canvas>();
        }

        public void Sleep()
        {
            // The button is hidden even when it is not night, in which case nothing else happens.
            sleepButton.gameObject.SetActive(false);

            if (WeatherMaster.Instance.timeOfDay == TimeOfDay.Night)
            {
                QuestMaster.Instance.DoAction(Actions.sleep);

                OpenCanvas();
                StartCoroutine(Sleeping());
            }
        }

        IEnumerator Sleeping()
        {
            // Twenty steps of 0.05, one every 0.1 s, raise alpha by 1.0 over about 2 s. The lines
            // after the loop set exactly 1 to remove float drift.
            for (int i = 0; i < 20; i++)
            {
                yield return new WaitForSecondsRealtime(0.1f);

                Color c = bg.color;
                c.a += 0.05f;
                bg.color = c;
            }
            Color c2 = bg.color;
            c2.a = 1;
            bg.color = c2;
            // The clock jumps to 6 while the screen is black.
            WorldMaster.Instance.SetHour(6);

            yield return new WaitForSecondsRealtime(0.3f);

            // Ten steps of 0.1 lower alpha by 1.0 over about 1 s; alpha is then set to exactly 0
            // before the screen closes.
            for (int i = 0; i < 10; i++)
            {
                yield return new WaitForSecondsRealtime(0.1f);

                Color c = bg.color;
                c.a -= 0.1f;
                bg.color = c;
            }
            Color c3 = bg.color;
            c3.a = 0;
            bg.color = c3;

            CloseCanvas();
        }
    }
}

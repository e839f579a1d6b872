/*
 * Plays one lightning flash and then removes itself. Start picks a random sprite, turns the object
 * toward the main camera and starts a coroutine. The coroutine fades the image in, dims it, snaps
 * it back to full for a second flash, then fades it out and destroys the object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Game3
{

    public class Lightning : MonoBehaviour
    {

        public Sprite[] sprites;
        public Image lightImage;

        void Start()
        {
            int rnd = Random.Range(0, sprites.Length);
            lightImage.sprite = sprites[rnd];

            transform.LookAt(Camera.main.transform.position);

            StartCoroutine(Light());
        }

        IEnumerator Light()
        {
            float alfa = 0;
            SetImageAlpha(alfa);

            // Three steps of 0.33 raise alpha to 0.99 over 0.3 s of scaled time.
            for (int i = 0; i < 3; i++)
            {
                alfa += 0.33f;
                SetImageAlpha(alfa);
                yield return new WaitForSeconds(0.1f);
            }

            alfa = 1;
            // Starting from 1, four steps of 0.2 dim the flash to about 0.2. The line after the
            // loop snaps it back to 1 for the second flash.
            for (int i = 0; i < 4; i++)
            {
                alfa -= 0.2f;
                SetImageAlpha(alfa);
                yield return new WaitForSeconds(0.1f);
            }
            SetImageAlpha(1);

            yield return new WaitForSeconds(0.2f);

            alfa = 1;
            // Four steps of 0.25 take alpha to 0, so the image is already invisible when the
            // object is destroyed.
            for (int i = 0; i < 4; i++)
            {
                alfa -= 0.25f;
                SetImageAlpha(alfa);
                yield return new WaitForSeconds(0.1f);
            }

            Destroy(gameObject);
        }

        void SetImageAlpha(float alfa)
        {
            // Color is a struct, so it is copied, changed and assigned back to the image.
            Color c = lightImage.color;
            c.a = alfa;
            lightImage.color = c;
        }
    }
}

/*
 * Moves a cloud along its local forward axis on every fourth frame. Once it passes world z = 50 it
 * is moved back 100 units, so it comes in again near z = -50.
 */
using UnityEngine;

namespace Game3
{
    public class Cloud : MonoBehaviour
    {

        int count;

        float speed = 0.75f;

        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            count++;

            if (count > 3)
            {
                transform.Translate(Vector3.forward * Time.deltaTime * speed);
                count = 0;
                if (transform.position.z > 50)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 100);
                }
            }
        }
    }
}

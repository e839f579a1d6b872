/*
 * Fire breath hitbox for the dragon. Breathing toggles the particle effect and the trigger
 * collider, and while breathing is on, Aim tilts aimTransform every frame toward the player's
 * height. While the player stays inside the collider, OnTriggerStay deals 1 damage per
 * damageInterval. The collider starts off in Start, so damage can only happen during a breath.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game3
{
    public class DragonFireBreath : MonoBehaviour
    {
        private Collider coll;
        private Player player;
        private float damageInterval = 0.5f;

        public ParticleSystem fire;
        public GameObject aimTransform;
        private float timer, interval;

        private bool breathing;

        // Start is called before the first frame update
        private void Start()
        {
            player = GameMaster.Instance.player;
            coll = GetComponent<Collider>();
            coll.enabled = false;
        }

        public void Breathing(bool b)
        {
            breathing = b;
            if (b)
            {
                fire.Play();
                // Resetting timer and interval on each breath means the first damage comes after a
                // little over 0.5 s of contact.
                timer = 0;
                interval = 0;
                StartCoroutine(Aim());
            }
            else
            {
                fire.Stop();
            }
            coll.enabled = b;
        }

        private System.Collections.IEnumerator Aim()
        {
            do
            {
                Quaternion q = aimTransform.transform.localRotation;
                // Replaces only the x component of the local rotation quaternion each frame; the
                // loop exits on the first check after breathing is cleared.
                q.x = Angle() + 0.175f;
                aimTransform.transform.localRotation = q;
                yield return null;
            } while (breathing);
        }

        private float Angle()
        {
            // Height difference plus 1 over straight-line distance: for a player 2 above and 10
            // away, this gives Sin(0.3) ≈ 0.296.
            float catet = player.transform.position.y - transform.position.y + 1,
                gipot = Vector3.Distance(player.transform.position, transform.position);

            return Mathf.Sin(catet / gipot);
        }

        /// <summary>
        /// timer advances only while the player is inside. With damageInterval 0.5, steady contact
        /// deals 1 damage roughly every 0.5 s.
        /// </summary>
        private void OnTriggerStay(Collider other)
        {
            if (other.GetComponent<Player>() == null) return;
            timer += Time.deltaTime;
            if(timer-interval>damageInterval)
            {
                player.GetDamage(1);
                interval = timer;
            }
        }
    }
}

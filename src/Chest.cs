/*
 * One-time loot chest: when a Player enters its trigger, it turns off its collider so the event
 * cannot fire again. It then plays the open animation and effects, gives the player coins, sets
 * active to false and destroys itself three seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game3
{
    public class Chest : MemorizedObject
    {
        public int coins = 20;
        public Animation anim;
        public ParticleSystem particle;
        public Light coinLight;

        private void OnTriggerEnter(Collider other)
        {
            Player player = other.GetComponent<Player>();
            if(player!=null)
            {
                GetComponent<Collider>().enabled = false;
                anim.Play();
                player.ChangeCoinsNumber(coins);
                particle.Play();
                coinLight.enabled = true;
                active = false;
                StartCoroutine(Death());
            }
        }

        private System.Collections.IEnumerator Death()
        {
            yield return new WaitForSeconds(3);
            Destroy(gameObject);
        }
    }
}

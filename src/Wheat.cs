/*
 * A crop that ripens through material stages and, once ripe, gives the player food on contact and
 * starts growing again. Init hides the pickup trigger and starts Growing, which swaps materials on
 * a timer and then re-enables the trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game3
{
    public class Wheat : BuildItem
    {
        public Collider trigger;
        public PickUpMesh pickUpMesh;

        public MeshRenderer[] meshes;
        public Material[] materials;
        public FoodType pickType = FoodType.bread;

        private float stepTime = 15f;
        private float steps = 4;
        // Start is called before the first frame update
        void Start()
        {
            Init();
        }

        private void Init()
        {
            trigger.enabled = false;
            SetMaterial(materials[0]);
            StartCoroutine(Growing());
        }

        private void SetMaterial(Material m)
        {
            for (int i = 0; i < meshes.Length; i++)
            {
                meshes[i].material = m;
            }
        }

        private IEnumerator Growing()
        {
            // With steps 4 and stepTime 15, ripening takes 60 seconds and uses materials[1] to
            // materials[4], so materials needs at least five entries.
            for (int i = 0; i < steps; i++)
            {
                yield return new WaitForSeconds(stepTime);
                SetMaterial(materials[i + 1]);
            }
            trigger.enabled = true;
        }

        private void OnTriggerStay(Collider other)
        {
            Player p = other.GetComponent<Player>();
            if (p != null)
            {
                // Runs every physics step while the player overlaps, but Init disables the
                // trigger, so each ripe crop yields one item.
                Instantiate(pickUpMesh, transform.position, transform.rotation);
                BackPack.Instance.AddToInventory(pickType, 1);
                Init();
            }
        }
    }
}

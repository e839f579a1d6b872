/*
 * Visual left by a pickup that homes in on the player and is destroyed on contact.
 */
using UnityEngine;

namespace Game3
{
    public class PickUpMesh : MonoBehaviour
    {
        private Player player;
        public float speed =10;
        // Start is called before the first frame update
        void Start()
        {
            player = GameMaster.Instance.player;
        }

        // Update is called once per frame
        void Update()
        {
            Vector3 v = player.transform.position;
            v.y -= 0.5f;
            // Lerps by speed·deltaTime toward half a unit below the player: at speed 10 and 60
            // fps, it covers about a sixth of the remaining gap each frame.
            transform.position = Vector3.Lerp(transform.position,v,speed*Time.deltaTime);
        }

        private void OnTriggerEnter(Collider other)
        {
            Player player = other.GetComponent<Player>();
            if(player!=null)
            { 
                Destroy(gameObject);
            }
        }
    }
}

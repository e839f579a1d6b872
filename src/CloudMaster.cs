/*
 * Fills the sky once at start by cloning randomly chosen prefabs. Each clone is parented to this
 * object and given its rotation.
 */
using UnityEngine;

namespace Game3
{
    public class CloudMaster : MonoBehaviour
    {

        public GameObject[] prefabs;

        public int startSpawnCount = 50;

        float ySpawn = 7.5f; 

        float zMin = -50f;
        float zMax = 50f;

        float xMin = -50f;
        float xMax = 50f;

        private void Start()
        {
            StartSpawn();
        }

        void StartSpawn()
        {
            // Spreads startSpawnCount clouds over a 100 × 100 area at height 7.5.
            for (int i = 0; i < startSpawnCount; i++)
            {
                float x = Random.Range(xMin, xMax);
                float z = Random.Range(zMin, zMax);
                Spawn(new Vector3(x, ySpawn, z));
            }
        }

        void Spawn(Vector3 pos)
        {
            // The int overload of Random.Range excludes the maximum, so ind runs from 0 to
            // prefabs.Length - 1.
            int ind = Random.Range(0, prefabs.Length);
            Instantiate(prefabs[ind], pos, transform.rotation, transform);
        }
    }
}

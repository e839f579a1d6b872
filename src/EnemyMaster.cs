/*
 * Spawns and clears night enemies around the player. Any TImeOfDay value other than Day starts a
 * coroutine that spreads an area-based count of spawns over about 10 s. Each spawn goes to a
 * random point in a ring around the player, probed down to ground. Half the picks come from
 * commonEnemies and half from the biome found by a second probe on layer 16. Day vanishes each
 * listed enemy farther than varnishDistance, and the list keeps each spawned instance until Enemy
 * reports its death through EnemyIsDead.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game3 {
    public class EnemyMaster : MonoBehaviour {
        //parametrs
        public BiomEnemies[] biomEnemies;
        public BiomEnemies commonEnemies;
        public float spawnDensity = 1, lowRadius = 15,spawnRadius=50, varnishDistance = 30;

        //pub properties
        public static EnemyMaster Instance { get { return instance; } }

        //private
        private static EnemyMaster instance;
        private List<Enemy> enemies = new List<Enemy>();

        private void Awake() {
            if(instance == null) instance = this;
        }

        public void EnemyIsDead(Enemy e) {
            if(enemies.Contains(e)) enemies.Remove(e);
        }

        public void TImeOfDay(TimeOfDay timeOfDay) {
            if(timeOfDay == TimeOfDay.Day) VanishEnemies();
            else StartCoroutine(SpawnEnemies());
        }

        private System.Collections.IEnumerator SpawnEnemies() {

            // The count comes from area: with spawnRadius 50 and density 1, π·2500/1000 ≈ 7.85
            // rounds to 8 enemies, spaced 1.25 s apart; if count rounds to 0, the loop never runs.
            int count = (int)Mathf.Round(Mathf.PI * spawnRadius * spawnRadius / 1000 * spawnDensity);
            float delay = 10f / count;
            for(int e = 0; e < count; e++) {
                yield return new WaitForSeconds(delay);
                Vector3 pos = RayCastInPos(RandomPos());
                // Spawns that miss ground, or that land in no known biome on the biome half, are
                // skipped, so fewer than count may appear.
                if(pos != Vector3.zero) {
                    Enemy enemy = GetEnemy(pos);
                    if(enemy != null) enemies.Add(Instantiate(enemy, pos, transform.rotation));
                }
            }
        }

        /// <summary>
        /// Iterates backwards because Vanish removes the enemy from the list during the loop.
        /// Enemies within varnishDistance stay.
        /// </summary>
        private void VanishEnemies() {
            for(int i = enemies.Count-1; i >= 0; i--) {
                if(enemies[i].CheckDistanceToVanish(varnishDistance)) enemies[i].Vanish();
            }
        }

        private Vector3 RandomPos()
        {
            Player player = GameMaster.Instance.player;
            Vector3 pos;
            float y = 20.0f;
            Vector2 xz = Random.insideUnitCircle;
            // Each axis is scaled by spawnRadius and pushed lowRadius further from the player, so
            // it lands 15 to 65 away; for example, xz.x 0.4 gives 50·0.4+15 = 35.
            if (xz.x >= 0)
            {
                xz.x = spawnRadius * xz.x + lowRadius;
            }
            else
            {
                xz.x = spawnRadius * xz.x - lowRadius;
            }
            if (xz.y >= 0)
            {
                xz.y = spawnRadius * xz.y + lowRadius;
            }
            else
            {
                xz.y = spawnRadius * xz.y - lowRadius;
            }
            pos = new Vector3(xz.x+player.transform.position.x, y, xz.y + player.transform.position.z);
            return pos;
        }

        private Vector3 RayCastInPos(Vector3 v) {
            // The cast starts at height 20 and reaches 20 down, so only ground between y 0 and 20
            // is found.
            LayerMask layer = (1 << 0) | (1 << 10) | (1 << 12) | (1 << 13) | (1 << 14) | (1 << 15) | (1 << 17);
            RaycastHit hit;
            if(Physics.Raycast(v, Vector3.down, out hit, 20, layer)) {
                if(hit.collider.tag == "ground") return hit.point;
            }
            return Vector3.zero;
        }

        private Enemy GetEnemy(Vector3 pos) {
            // Range(0, 2) yields 0 or 1, a 50/50 split between common and biome enemies.
            int number = Random.Range(0, 2);
            if(number==0) return commonEnemies.GetEnemy();
            Biomes biom = GetBiomType(pos);
            if(biom != Biomes.none) {
                int enemyNumber = GetEnemyBiomePack(biom);
                return biomEnemies[enemyNumber].GetEnemy();
            }
            return null;
        }

        private int GetEnemyBiomePack(Biomes b) {
            for(int i = 0; i < biomEnemies.Length; i++) {
                if(biomEnemies[i].biome == b) return i;
            }
            // A biome with no matching pack falls back to the first pack.
            return 0;
        }

        private Biomes GetBiomType(Vector3 pos) {
            LayerMask layer = 1 << 16;
            RaycastHit hit;
            // Biome markers are probed on layer 16 only, from y 50 down 20, which means between y
            // 30 and 50.
            Vector3 p = new Vector3(pos.x, 50, pos.z);
            if(Physics.Raycast(p, Vector3.down,out hit,20,layer)) {
                if(hit.collider.tag == "forest") return Biomes.Forest;
                if(hit.collider.tag == "desert") return Biomes.Desert;
                if(hit.collider.tag == "snow") return Biomes.Snow;
                return Biomes.none;
            }
            return Biomes.none;
        }
    }

    [System.Serializable]
    public class BiomEnemies {
        public Biomes biome;
        public List<Enemy> enemies;
        public Enemy GetEnemy() {
            int a = Random.Range(0, enemies.Count);
            return enemies[a];
        }
    }
}

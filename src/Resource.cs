/*
 * Makes a minable object. Damage lowers its health, and at 0 or below it adds two of its block
 * type to the backpack and reports tree or stone mining to the quests. It then drops four pickup
 * meshes and destroys itself.
 */
using UnityEngine;

namespace Game3
{
    public class Resource : MonoBehaviour, DamagableObject
    {
        public string _name;
        public BlockType blockType;
        public ResourceType resourceType;
        public int hp;
        public PickUpMesh pickMesh;
        public void GetDamage(int damage){
            hp -= damage;
            if(hp <= 0) {
                Death();
            }
        }
        public bool IsResource() {
            return true;
        }
        private void Death(){
            BackPack.Instance.AddToInventory(blockType,2);
            if (resourceType == ResourceType.tree)  {
                QuestMaster.Instance.DoAction(Actions.mineTree);
            }
            else if (resourceType == ResourceType.stone)  {
                QuestMaster.Instance.DoAction(Actions.mineStone);
            }
            SpawnMeshes();
            Destroy(gameObject);
        }
        private void SpawnMeshes(){
            // Stones drop their pickups at the four corners of a 1.2-unit square, 0.5 up. Anything
            // else drops them in a vertical column from 0 to 3 units above its origin.
            float h = 0.5f;
            Vector3 [] pos;
            if (resourceType == ResourceType.stone){
                pos = new Vector3[4]{new Vector3(-0.6f, h, -0.6f), new Vector3(-0.6f, h, 0.6f),new Vector3(0.6f, h, -0.6f),new Vector3(0.6f, h, 0.6f)};
            }
            else{
                pos = new Vector3[4]{new Vector3(0, 0, 0), new Vector3(0, 1, 0),new Vector3(0, 2, 0),new Vector3(0, 3, 0)};
            }
            for (int i = 0; i < 4; i++){
                Instantiate(pickMesh, this.transform.position + pos[i], this.transform.rotation);
            }
        }
    }
}

/*
 * Keeps the registry of tamed animals and saves or restores them. Tame adds an animal to the list,
 * and GetData collects each pet's own data. SetData spawns the prefab matching each saved type at
 * the saved position and rotation. It then lets the new animal apply its data and registers it as
 * a pet.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game3{
    public class PetMaster : MonoBehaviour
    {
        private static PetMaster instance;
        public static PetMaster Instance{
            get{return instance;}
        }
        [System.Serializable]
        public class PetInfo{
            public PetType type;
            public Animal prefab;
        }
        public List<PetInfo> petInfo;

        private List<Animal> pets = new List<Animal>();

        /// <summary>
        /// The first instance to wake becomes the singleton; later instances are not registered.
        /// </summary>
        private void Awake() {
            if (instance == null){
                instance = this;
            }
        }

        public void Tame(Animal a){
            pets.Add(a);
        }

        public PetsData GetData(){
            PetsData d = new PetsData();
            for (int i = 0; i < pets.Count; i++){
                d.data.Add(pets[i].GetData());
            }
            return d;
        }

        public void SetData(PetsData data){
            for (int i = 0; i < data.data.Count; i++){
                Animal p = Instantiate(GetPrefab(data.data[i].type), data.data[i].position, data.data[i].rotation);
                p.SetData();
                pets.Add(p);
            }
        }

        /// <summary>
        /// Returns the first prefab whose type matches, or null when none does.
        /// </summary>
        private Animal GetPrefab(PetType type){
            for (int i = 0; i < petInfo.Count; i++){
                if(type == petInfo[i].type){
                    return petInfo[i].prefab;
                }
            }
            return null;
        }
    }
}

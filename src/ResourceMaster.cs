/*
 * Maps resource types to localized display names. Start replaces each entry's name with the text
 * for key 05 plus its index, so entry 2 reads key 052. GetResName returns the first matching name,
 * or the word resource when the type is not listed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game3{
    public class ResourceMaster : MonoBehaviour
    {
        private static ResourceMaster instance;
        public static ResourceMaster Instance{
            get{ return instance;}
        }
        [System.Serializable]
        public class ResourceCell{
            public ResourceType type;
            public string name;
        }
        public List<ResourceCell> resources;

        private void Awake() {
            if(instance == null){
                instance = this;
            }
        }

        void Start() {
             for (int i = 0; i < resources.Count; i++){
                resources[i].name = LocalizationManager.Instance.GetByKey("05" + i.ToString());
            }
        }

        public string GetResName(ResourceType type){
            for (int i = 0; i < resources.Count; i++){
                if(type == resources[i].type){
                    return resources[i].name;
                }
            }
            return "resource";
        }
    }
}

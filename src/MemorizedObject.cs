/*
 * Lets a scene object snapshot its world position, rotation and type into a serializable
 * MemObjData record for saving.
 */
using UnityEngine;

namespace Game3{
    public class MemorizedObject : MonoBehaviour{
        public MemorizedObjectType type;
        public bool active = true;
        public MemObjData GetData(){
            MemObjData d = new MemObjData();
            d.pos = transform.position;
            d.rot = transform.rotation;
            d.objType = type;
            return d;
        }
        public void SetData(){
            
        }
    }

    /// <summary>
    /// Plain fields only, so that Unity's serializer can store the record.
    /// </summary>
    [System.Serializable]
    public class MemObjData{
        public MemorizedObjectType objType;
        public Vector3 pos;
        public Quaternion rot;
    }
}

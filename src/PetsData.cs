/*
 * Serializable wrapper so a list of pets can pass through JsonUtility.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game3
{
    [System.Serializable]
    public class PetsData
    {
        public List<PetData> data = new List<PetData>();
    }
}

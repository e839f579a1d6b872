/*
 * Marks an object for the map, holding the sprite its marker shows.
 */
using UnityEngine;

namespace Game3{
public class MapTarget:MonoBehaviour {
    public Sprite sprite;
}
}

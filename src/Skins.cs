/*
 * Names the player skins that can be chosen, kid or girl.
 */
using UnityEngine;

namespace Game3
{
    public enum Skins { kid, girl }
}

/*
 * Names placeable items, tools and swords, plus a hand member.
 */
using UnityEngine;

namespace Game3
{
    public enum ItemType { tent, fence, door, bonfire, wheatSeeds, pickaxe, sword_steel, sword_diamond, hand}
}

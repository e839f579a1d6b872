/*
 * Names the block materials, each with its integer value in declared order.
 */
using UnityEngine;

namespace Game3
{
    public enum BlockType { plank, wood, stone, sand, clay, glass, brick, tile}
}

/*
 * Names the world biome kinds, plus a none member for no biome.
 */
using UnityEngine;

namespace Game3
{
    public enum Biomes {Forest, Desert, Snow, none}

}

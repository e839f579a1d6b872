/*
 * Names the resource kinds that can be mined: trees and stone.
 */
using UnityEngine;

namespace Game3
{
    public enum ResourceType { tree,stone}
}

/*
 * Internal contract for objects that react when Detect is called.
 */
using UnityEngine;

namespace Game3
{
    interface DetectedObject
    {
        void Detect();
    }
}

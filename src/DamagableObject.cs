/*
 * Contract for objects that take damage as an integer amount.
 */
using UnityEngine;

namespace Game3
{
    public interface DamagableObject
    {
        void GetDamage(int damage);
    }
}

/*
 * Names the quests, from picking up the backpack to scoring 1000 XP.
 */
using UnityEngine;

namespace Game3
{
    public enum Quests { PickUpBackpack, SetUpTent, SleepingInTent, Eat2Apples, BuildHut, MakeFire, ResourcesMining, TameAnimals, Score1000XP }
}

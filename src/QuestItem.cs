/*
 * Names the quest-only items; backpack is the only member.
 */
namespace Game3 {
    public enum QuestItem { backpack}
}

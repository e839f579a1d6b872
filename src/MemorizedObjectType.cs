/*
 * Names the kinds of memorized objects; Chest is the only member.
 */
namespace Game3
{
    public enum MemorizedObjectType { Chest }

}

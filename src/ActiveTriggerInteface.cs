/*
 * Contract for objects whose active state is set from a boolean.
 */
namespace Game3
{
    public interface ActiveTriggerInteface
    {
        void Active(bool b);
    }
}

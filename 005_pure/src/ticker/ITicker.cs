/*
 * Anything advanced by Tick with the current time as a double.
 */
using pure.utils.debug;

namespace pure.ticker
{
    public interface ITicker
    {
        void Tick(double now);
    }    
}

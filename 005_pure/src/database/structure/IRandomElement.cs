/*
 * Anything that reports a float weight through GetWeight.
 */
namespace pure.database.structure
{
    public interface IRandomElement
    {
        float GetWeight();
    }
}

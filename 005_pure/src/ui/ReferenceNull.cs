/*
 * An empty marker type that DataProvider stores in place of null entries.
 */
namespace pure.ui
{
    public class ReferenceNull
    { }
}

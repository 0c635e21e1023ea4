/*
 * Supplies label text through GetLabel.
 */
namespace pure.ui
{
    public interface ILabelData
    {
        string GetLabel();
    }
}

/*
 * UI control kinds numbered up from None (0) in order, so inserting a member renumbers every later
 * kind.
 */
namespace pure.ui
{
    public enum UIType
    {
        None = 0,
        Button,
        TabNavigator,
        Pager,
        Checkbox,
        RadioButton,
        Combobox,
        Slider,
        Bar,
        Star,

        ResourceIcon,
        ResourceField,
        TextInput,
        Label,

        Background,
        ScrollView,
        DataPane,
        TreePane,
        CellSkin,

        Panel,
        RichText,
        Portrait,
        TextArea
    }
}

/*
 * Axis names X, Y and Z, and three camera kinds for scene and UI.
 */
namespace pure.scene.enumerators
{
    public enum Axis
    {
        X,
        Y,
        Z
    }  

    public enum CameraType
    {
        SCENE,
        UI_SCENE,
        UI_SPACE
    }
}

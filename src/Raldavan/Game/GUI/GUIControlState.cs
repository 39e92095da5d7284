/*
 * Control states; MAX is 4, the number of states declared before it.
 */
namespace Raldavan.Game.GUI
{
    public enum GUIControlState
    {
        Normal,
        Selected,
        Highlighted,
        Disabled,
        MAX
    }
}

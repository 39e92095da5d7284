using Microsoft.Xna.Framework;

namespace Raldavan.Game.GUI
{
    /// <summary>
    /// Callback type that receives the concrete GUIManager to act on.
    /// </summary>
    public delegate void GUIOperationDelegate(GUIManager manager);

}

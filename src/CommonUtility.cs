using System.Windows.Forms;

namespace DRAVALIN.CommonUtility
{
    /// <summary>
    /// The setup dialog a device hands out through GetSetupForm. It is shown on its own, modal or
    /// not, or embedded as a borderless child of a parent control.
    /// </summary>
    public interface iSetupForm
    {
        void Hide();
        void Show(IWin32Window Parent);
        DialogResult ShowDialog(IWin32Window Parent);
        void Attach(IWin32Window aParent, DockStyle Style);
        void Detach();
    }

    /// <summary>
    /// How a camera presents its image. UTFrameGrabber keeps it as the int of its DisplayMode
    /// setting; the values are the plug-in's own.
    /// </summary>
    public enum DISPLAYMODE
    {
    }
}

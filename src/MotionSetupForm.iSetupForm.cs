/*
 * Implements the iSetupForm members explicitly, each forwarding to the form's own Hide, Show or
 * ShowDialog with the given owner window.
 */
using System.Windows.Forms;
using DRAVALIN.CommonUtility;

namespace DRAVALIN.Device
{
    public partial class MotionSetupForm : Form, iSetupForm
    {
        void iSetupForm.Hide()
        {
            this.Hide();
        }
        void iSetupForm.Show(IWin32Window Parent)
        {
            Show(Parent);
        }
        DialogResult iSetupForm.ShowDialog(IWin32Window Parent)
        {
            return ShowDialog(Parent);
        }
    }

}

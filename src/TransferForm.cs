using System;
using System.Windows.Forms;

namespace DRAVALIN.Device
{
    /// <summary>
    /// Turns a measured travel into a resolution in millimetres per pulse: the distance the axis
    /// moved, in mm, over the pulses counted for it. MotionSetupForm opens it from the Axis
    /// Resolution grid and takes Resolution when it closes with OK.
    /// </summary>
    public partial class TransferForm : Form
    {
        #region data members
        private double m_Resolution;
        #endregion

        #region properties
        /// <summary>
        /// Millimetres per pulse. For example, 10 mm over 5000 pulses gives 0.002.
        /// </summary>
        public double Resolution { get { return m_Resolution; } }
        #endregion

        public TransferForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An empty or non-numeric field, or zero pulses, keeps the dialog open and says why in
        /// labelMessage.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            double distance, pulses;

            if (!double.TryParse(textBoxDistance.Text, out distance) || !double.TryParse(textBoxPulses.Text, out pulses)) {
                labelMessage.Text = "Distance and pulses must be numbers.";
            }
            else if (0 == pulses) {
                labelMessage.Text = "Pulses must not be zero.";
            }
            else {
                m_Resolution = distance / pulses;
                DialogResult = DialogResult.OK;
            }
        }
    }
}

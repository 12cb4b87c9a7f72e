/*
 * Drives the motion card's setup form as a user would. The axis grid shows millimetres, and Apply
 * writes pulses to the device and millimetres to the file. Status lamps follow the reported status
 * only while their tab is selected. A right-click on a resolution cell opens a transfer dialog
 * whose answer reaches both the device and the file. The form shows as a dialog, alone, or docked
 * in a parent panel. Controls are found by name through StandIn.Find, and updates that arrive
 * through the message loop are waited on with StandIn.Pump.
 */
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DRAVALIN.CommonUtility;
using Xunit;

namespace DRAVALIN.Device.Tests
{
    public class MotionSetupFormTests
    {
        /// <summary>
        /// The status lamp of an axis in the column under a header label such as labelServo. Its
        /// Tag holds whether it is lit, and lb_Paint colours it from that.
        /// </summary>
        static Label Lamp(Form aForm, string aHeader, int aAxis)
        {
            Control header = StandIn.Find<Control>(aForm, aHeader);
            // Lamps are the bool-tagged labels 15 pixels right of the header in the same parent;
            // ordering by Top makes the index the axis number, so a layout change breaks this
            // lookup.
            return header.Parent.Controls.OfType<Label>().Where(l => l.Tag is bool && l.Left == header.Left + 15).OrderBy(l => l.Top).ElementAt(aAxis);
        }

        static string SavedAxis(string aFile, int aAxis, string aAttribute)
        {
            XmlDocument saved = new XmlDocument();
            saved.Load(aFile);
            // The XPath searches the whole document, and the first Axis with that Index is the one
            // read.
            return ((XmlElement)saved.SelectSingleNode("//Axis[@Index='" + aAxis + "']")).GetAttribute(aAttribute);
        }

        [Fact]
        public void AxisSetupShowsMillimetresAndApplyWritesBack()
        {
            string file;
            UTDeviceManager manager = StandIn.Load(out file);
            MotionDevice motion = (MotionDevice)manager.GetDevice(0);
            Form form = (Form)motion.GetSetupForm();
            try {
                // 20500 pulses shows in the grid as 20.5 mm, not the file's 20, so the grid is
                // filled from the device when the form is shown.
                motion.AxisJogMax(1, 20500);
                form.Show();
                DataGridView grid = StandIn.Find<DataGridView>(form, "dataGridViewAxisSetup");
                // One row per axis.
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal(50.0, grid.Rows[0].Cells["MaxVel"].Value);
                Assert.Equal(200.0, grid.Rows[1].Cells["PositiveLimit"].Value);
                Assert.Equal(20.5, grid.Rows[1].Cells["JogMaxVel"].Value);

                // The empty value a cleared cell commits is refused, and the cell keeps its value.
                DataTable table = (DataTable)grid.DataSource;
                Assert.Throws<NoNullAllowedException>(() => table.Rows[1]["StartVel"] = System.DBNull.Value);

                // Before Apply, a move to 1e9 is not clamped.
                motion.AbsMove(1, 1e9);
                Assert.Equal(1e9, motion.GetPosition(1));

                // 80 mm entered in the grid becomes 80000 pulses after Apply.
                grid.Rows[0].Cells["MaxVel"].Value = 80;
                StandIn.Find<Button>(form, "buttonApply").PerformClick();

                Assert.Equal(80000, motion.Velocity[0].MaxVel, 6);
                Assert.Equal(20500, motion.Velocity[1].JogMaxVel, 6);
                Assert.Equal(1000, motion.Velocity[1].StartVel, 6);
                // Apply also saves the loaded file, with MaxVel back in millimetres.
                Assert.Equal("80", SavedAxis(file, 0, "MaxVel"));
                // Soft limits now hold each axis inside its travel.
                motion.AbsMove(0, 1e9);
                motion.AbsMove(1, 1e9);
                // The 300 mm and 200 mm travels at 0.001 mm per pulse stop the axes at 300000 and
                // 200000 pulses.
                Assert.Equal(300000, motion.GetPosition(0), 6);
                Assert.Equal(200000, motion.GetPosition(1), 6);
                // Stopping at its positive limit sets axis 1's HW_CW_LIMIT bit.
                Assert.NotEqual(0, motion.GetAxisStatus(1) & (ushort)MotionDevice.EAxisStatus.HW_CW_LIMIT);
            }
            finally {
                form.Dispose();
                manager.Dispose();
            }
        }

        [Fact]
        public void AxisStatusLampsFollowTheReportedStatusOnlyOnTheirTab()
        {
            string file;
            UTDeviceManager manager = StandIn.Load(out file);
            MotionDevice motion = (MotionDevice)manager.GetDevice(0);
            MotionSetupForm form = (MotionSetupForm)motion.GetSetupForm();
            try {
                form.Show();
                TabControl tabs = StandIn.Find<TabControl>(form, "tabControl1");
                motion.ServoON(0, 1);
                // Moving axis 1 to 100 takes it off origin, so its ORG lamp goes out while axis
                // 0's stays lit.
                motion.AbsMove(1, 100);
                // The lamps are updated only while the status tab, index 1, is selected.
                tabs.SelectedIndex = 1;

                // Tags are set through the message loop, so the test pumps until the lamp lights
                // or five seconds pass.
                Assert.True(StandIn.Pump(() => true.Equals(Lamp(form, "labelServo", 1).Tag)));
                Assert.Equal(false, Lamp(form, "labelServo", 0).Tag);
                Assert.Equal(true, Lamp(form, "labelORG", 0).Tag);
                Assert.Equal(false, Lamp(form, "labelORG", 1).Tag);
                Assert.Equal(false, Lamp(form, "labelELP", 1).Tag);
                // lb_Paint has recoloured the lamps from their Tags.
                Assert.True(StandIn.Pump(() => Color.Red == Lamp(form, "labelServo", 1).BackColor));
                Assert.Equal(Color.Red, Lamp(form, "labelORG", 0).BackColor);
                // Lit lamps paint red and unlit ones blue.
                Assert.Equal(Color.Blue, Lamp(form, "labelORG", 1).BackColor);

                tabs.SelectedIndex = 0;
                form.UpdateAxisStatus(1, (ushort)MotionDevice.EAxisStatus.HW_CW_LIMIT);
                // With tab 0 selected, even a direct UpdateAxisStatus leaves the ELP lamp
                // unchanged.
                Assert.Equal(false, Lamp(form, "labelELP", 1).Tag);
            }
            finally {
                form.Dispose();
                manager.Dispose();
            }
        }

        [Fact]
        public void ResolutionFromTransferFormReachesTheDeviceAndTheFile()
        {
            string file;
            UTDeviceManager manager = StandIn.Load(out file);
            MotionDevice motion = (MotionDevice)manager.GetDevice(0);
            Form form = (Form)motion.GetSetupForm();
            // A Windows Forms timer ticks in the message loop that runs while the transfer dialog
            // is open, so it can fill in and confirm that dialog.
            Timer answer = new Timer { Interval = 50 };
            try {
                form.Show();
                StandIn.Find<TabControl>(form, "tabControl1").SelectedIndex = 2;
                DataGridView grid = StandIn.Find<DataGridView>(form, "dataGridViewResolutionSetup");
                Assert.Equal(0.001, grid.Rows[1].Cells["Resolution"].Value);

                answer.Tick += (s, e) => {
                    TransferForm transfer = Application.OpenForms.OfType<TransferForm>().FirstOrDefault();
                    // Ticks before the dialog opens do nothing; once the dialog is found, the
                    // timer stops so it answers only once.
                    if (null == transfer) return;
                    answer.Stop();
                    StandIn.Find<TextBox>(transfer, "textBoxDistance").Text = "10";
                    // 10 mm over 4000 pulses gives 0.0025 mm per pulse, the value the cell shows
                    // afterwards.
                    StandIn.Find<TextBox>(transfer, "textBoxPulses").Text = "4000";
                    StandIn.Find<Button>(transfer, "buttonOK").PerformClick();
                };
                answer.Start();
                // A right-click on the Resolution cell of axis 1.
                typeof(DataGridView).GetMethod("OnCellMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid,
                    new object[] { new DataGridViewCellMouseEventArgs(1, 1, 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)) });
                Assert.Equal(0.0025, (double)grid.Rows[1].Cells["Resolution"].Value, 12);

                StandIn.Find<Button>(form, "buttonApplyResolution").PerformClick();
                // Applying sets ActualResolution only; PulseResolution keeps its 0.001.
                Assert.Equal(0.0025, motion.Velocity[1].ActualResolution, 12);
                Assert.Equal(0.001, motion.Velocity[1].PulseResolution, 12);
                Assert.Equal("0.0025", SavedAxis(file, 1, "ActualResolution"));
            }
            finally {
                answer.Dispose();
                form.Dispose();
                manager.Dispose();
            }
        }

        [Fact]
        public void SetupFormShowsAloneOrEmbeddedInAParent()
        {
            string file;
            UTDeviceManager manager = StandIn.Load(out file);
            iSetupForm setup = manager.GetDevice(0).GetSetupForm();
            Form form = (Form)setup;
            Form host = new Form();
            Panel panel = new Panel();
            host.Controls.Add(panel);
            try {
                // Closing the form as soon as it shows makes ShowDialog return Cancel.
                form.Shown += (s, e) => form.Close();
                Assert.Equal(DialogResult.Cancel, setup.ShowDialog(null));
                host.Show();

                // Attached, the form becomes a borderless, non-top-level child of the panel and is
                // shown.
                setup.Attach(panel, DockStyle.Fill);
                Assert.Same(panel, form.Parent);
                Assert.False(form.TopLevel);
                Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
                Assert.True(form.Visible);

                // Detach takes it out of the panel and makes it top level again.
                setup.Detach();
                Assert.Null(form.Parent);
                Assert.Empty(panel.Controls);
                Assert.True(form.TopLevel);

                setup.Show(host);
                Assert.True(form.Visible);
                setup.Hide();
                Assert.False(form.Visible);
            }
            finally {
                form.Dispose();
                host.Dispose();
                manager.Dispose();
            }
        }
    }
}

/*
 * Edits the settings of one motion device's axes and shows their live status flags. SetMotionStage
 * supplies the device before the form loads. Load then builds two DataTables, one row per axis,
 * that the velocity and resolution grids edit, plus a grid of lamp labels on the status tab. The
 * Apply buttons copy the rows back into the device's Velocity entries by row index and save
 * through its Manager. While the status tab is selected, the device is given UpdateAxisStatus as a
 * callback, which sets each lamp's Tag and repaints, and lb_Paint turns Tag into red or blue.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVALIN.CommonUtility;
using System.Data;

namespace DRAVALIN.Device
{
    public partial class MotionSetupForm : Form, iSetupForm
    {
        /// <summary>
        /// The device being edited. It is null until SetMotionStage and set back to null by
        /// ClearUp, so the builders and Apply handlers check it first.
        /// </summary>
        MotionDevice m_Motion;

        /// <summary>
        /// Velocity grid source. Row i holds axis i, so Apply can write row i straight back to
        /// Velocity[i]; the grid lets users neither add nor delete rows, which keeps that pairing.
        /// </summary>
        System.Data.DataTable m_Table;
        System.Data.DataTable m_TableResolution;
        /// <summary>
        /// Status lamps, one per axis in each array, indexed by the axis number the device passes
        /// to UpdateAxisStatus. Each lamp's Tag holds the bool that lb_Paint reads.
        /// </summary>
        Label[] m_labelAlm;
        Label[] m_labelELN;
        Label[] m_labelELP;
        Label[] m_labelORG;
        Label[] m_labelINP;
        Label[] m_labelServo;
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            // ClearUp runs first so the motion device stops calling UpdateAxisStatus before the
            // controls it touches are disposed. It runs only when code disposes the form: the
            // finalizer thread may not dispose controls.
            if (disposing) ClearUp();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up only the columns of both tables; rows come later from CreateUI, once a device
        /// has been set.
        /// </summary>
        public MotionSetupForm()
        {
            InitializeComponent();
            DoubleBuffered = true;
            m_Table = new System.Data.DataTable("Axis Setup");
            m_Table.Columns.Add("Name", typeof(string));
            m_Table.Columns.Add("StartVel", typeof(double));
            m_Table.Columns.Add("MaxVel", typeof(double));
            m_Table.Columns.Add("HomeStartVel", typeof(double));
            m_Table.Columns.Add("HomeVel", typeof(double));
            m_Table.Columns.Add("JogStartVel", typeof(double));
            m_Table.Columns.Add("JogMaxVel", typeof(double));
            m_Table.Columns.Add("ScanVel", typeof(double));
            m_Table.Columns.Add("Accel", typeof(double));
            m_Table.Columns.Add("Decel", typeof(double));
            m_Table.Columns.Add("PositiveLimit", typeof(double));
            m_Table.Columns.Add("NegativeLimit", typeof(double));
            m_Table.Columns["Name"].ReadOnly = true;
            // Apply converts every value back, so a value cell may not be left empty.
            for (int i = 1; i < m_Table.Columns.Count; i++)
                m_Table.Columns[i].AllowDBNull = false;
            dataGridViewAxisSetup.DataSource = m_Table;

            m_TableResolution = new System.Data.DataTable("Axis Resolution");
            m_TableResolution.Columns.Add("Name", typeof(string));
            m_TableResolution.Columns.Add("Resolution", typeof(double));
            // A read-only column makes the grid's Name cells read-only, which the right-click
            // handler checks, so the transfer dialog opens only on Resolution cells.
            m_TableResolution.Columns["Name"].ReadOnly = true;
            m_TableResolution.Columns["Resolution"].AllowDBNull = false;
            dataGridViewResolutionSetup.DataSource = m_TableResolution;
        }
        /// <summary>
        /// Must be called before the form first loads, since Load builds every table and lamp from
        /// this device.
        /// </summary>
        public void SetMotionStage(MotionDevice pMotion)
        {
            m_Motion = pMotion;
            groupBoxName.Text = m_Motion.Name;
        }
        /// <summary>
        /// Unhooks the status callback first, passing the same null the tab handler passes when the
        /// status tab is left, so no update runs against the controls disposed below. Array.Clear
        /// only drops the references to the lamps already disposed with the page's controls.
        /// </summary>
        public void ClearUp()
        {
            if (m_Motion != null) m_Motion.OnGetAxisStatus(null);
            m_Motion = null;

            m_Table.Clear();
            m_Table.Dispose();
            // Disposing each label, lamp or header also takes it off the page.
            while (tabPageAxisStatus.Controls.Count > 0) tabPageAxisStatus.Controls[0].Dispose();

            m_TableResolution.Clear();
            m_TableResolution.Dispose();

            if (m_labelAlm != null) Array.Clear(m_labelAlm, 0, m_labelAlm.Length);
            if (m_labelELN != null) Array.Clear(m_labelELN, 0, m_labelELN.Length);
            if (m_labelELP != null) Array.Clear(m_labelELP, 0, m_labelELP.Length);
            if (m_labelORG != null) Array.Clear(m_labelORG, 0, m_labelORG.Length);
            if (m_labelINP != null) Array.Clear(m_labelINP, 0, m_labelINP.Length);
            if (m_labelServo != null) Array.Clear(m_labelServo, 0, m_labelServo.Length);
        }

        /// <summary>
        /// Embeds the form as a child control of aParent. TopLevel must be false before the form
        /// can join another control's Controls collection, because WinForms rejects adding a
        /// top-level control. A parent that is not a Control is ignored.
        /// </summary>
        public virtual void Attach(IWin32Window aParent, DockStyle Style)
        {
            if (null == aParent) return;
            if (aParent is Control && null != this)
            {
                Control lParent = aParent as Control;
                TopLevel = false;
                Parent = lParent;
                lParent.Controls.Add(this);
                Dock = Style;
                FormBorderStyle = FormBorderStyle.None;
                Show();
            }
        }
        /// <summary>
        /// Reverses Attach: removes the form from its parent and makes it a free-standing, sizable
        /// window again. It does nothing when the form is not attached.
        /// </summary>
        public virtual void Detach()
        {
            if ((null != this) && (null != Parent))
            {
                Parent.Controls.Remove(this);
                Parent = null;
                TopLevel = true;
                Dock = DockStyle.None;
                FormBorderStyle = FormBorderStyle.Sizable;
            }
        }

        /// <summary>
        /// Runs on Load. Each builder reads only m_Motion, so their order doesn't matter.
        /// </summary>
        public void CreateUI()
        {
            CreateVelocityUI();
            CreateAxisStatusUI();
            CreateResolutionUI();
        }
        /// <summary>
        /// Fills one row per axis in displayed units: speeds and limits are the stored values
        /// multiplied by PulseResolution, while Accel and Decel are shown as stored. For example,
        /// MaxVel 5000 with PulseResolution 0.002 shows 10. Clearing first keeps repeated calls
        /// from stacking rows.
        /// </summary>
        private void CreateVelocityUI()
        {
            m_Table.Clear();
            if (m_Motion != null)
            {
                for (int i = 0; i < m_Motion.AxisNum; i++)
                {
                    m_Table.Rows.Add(new object[]{m_Motion.Velocity[i].Name
                                                 ,m_Motion.Velocity[i].StartVel*m_Motion.Velocity[i].PulseResolution
                                                 ,m_Motion.Velocity[i].MaxVel*m_Motion.Velocity[i].PulseResolution
                                                 ,m_Motion.Velocity[i].HomeStartVel*m_Motion.Velocity[i].PulseResolution
                                                 ,m_Motion.Velocity[i].HomeMaxVel*m_Motion.Velocity[i].PulseResolution
                                                 ,m_Motion.Velocity[i].JogStartVel*m_Motion.Velocity[i].PulseResolution
                                                 ,m_Motion.Velocity[i].JogMaxVel*m_Motion.Velocity[i].PulseResolution
                                                 ,m_Motion.Velocity[i].ScanVel*m_Motion.Velocity[i].PulseResolution
                                                 ,m_Motion.Velocity[i].Accel
                                                 ,m_Motion.Velocity[i].Decel
                                                 ,m_Motion.Velocity[i].PositiveLimit*m_Motion.Velocity[i].PulseResolution
                                                 ,m_Motion.Velocity[i].NegativeLimit*m_Motion.Velocity[i].PulseResolution
                                                 });
                }
            }
        }

        /// <summary>
        /// ActualResolution is shown unscaled, one row per axis, in the same order as the velocity
        /// table.
        /// </summary>
        private void CreateResolutionUI()
        {
            m_TableResolution.Clear();
            if (m_Motion != null)
            {
                for (int i = 0; i < m_Motion.AxisNum; i++)
                {
                    m_TableResolution.Rows.Add(new object[]{m_Motion.Velocity[i].Name
                                                 ,m_Motion.Velocity[i].ActualResolution
                                                 });
                }
            }
        }

        /// <summary>
        /// Builds one row per axis: a name label, then six lamps. Axis i sits at y = 40 + 40·i, so
        /// axis 0 is at 40 and axis 2 at 120. Each lamp's x is its designer header's x plus 15,
        /// which centres the 30-wide lamp under the 60-wide header; the EL- lamp, for example, sits
        /// at 130. Lamps start with Tag false, so lb_Paint draws them blue.
        /// </summary>
        private void CreateAxisStatusUI()
        {
            if (m_Motion != null)
            {
                int Height_Interval = 40;
                m_labelELN = new Label[m_Motion.AxisNum];
                m_labelORG = new Label[m_Motion.AxisNum];
                m_labelELP = new Label[m_Motion.AxisNum];
                m_labelAlm = new Label[m_Motion.AxisNum];
                m_labelINP = new Label[m_Motion.AxisNum];
                m_labelServo = new Label[m_Motion.AxisNum];
                for (int i = 0; i < m_Motion.AxisNum; i++)
                {
                    Label label = new Label
                    {
                        Name = "label" + m_Motion.Velocity[i].Name,
                        Text = m_Motion.Velocity[i].Name,
                        Location = new System.Drawing.Point(5, 40 + Height_Interval * (i)),
                        Size = new System.Drawing.Size(100, 30),
                        BorderStyle = BorderStyle.FixedSingle,
                        BackColor = System.Drawing.Color.YellowGreen,
                    };
                    tabPageAxisStatus.Controls.Add(label);

                    m_labelELN[i] = new Label
                    {
                        Location = new System.Drawing.Point(labelELN.Location.X + 15, label.Location.Y),
                        Size = new System.Drawing.Size(30, 30),
                        BorderStyle = BorderStyle.FixedSingle,
                        BackColor = System.Drawing.Color.Blue,
                        Parent = tabPageAxisStatus,
                        Tag = false
                    };
                    m_labelELN[i].Paint += lb_Paint;
                    tabPageAxisStatus.Controls.Add(m_labelELN[i]);

                    m_labelORG[i] = new Label
                    {
                        Location = new System.Drawing.Point(labelORG.Location.X + 15, label.Location.Y),
                        Size = new System.Drawing.Size(30, 30),
                        BorderStyle = BorderStyle.FixedSingle,
                        BackColor = System.Drawing.Color.Blue,
                        Parent = tabPageAxisStatus,
                        Tag = false
                    };
                    m_labelORG[i].Paint += lb_Paint;
                    tabPageAxisStatus.Controls.Add(m_labelORG[i]);

                    m_labelELP[i] = new Label
                    {
                        Location = new System.Drawing.Point(labelELP.Location.X + 15, label.Location.Y),
                        Size = new System.Drawing.Size(30, 30),
                        BorderStyle = BorderStyle.FixedSingle,
                        BackColor = System.Drawing.Color.Blue,
                        Parent = tabPageAxisStatus,
                        Tag = false
                    };
                    m_labelELP[i].Paint += lb_Paint;
                    tabPageAxisStatus.Controls.Add(m_labelELP[i]);

                    m_labelAlm[i] = new Label
                    {
                        Location = new System.Drawing.Point(labelALM.Location.X + 15, label.Location.Y),
                        Size = new System.Drawing.Size(30, 30),
                        BorderStyle = BorderStyle.FixedSingle,
                        BackColor = System.Drawing.Color.Blue,
                        Parent = tabPageAxisStatus,
                        Tag = false
                    };
                    m_labelAlm[i].Paint += lb_Paint;
                    tabPageAxisStatus.Controls.Add(m_labelAlm[i]);

                    m_labelINP[i] = new Label
                    {
                        Location = new System.Drawing.Point(labelINP.Location.X + 15, label.Location.Y),
                        Size = new System.Drawing.Size(30, 30),
                        BorderStyle = BorderStyle.FixedSingle,
                        BackColor = System.Drawing.Color.Blue,
                        Parent = tabPageAxisStatus,
                        Tag = false
                    };
                    m_labelINP[i].Paint += lb_Paint;
                    tabPageAxisStatus.Controls.Add(m_labelINP[i]);

                    m_labelServo[i] = new Label
                    {
                        Location = new System.Drawing.Point(labelServo.Location.X + 15, label.Location.Y),
                        Size = new System.Drawing.Size(30, 30),
                        BorderStyle = BorderStyle.FixedSingle,
                        BackColor = System.Drawing.Color.Blue,
                        Parent = tabPageAxisStatus,
                        Tag = false
                    };
                    m_labelServo[i].Paint += lb_Paint;
                    tabPageAxisStatus.Controls.Add(m_labelServo[i]);
                }
            }
        }

        public void UpdateAxisPosition(int aAxis, double aPosition)
        {

        }

        /// <summary>
        /// Called by the motion device while the status tab is selected, from whatever thread the
        /// device uses. Invoke runs the update on the UI thread and blocks the caller until it
        /// finishes. Nothing happens while the form is hidden.
        /// </summary>
        public void UpdateAxisStatus(int aAxis, ushort Status)
        {
            Action pAction = new Action(() =>
                {
                    if (!Visible || this == null) return;

                    // Updates that arrive while another tab is showing are dropped.
                    if (tabControl1.SelectedTab == tabPageAxisStatus)
                    {
                        // Each lamp's Tag becomes true only when every bit of its flag is set in
                        // Status. Only Tag changes here; the colour follows through lb_Paint
                        // during the Refresh below.
                        if (m_labelAlm[aAxis] != null) m_labelAlm[aAxis].Tag = ((Status & (int)MotionDevice.EAxisStatus.HW_CW_LIMIT_ERROR) == (int)MotionDevice.EAxisStatus.HW_CW_LIMIT_ERROR);
                        if (m_labelELP[aAxis] != null) m_labelELP[aAxis].Tag = ((Status & (int)MotionDevice.EAxisStatus.HW_CW_LIMIT) == (int)MotionDevice.EAxisStatus.HW_CW_LIMIT);
                        if (m_labelELN[aAxis] != null) m_labelELN[aAxis].Tag = ((Status & (int)MotionDevice.EAxisStatus.HW_CCW_LIMIT) == (int)MotionDevice.EAxisStatus.HW_CCW_LIMIT);
                        if (m_labelORG[aAxis] != null) m_labelORG[aAxis].Tag = ((Status & (int)MotionDevice.EAxisStatus.HW_HOME_LIMIT) == (int)MotionDevice.EAxisStatus.HW_HOME_LIMIT);
                        if (m_labelINP[aAxis] != null) m_labelINP[aAxis].Tag = ((Status & (int)MotionDevice.EAxisStatus.INPOSION_ERROR) == (int)MotionDevice.EAxisStatus.INPOSION_ERROR);
                        if (m_labelServo[aAxis] != null) m_labelServo[aAxis].Tag = ((Status & (int)MotionDevice.EAxisStatus.SERVO_OFF) == (int)MotionDevice.EAxisStatus.SERVO_OFF);

                        // Refresh repaints the page and its child lamps at once rather than
                        // queuing an invalidate, so the colours follow each update.
                        tabPageAxisStatus.Refresh();
                    }
                });
            if (Visible)
                Invoke(pAction);
        }

        /// <summary>
        /// Reverses the display scaling of CreateVelocityUI. Each speed and limit is divided by
        /// PulseResolution before it is stored, so 10 entered with PulseResolution 0.002 stores
        /// 5000; Accel and Decel are stored as entered. A PulseResolution of 0 gives an infinite or
        /// NaN double rather than an exception. Soft limits are then enabled for each axis with 1,
        /// and the settings are saved once after the loop.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            if (m_Motion != null && m_Motion.Velocity != null)
            {
                for (int i = 0; i < m_Table.Rows.Count; i++)
                {
                    m_Motion.Velocity[i].Name = m_Table.Rows[i]["Name"].ToString();
                    m_Motion.Velocity[i].StartVel = Convert.ToDouble(m_Table.Rows[i]["StartVel"])/m_Motion.Velocity[i].PulseResolution;
                    m_Motion.Velocity[i].MaxVel = Convert.ToDouble(m_Table.Rows[i]["MaxVel"])/m_Motion.Velocity[i].PulseResolution;
                    m_Motion.Velocity[i].HomeStartVel = Convert.ToDouble(m_Table.Rows[i]["HomeStartVel"])/m_Motion.Velocity[i].PulseResolution;
                    m_Motion.Velocity[i].HomeMaxVel = Convert.ToDouble(m_Table.Rows[i]["HomeVel"])/m_Motion.Velocity[i].PulseResolution;
                    m_Motion.Velocity[i].JogStartVel = Convert.ToDouble(m_Table.Rows[i]["JogStartVel"]) / m_Motion.Velocity[i].PulseResolution;
                    m_Motion.Velocity[i].JogMaxVel = Convert.ToDouble(m_Table.Rows[i]["JogMaxVel"]) / m_Motion.Velocity[i].PulseResolution;
                    m_Motion.Velocity[i].ScanVel = Convert.ToDouble(m_Table.Rows[i]["ScanVel"])/m_Motion.Velocity[i].PulseResolution;
                    m_Motion.Velocity[i].Accel = Convert.ToDouble(m_Table.Rows[i]["Accel"]);
                    m_Motion.Velocity[i].Decel = Convert.ToDouble(m_Table.Rows[i]["Decel"]);
                    m_Motion.Velocity[i].PositiveLimit = Convert.ToDouble(m_Table.Rows[i]["PositiveLimit"]) / m_Motion.Velocity[i].PulseResolution;
                    m_Motion.Velocity[i].NegativeLimit = Convert.ToDouble(m_Table.Rows[i]["NegativeLimit"]) / m_Motion.Velocity[i].PulseResolution;
                    m_Motion.EnableSoftLimit(i, 1);
                }
                m_Motion.Manager.SaveToFile();
            }

        }
        /// <summary>
        /// Stores each Resolution cell as entered, with no scaling, then saves once.
        /// </summary>
        private void buttonApplyResolution_Click(object sender, EventArgs e)
        {
            if (m_Motion != null && m_Motion.Velocity != null)
            {
                for (int i = 0; i < m_Table.Rows.Count; i++)
                {
                    m_Motion.Velocity[i].ActualResolution = Convert.ToDouble(m_TableResolution.Rows[i]["Resolution"]);
                }
                
                m_Motion.Manager.SaveToFile();
            }

        }

        /// <summary>
        /// The colour follows Tag: red when true, blue when false. The cast needs Tag to be a bool,
        /// which each lamp gets at creation and from UpdateAxisStatus.
        /// </summary>
        void lb_Paint(object sender, PaintEventArgs e)
        {
            if (sender is Control)
            {
                Control ctrl = sender as Control;
                if ((bool)ctrl.Tag == true)
                    ctrl.BackColor = System.Drawing.Color.Red;
                else
                    ctrl.BackColor = System.Drawing.Color.Blue;
            }
        }

        /// <summary>
        /// Subscribes UpdateAxisStatus only while the status tab is showing and passes null
        /// otherwise, so the device doesn't drive updates that would be ignored. Needs m_Motion to
        /// be set.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTab == tabPageAxisStatus)
            {
                m_Motion.OnGetAxisStatus(UpdateAxisStatus);
            }
            else
            {
                m_Motion.OnGetAxisStatus(null);
            }
        }

        /// <summary>
        /// Builds all three tabs from the device given to SetMotionStage.
        /// </summary>
        private void SetupForm8158_Load(object sender, EventArgs e)
        {
            CreateUI();
        }

        /// <summary>
        /// Header clicks arrive with an index of -1, which the first check skips.
        /// </summary>
        private void dataGridViewResolutionSetup_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0) return;
            DataGridViewCell cell = this.dataGridViewResolutionSetup[e.ColumnIndex, e.RowIndex];

            // A right-click on an editable cell opens the TransferForm at the cursor. Only an OK
            // result writes form.Resolution into the cell, and it reaches the device only when
            // Apply is pressed. ShowDialog doesn't dispose a form when it closes, hence the
            // explicit Dispose.
            if (cell.ReadOnly == false && e.Button == MouseButtons.Right)
            {
                TransferForm form = new TransferForm();
                form.StartPosition = FormStartPosition.Manual;
                form.Location = new Point(Cursor.Position.X, Cursor.Position.Y);

                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    cell.Value = form.Resolution;
                }
                form.Dispose();
            }
        }
    }
}

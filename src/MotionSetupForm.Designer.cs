namespace DRAVALIN.Device
{
    partial class MotionSetupForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        System.Windows.Forms.TabControl tabControl1;
        System.Windows.Forms.TabPage tabPageAxisSetup;
        System.Windows.Forms.TabPage tabPageAxisStatus;
        System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        System.Windows.Forms.Panel panelAxisSetup;
        System.Windows.Forms.Button buttonApply;
        System.Windows.Forms.DataGridView dataGridViewAxisSetup;

        System.Windows.Forms.Label labelServo;
        System.Windows.Forms.Label labelALM;
        System.Windows.Forms.Label labelELP;
        System.Windows.Forms.Label labelORG;
        System.Windows.Forms.Label labelELN;
        System.Windows.Forms.Label labelINP;
        System.Windows.Forms.TabPage tabPageAxisResolution;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Panel panelAxisResolution;
        private System.Windows.Forms.Button buttonApplyResolution;
        private System.Windows.Forms.DataGridView dataGridViewResolutionSetup;
        private System.Windows.Forms.GroupBox groupBoxName;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageAxisSetup = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelAxisSetup = new System.Windows.Forms.Panel();
            this.buttonApply = new System.Windows.Forms.Button();
            this.dataGridViewAxisSetup = new System.Windows.Forms.DataGridView();
            this.tabPageAxisStatus = new System.Windows.Forms.TabPage();
            this.labelINP = new System.Windows.Forms.Label();
            this.labelServo = new System.Windows.Forms.Label();
            this.labelALM = new System.Windows.Forms.Label();
            this.labelELP = new System.Windows.Forms.Label();
            this.labelORG = new System.Windows.Forms.Label();
            this.labelELN = new System.Windows.Forms.Label();
            this.tabPageAxisResolution = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panelAxisResolution = new System.Windows.Forms.Panel();
            this.buttonApplyResolution = new System.Windows.Forms.Button();
            this.dataGridViewResolutionSetup = new System.Windows.Forms.DataGridView();
            this.groupBoxName = new System.Windows.Forms.GroupBox();
            this.tabControl1.SuspendLayout();
            this.tabPageAxisSetup.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelAxisSetup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewAxisSetup)).BeginInit();
            this.tabPageAxisStatus.SuspendLayout();
            this.tabPageAxisResolution.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panelAxisResolution.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewResolutionSetup)).BeginInit();
            this.groupBoxName.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.tabControl1.Controls.Add(this.tabPageAxisSetup);
            this.tabControl1.Controls.Add(this.tabPageAxisStatus);
            this.tabControl1.Controls.Add(this.tabPageAxisResolution);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(3, 22);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(978, 417);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPageAxisSetup
            // 
            this.tabPageAxisSetup.AutoScroll = true;
            this.tabPageAxisSetup.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tabPageAxisSetup.Controls.Add(this.tableLayoutPanel1);
            this.tabPageAxisSetup.Location = new System.Drawing.Point(4, 31);
            this.tabPageAxisSetup.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPageAxisSetup.Name = "tabPageAxisSetup";
            this.tabPageAxisSetup.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPageAxisSetup.Size = new System.Drawing.Size(970, 382);
            this.tabPageAxisSetup.TabIndex = 0;
            this.tabPageAxisSetup.Text = "Axis Setup";
            this.tabPageAxisSetup.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panelAxisSetup, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.dataGridViewAxisSetup, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(4, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(960, 370);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panelAxisSetup
            // 
            this.panelAxisSetup.Controls.Add(this.buttonApply);
            this.panelAxisSetup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAxisSetup.Location = new System.Drawing.Point(1, 321);
            this.panelAxisSetup.Margin = new System.Windows.Forms.Padding(1);
            this.panelAxisSetup.Name = "panelAxisSetup";
            this.panelAxisSetup.Size = new System.Drawing.Size(958, 48);
            this.panelAxisSetup.TabIndex = 1;
            // 
            // buttonApply
            // 
            this.buttonApply.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonApply.Font = new System.Drawing.Font("Consolas", 14.25F, System.Drawing.FontStyle.Bold);
            this.buttonApply.Location = new System.Drawing.Point(0, 0);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(958, 48);
            this.buttonApply.TabIndex = 0;
            this.buttonApply.Text = "Apply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // dataGridViewAxisSetup
            // 
            this.dataGridViewAxisSetup.AllowUserToAddRows = false;
            this.dataGridViewAxisSetup.AllowUserToDeleteRows = false;
            this.dataGridViewAxisSetup.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewAxisSetup.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewAxisSetup.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Consolas", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewAxisSetup.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewAxisSetup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewAxisSetup.Location = new System.Drawing.Point(3, 3);
            this.dataGridViewAxisSetup.Name = "dataGridViewAxisSetup";
            this.dataGridViewAxisSetup.RowHeadersVisible = false;
            this.dataGridViewAxisSetup.RowTemplate.Height = 24;
            this.dataGridViewAxisSetup.Size = new System.Drawing.Size(954, 314);
            this.dataGridViewAxisSetup.TabIndex = 2;
            // 
            // tabPageAxisStatus
            // 
            this.tabPageAxisStatus.AutoScroll = true;
            this.tabPageAxisStatus.Controls.Add(this.labelINP);
            this.tabPageAxisStatus.Controls.Add(this.labelServo);
            this.tabPageAxisStatus.Controls.Add(this.labelALM);
            this.tabPageAxisStatus.Controls.Add(this.labelELP);
            this.tabPageAxisStatus.Controls.Add(this.labelORG);
            this.tabPageAxisStatus.Controls.Add(this.labelELN);
            this.tabPageAxisStatus.Location = new System.Drawing.Point(4, 31);
            this.tabPageAxisStatus.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPageAxisStatus.Name = "tabPageAxisStatus";
            this.tabPageAxisStatus.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPageAxisStatus.Size = new System.Drawing.Size(976, 407);
            this.tabPageAxisStatus.TabIndex = 1;
            this.tabPageAxisStatus.Text = "Axis Status";
            this.tabPageAxisStatus.UseVisualStyleBackColor = true;
            // 
            // labelINP
            // 
            this.labelINP.Location = new System.Drawing.Point(394, 5);
            this.labelINP.Name = "labelINP";
            this.labelINP.Size = new System.Drawing.Size(60, 25);
            this.labelINP.TabIndex = 5;
            this.labelINP.Text = "INP";
            this.labelINP.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelServo
            // 
            this.labelServo.Location = new System.Drawing.Point(460, 5);
            this.labelServo.Name = "labelServo";
            this.labelServo.Size = new System.Drawing.Size(60, 25);
            this.labelServo.TabIndex = 4;
            this.labelServo.Text = "SERVO";
            this.labelServo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelALM
            // 
            this.labelALM.Location = new System.Drawing.Point(328, 5);
            this.labelALM.Name = "labelALM";
            this.labelALM.Size = new System.Drawing.Size(60, 25);
            this.labelALM.TabIndex = 3;
            this.labelALM.Text = "ALM";
            this.labelALM.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelELP
            // 
            this.labelELP.Location = new System.Drawing.Point(257, 5);
            this.labelELP.Name = "labelELP";
            this.labelELP.Size = new System.Drawing.Size(60, 25);
            this.labelELP.TabIndex = 2;
            this.labelELP.Text = "EL+";
            this.labelELP.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelORG
            // 
            this.labelORG.Location = new System.Drawing.Point(186, 5);
            this.labelORG.Name = "labelORG";
            this.labelORG.Size = new System.Drawing.Size(60, 25);
            this.labelORG.TabIndex = 1;
            this.labelORG.Text = "ORG";
            this.labelORG.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelELN
            // 
            this.labelELN.Location = new System.Drawing.Point(115, 5);
            this.labelELN.Name = "labelELN";
            this.labelELN.Size = new System.Drawing.Size(60, 25);
            this.labelELN.TabIndex = 0;
            this.labelELN.Text = "EL-";
            this.labelELN.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tabPageAxisResolution
            // 
            this.tabPageAxisResolution.Controls.Add(this.tableLayoutPanel2);
            this.tabPageAxisResolution.Location = new System.Drawing.Point(4, 31);
            this.tabPageAxisResolution.Name = "tabPageAxisResolution";
            this.tabPageAxisResolution.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAxisResolution.Size = new System.Drawing.Size(976, 407);
            this.tabPageAxisResolution.TabIndex = 2;
            this.tabPageAxisResolution.Text = "Axis Resolution";
            this.tabPageAxisResolution.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.panelAxisResolution, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.dataGridViewResolutionSetup, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(970, 401);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // panelAxisResolution
            // 
            this.panelAxisResolution.Controls.Add(this.buttonApplyResolution);
            this.panelAxisResolution.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAxisResolution.Location = new System.Drawing.Point(1, 352);
            this.panelAxisResolution.Margin = new System.Windows.Forms.Padding(1);
            this.panelAxisResolution.Name = "panelAxisResolution";
            this.panelAxisResolution.Size = new System.Drawing.Size(968, 48);
            this.panelAxisResolution.TabIndex = 1;
            // 
            // buttonApplyResolution
            // 
            this.buttonApplyResolution.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonApplyResolution.Font = new System.Drawing.Font("Consolas", 14.25F, System.Drawing.FontStyle.Bold);
            this.buttonApplyResolution.Location = new System.Drawing.Point(0, 0);
            this.buttonApplyResolution.Name = "buttonApplyResolution";
            this.buttonApplyResolution.Size = new System.Drawing.Size(968, 48);
            this.buttonApplyResolution.TabIndex = 0;
            this.buttonApplyResolution.Text = "Apply";
            this.buttonApplyResolution.UseVisualStyleBackColor = true;
            this.buttonApplyResolution.Click += new System.EventHandler(this.buttonApplyResolution_Click);
            // 
            // dataGridViewResolutionSetup
            // 
            this.dataGridViewResolutionSetup.AllowUserToAddRows = false;
            this.dataGridViewResolutionSetup.AllowUserToDeleteRows = false;
            this.dataGridViewResolutionSetup.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewResolutionSetup.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewResolutionSetup.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Consolas", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewResolutionSetup.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewResolutionSetup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewResolutionSetup.Location = new System.Drawing.Point(3, 3);
            this.dataGridViewResolutionSetup.Name = "dataGridViewResolutionSetup";
            this.dataGridViewResolutionSetup.RowHeadersVisible = false;
            this.dataGridViewResolutionSetup.RowTemplate.Height = 24;
            this.dataGridViewResolutionSetup.Size = new System.Drawing.Size(964, 345);
            this.dataGridViewResolutionSetup.TabIndex = 2;
            this.dataGridViewResolutionSetup.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewResolutionSetup_CellMouseClick);
            // 
            // groupBoxName
            // 
            this.groupBoxName.Controls.Add(this.tabControl1);
            this.groupBoxName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxName.Location = new System.Drawing.Point(0, 0);
            this.groupBoxName.Name = "groupBoxName";
            this.groupBoxName.Size = new System.Drawing.Size(984, 442);
            this.groupBoxName.TabIndex = 1;
            this.groupBoxName.TabStop = false;
            this.groupBoxName.Text = "Name";
            // 
            // MotionSetupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(984, 442);
            this.Controls.Add(this.groupBoxName);
            this.Font = new System.Drawing.Font("Consolas", 12F, System.Drawing.FontStyle.Bold);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "MotionSetupForm";
            this.Text = "SetupForm";
            this.Load += new System.EventHandler(this.SetupForm8158_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPageAxisSetup.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panelAxisSetup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewAxisSetup)).EndInit();
            this.tabPageAxisStatus.ResumeLayout(false);
            this.tabPageAxisResolution.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panelAxisResolution.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewResolutionSetup)).EndInit();
            this.groupBoxName.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion


    }
}

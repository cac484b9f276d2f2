namespace Alleza.Nup
{
    partial class FormAdvance
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAdvance));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.splitContainerPropertryGridNup = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.dgvStatus = new System.Windows.Forms.DataGridView();
            this.dataGridViewProgressbarColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.shellControl1 = new Alleza.UILibrary.ShellControl();
            this.rtbLog = new System.Windows.Forms.RichTextBox();
            this.dgvInformation = new System.Windows.Forms.DataGridView();
            this.ColSTATUS = new DataGridViewProgressbarColumn();
            this.ColFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColTargetName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColFileType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColResult = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDetect = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColLatest = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColRemark = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColTapPosition = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColChecked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.comboBoxVersion = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.dgvProgress = new System.Windows.Forms.DataGridView();
            this.Column1 = new DataGridViewProgressbarColumn();
            this.radioButtonBeta = new System.Windows.Forms.RadioButton();
            this.checkBoxManual = new System.Windows.Forms.CheckBox();
            this.radioButtonRTM = new System.Windows.Forms.RadioButton();
            this.radioButtonRC = new System.Windows.Forms.RadioButton();
            this.comboBoxModelList = new System.Windows.Forms.ComboBox();
            this.lblUserMessage = new System.Windows.Forms.Label();
            this.bttnUpdate = new System.Windows.Forms.Button();
            this.bttnExit = new System.Windows.Forms.Button();
            this.bttnDetail = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.propertyGridNup = new System.Windows.Forms.PropertyGrid();
            this.TimerForIcon = new System.Windows.Forms.Timer(this.components);
            this.BottomToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.TopToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.RightToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.LeftToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.ContentPanel = new System.Windows.Forms.ToolStripContentPanel();
            this.backgroundWorker_Program = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker_Detect = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker_Extraction = new System.ComponentModel.BackgroundWorker();
            this.dataGridViewProgressbarColumn2 = new DataGridViewProgressbarColumn();
            this.dataGridViewProgressbarColumn3 = new DataGridViewProgressbarColumn();
            this.dataGridViewProgressbarColumn4 = new DataGridViewProgressbarColumn();
            this.dataGridViewProgressbarColumn5 = new DataGridViewProgressbarColumn();
            this.dataGridViewProgressbarColumn6 = new DataGridViewProgressbarColumn();
            this.dataGridViewProgressbarColumn7 = new DataGridViewProgressbarColumn();
            this.dataGridViewProgressbarColumn8 = new DataGridViewProgressbarColumn();
            this.dataGridViewProgressbarColumn9 = new DataGridViewProgressbarColumn();
            this.dataGridViewProgressbarColumn10 = new DataGridViewProgressbarColumn();
            this.backgroundWorker_Read = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker_xc3sprog = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker_Reboot = new System.ComponentModel.BackgroundWorker();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.splitContainerPropertryGridNup.Panel1.SuspendLayout();
            this.splitContainerPropertryGridNup.Panel2.SuspendLayout();
            this.splitContainerPropertryGridNup.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvInformation)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProgress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainerPropertryGridNup);
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.TopToolStripPanelVisible = false;
            // 
            // splitContainerPropertryGridNup
            // 
            this.splitContainerPropertryGridNup.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.splitContainerPropertryGridNup, "splitContainerPropertryGridNup");
            this.splitContainerPropertryGridNup.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerPropertryGridNup.Name = "splitContainerPropertryGridNup";
            // 
            // splitContainerPropertryGridNup.Panel1
            // 
            resources.ApplyResources(this.splitContainerPropertryGridNup.Panel1, "splitContainerPropertryGridNup.Panel1");
            this.splitContainerPropertryGridNup.Panel1.Controls.Add(this.tableLayoutPanel1);
            // 
            // splitContainerPropertryGridNup.Panel2
            // 
            this.splitContainerPropertryGridNup.Panel2.Controls.Add(this.propertyGridNup);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.dgvStatus, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.shellControl1, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.rtbLog, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.dgvInformation, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // dgvStatus
            // 
            this.dgvStatus.BackgroundColor = System.Drawing.Color.Black;
            this.dgvStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvStatus.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvStatus.ColumnHeadersVisible = false;
            this.dgvStatus.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewProgressbarColumn1});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvStatus.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.dgvStatus, "dgvStatus");
            this.dgvStatus.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvStatus.GridColor = System.Drawing.Color.DimGray;
            this.dgvStatus.Name = "dgvStatus";
            this.dgvStatus.ReadOnly = true;
            this.dgvStatus.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvStatus.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvStatus.RowHeadersVisible = false;
            this.dgvStatus.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvStatus.RowTemplate.Height = 23;
            this.dgvStatus.RowTemplate.ReadOnly = true;
            this.dgvStatus.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // dataGridViewProgressbarColumn1
            // 
            this.dataGridViewProgressbarColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewProgressbarColumn1, "dataGridViewProgressbarColumn1");
            this.dataGridViewProgressbarColumn1.Name = "dataGridViewProgressbarColumn1";
            this.dataGridViewProgressbarColumn1.ReadOnly = true;
            this.dataGridViewProgressbarColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewProgressbarColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // shellControl1
            // 
            ((System.Windows.Forms.Control)this.shellControl1).BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.shellControl1, "shellControl1");
            this.shellControl1.Mode = "Normal";
            ((System.Windows.Forms.Control)this.shellControl1).Name = "shellControl1";
            this.shellControl1.Prompt = ">>>";
            this.shellControl1.ShellTextBackColor = System.Drawing.Color.Black;
            this.shellControl1.ShellTextFont = new System.Drawing.Font("바탕체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.shellControl1.ShellTextForeColor = System.Drawing.Color.WhiteSmoke;
            this.shellControl1.CommandEntered += new Alleza.UILibrary.EventCommandEntered(this.shellControl1_CommandEntered);
            ((System.Windows.Forms.UserControl)this.shellControl1).Load += new System.EventHandler(this.shellControl1_Load);
            // 
            // rtbLog
            // 
            this.rtbLog.AcceptsTab = true;
            this.rtbLog.AutoWordSelection = true;
            this.rtbLog.BackColor = System.Drawing.Color.Black;
            this.rtbLog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.rtbLog, "rtbLog");
            this.rtbLog.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.rtbLog.Name = "rtbLog";
            this.rtbLog.ReadOnly = true;
            this.rtbLog.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.rtbLog_PreviewKeyDown);
            this.rtbLog.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mViewLogText_KeyPress);
            this.rtbLog.TextChanged += new System.EventHandler(this.rtbLog_TextChanged);
            // 
            // dgvInformation
            // 
            this.dgvInformation.AllowUserToAddRows = false;
            this.dgvInformation.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvInformation.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvInformation.BackgroundColor = System.Drawing.Color.Black;
            this.dgvInformation.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvInformation.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.RoyalBlue;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvInformation.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvInformation.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColSTATUS,
            this.ColFile,
            this.ColTargetName,
            this.ColFileType,
            this.ColResult,
            this.ColDetect,
            this.ColLatest,
            this.ColRemark,
            this.ColTapPosition,
            this.ColChecked});
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.RoyalBlue;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvInformation.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.dgvInformation, "dgvInformation");
            this.dgvInformation.EnableHeadersVisualStyles = false;
            this.dgvInformation.GridColor = System.Drawing.Color.Gray;
            this.dgvInformation.Name = "dgvInformation";
            this.dgvInformation.ReadOnly = true;
            this.dgvInformation.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.Color.RoyalBlue;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvInformation.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.dgvInformation.RowHeadersVisible = false;
            this.dgvInformation.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle7.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.Color.RoyalBlue;
            this.dgvInformation.RowsDefaultCellStyle = dataGridViewCellStyle7;
            this.dgvInformation.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.Black;
            this.dgvInformation.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.White;
            this.dgvInformation.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.RoyalBlue;
            this.dgvInformation.RowTemplate.Height = 23;
            this.dgvInformation.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvInformation.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.dgvInformation_UserDeletingRow);
            // 
            // ColSTATUS
            // 
            this.ColSTATUS.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.NullValue = resources.GetObject("dataGridViewCellStyle4.NullValue");
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.Black;
            this.ColSTATUS.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.ColSTATUS, "ColSTATUS");
            this.ColSTATUS.Name = "ColSTATUS";
            this.ColSTATUS.ReadOnly = true;
            this.ColSTATUS.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // ColFile
            // 
            resources.ApplyResources(this.ColFile, "ColFile");
            this.ColFile.Name = "ColFile";
            this.ColFile.ReadOnly = true;
            this.ColFile.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColTargetName
            // 
            this.ColTargetName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.ColTargetName, "ColTargetName");
            this.ColTargetName.Name = "ColTargetName";
            this.ColTargetName.ReadOnly = true;
            this.ColTargetName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColFileType
            // 
            this.ColFileType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.ColFileType, "ColFileType");
            this.ColFileType.Name = "ColFileType";
            this.ColFileType.ReadOnly = true;
            this.ColFileType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColResult
            // 
            this.ColResult.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.ColResult, "ColResult");
            this.ColResult.Name = "ColResult";
            this.ColResult.ReadOnly = true;
            this.ColResult.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColDetect
            // 
            resources.ApplyResources(this.ColDetect, "ColDetect");
            this.ColDetect.Name = "ColDetect";
            this.ColDetect.ReadOnly = true;
            this.ColDetect.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColLatest
            // 
            resources.ApplyResources(this.ColLatest, "ColLatest");
            this.ColLatest.Name = "ColLatest";
            this.ColLatest.ReadOnly = true;
            this.ColLatest.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColRemark
            // 
            this.ColRemark.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.ColRemark, "ColRemark");
            this.ColRemark.Name = "ColRemark";
            this.ColRemark.ReadOnly = true;
            this.ColRemark.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColTapPosition
            // 
            resources.ApplyResources(this.ColTapPosition, "ColTapPosition");
            this.ColTapPosition.Name = "ColTapPosition";
            this.ColTapPosition.ReadOnly = true;
            // 
            // ColChecked
            // 
            resources.ApplyResources(this.ColChecked, "ColChecked");
            this.ColChecked.Name = "ColChecked";
            this.ColChecked.ReadOnly = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.comboBoxVersion);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.dgvProgress);
            this.panel1.Controls.Add(this.radioButtonBeta);
            this.panel1.Controls.Add(this.checkBoxManual);
            this.panel1.Controls.Add(this.radioButtonRTM);
            this.panel1.Controls.Add(this.radioButtonRC);
            this.panel1.Controls.Add(this.comboBoxModelList);
            this.panel1.Controls.Add(this.lblUserMessage);
            this.panel1.Controls.Add(this.bttnUpdate);
            this.panel1.Controls.Add(this.bttnExit);
            this.panel1.Controls.Add(this.bttnDetail);
            this.panel1.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // comboBoxVersion
            // 
            this.comboBoxVersion.BackColor = System.Drawing.Color.Black;
            this.comboBoxVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxVersion, "comboBoxVersion");
            this.comboBoxVersion.ForeColor = System.Drawing.Color.White;
            this.comboBoxVersion.Name = "comboBoxVersion";
            this.comboBoxVersion.SelectedIndexChanged += new System.EventHandler(this.comboBoxVersion_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Image = global::Alleza.Nup.Properties.Resources.Downloads;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // dgvProgress
            // 
            this.dgvProgress.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgvProgress, "dgvProgress");
            this.dgvProgress.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvProgress.BackgroundColor = System.Drawing.Color.Black;
            this.dgvProgress.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvProgress.ColumnHeadersVisible = false;
            this.dgvProgress.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1});
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle8.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvProgress.DefaultCellStyle = dataGridViewCellStyle8;
            this.dgvProgress.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvProgress.GridColor = System.Drawing.Color.DimGray;
            this.dgvProgress.MultiSelect = false;
            this.dgvProgress.Name = "dgvProgress";
            this.dgvProgress.ReadOnly = true;
            this.dgvProgress.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle9.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvProgress.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.dgvProgress.RowHeadersVisible = false;
            this.dgvProgress.RowTemplate.Height = 23;
            this.dgvProgress.RowTemplate.ReadOnly = true;
            this.dgvProgress.TabStop = false;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // radioButtonBeta
            // 
            resources.ApplyResources(this.radioButtonBeta, "radioButtonBeta");
            this.radioButtonBeta.FlatAppearance.CheckedBackColor = System.Drawing.Color.Red;
            this.radioButtonBeta.Name = "radioButtonBeta";
            this.radioButtonBeta.UseCompatibleTextRendering = true;
            this.radioButtonBeta.UseVisualStyleBackColor = true;
            this.radioButtonBeta.CheckedChanged += new System.EventHandler(this.radioButtonBeta_CheckedChanged);
            // 
            // checkBoxManual
            // 
            resources.ApplyResources(this.checkBoxManual, "checkBoxManual");
            this.checkBoxManual.Name = "checkBoxManual";
            this.checkBoxManual.UseVisualStyleBackColor = true;
            this.checkBoxManual.CheckedChanged += new System.EventHandler(this.checkBoxManual_CheckedChanged);
            // 
            // radioButtonRTM
            // 
            resources.ApplyResources(this.radioButtonRTM, "radioButtonRTM");
            this.radioButtonRTM.Checked = true;
            this.radioButtonRTM.FlatAppearance.CheckedBackColor = System.Drawing.Color.Red;
            this.radioButtonRTM.Name = "radioButtonRTM";
            this.radioButtonRTM.TabStop = true;
            this.radioButtonRTM.UseCompatibleTextRendering = true;
            this.radioButtonRTM.UseVisualStyleBackColor = true;
            this.radioButtonRTM.CheckedChanged += new System.EventHandler(this.radioButtonRTM_CheckedChanged);
            // 
            // radioButtonRC
            // 
            resources.ApplyResources(this.radioButtonRC, "radioButtonRC");
            this.radioButtonRC.Name = "radioButtonRC";
            this.radioButtonRC.UseCompatibleTextRendering = true;
            this.radioButtonRC.UseVisualStyleBackColor = true;
            this.radioButtonRC.CheckedChanged += new System.EventHandler(this.radioButtonRC_CheckedChanged);
            // 
            // comboBoxModelList
            // 
            this.comboBoxModelList.BackColor = System.Drawing.Color.Black;
            this.comboBoxModelList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxModelList, "comboBoxModelList");
            this.comboBoxModelList.ForeColor = System.Drawing.Color.White;
            this.comboBoxModelList.Name = "comboBoxModelList";
            this.comboBoxModelList.SelectedIndexChanged += new System.EventHandler(this.comboBoxModelList_SelectedIndexChanged);
            // 
            // lblUserMessage
            // 
            resources.ApplyResources(this.lblUserMessage, "lblUserMessage");
            this.lblUserMessage.BackColor = System.Drawing.Color.Black;
            this.lblUserMessage.Name = "lblUserMessage";
            // 
            // bttnUpdate
            // 
            this.bttnUpdate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.bttnUpdate.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bttnUpdate.FlatAppearance.BorderSize = 2;
            this.bttnUpdate.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.bttnUpdate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Black;
            this.bttnUpdate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.bttnUpdate, "bttnUpdate");
            this.bttnUpdate.ForeColor = System.Drawing.Color.Black;
            this.bttnUpdate.Name = "bttnUpdate";
            this.bttnUpdate.UseCompatibleTextRendering = true;
            this.bttnUpdate.UseVisualStyleBackColor = false;
            this.bttnUpdate.Click += new System.EventHandler(this.bttnUpdate_Click);
            // 
            // bttnExit
            // 
            this.bttnExit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.bttnExit.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bttnExit.FlatAppearance.BorderSize = 2;
            this.bttnExit.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.bttnExit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Black;
            this.bttnExit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.bttnExit, "bttnExit");
            this.bttnExit.ForeColor = System.Drawing.Color.Black;
            this.bttnExit.Name = "bttnExit";
            this.bttnExit.UseCompatibleTextRendering = true;
            this.bttnExit.UseVisualStyleBackColor = false;
            this.bttnExit.Click += new System.EventHandler(this.bttnExit_Click);
            // 
            // bttnDetail
            // 
            this.bttnDetail.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.bttnDetail.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bttnDetail.FlatAppearance.BorderSize = 2;
            this.bttnDetail.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.bttnDetail.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Black;
            this.bttnDetail.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.bttnDetail, "bttnDetail");
            this.bttnDetail.ForeColor = System.Drawing.Color.Black;
            this.bttnDetail.Name = "bttnDetail";
            this.bttnDetail.UseCompatibleTextRendering = true;
            this.bttnDetail.UseVisualStyleBackColor = false;
            this.bttnDetail.Click += new System.EventHandler(this.bttnDetail_Click);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackColor = System.Drawing.Color.Black;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // propertyGridNup
            // 
            this.propertyGridNup.CategoryForeColor = System.Drawing.Color.White;
            this.propertyGridNup.CommandsDisabledLinkColor = System.Drawing.Color.Black;
            this.propertyGridNup.CommandsForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.propertyGridNup, "propertyGridNup");
            this.propertyGridNup.HelpBackColor = System.Drawing.Color.Black;
            this.propertyGridNup.HelpForeColor = System.Drawing.Color.White;
            this.propertyGridNup.LineColor = System.Drawing.Color.DimGray;
            this.propertyGridNup.Name = "propertyGridNup";
            this.propertyGridNup.ViewBackColor = System.Drawing.Color.Black;
            this.propertyGridNup.ViewForeColor = System.Drawing.Color.White;
            this.propertyGridNup.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGridNup_PropertyValueChanged);
            // 
            // TimerForIcon
            // 
            this.TimerForIcon.Enabled = true;
            this.TimerForIcon.Tick += new System.EventHandler(this.timerForIcon_Tick);
            // 
            // BottomToolStripPanel
            // 
            resources.ApplyResources(this.BottomToolStripPanel, "BottomToolStripPanel");
            this.BottomToolStripPanel.Name = "BottomToolStripPanel";
            this.BottomToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.BottomToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // TopToolStripPanel
            // 
            resources.ApplyResources(this.TopToolStripPanel, "TopToolStripPanel");
            this.TopToolStripPanel.Name = "TopToolStripPanel";
            this.TopToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.TopToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // RightToolStripPanel
            // 
            resources.ApplyResources(this.RightToolStripPanel, "RightToolStripPanel");
            this.RightToolStripPanel.Name = "RightToolStripPanel";
            this.RightToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.RightToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // LeftToolStripPanel
            // 
            resources.ApplyResources(this.LeftToolStripPanel, "LeftToolStripPanel");
            this.LeftToolStripPanel.Name = "LeftToolStripPanel";
            this.LeftToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.LeftToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // ContentPanel
            // 
            resources.ApplyResources(this.ContentPanel, "ContentPanel");
            // 
            // backgroundWorker_Program
            // 
            this.backgroundWorker_Program.WorkerReportsProgress = true;
            this.backgroundWorker_Program.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_Program_DoWork);
            this.backgroundWorker_Program.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_Program_RunWorkerCompleted);
            // 
            // backgroundWorker_Detect
            // 
            this.backgroundWorker_Detect.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_Detect_DoWork);
            this.backgroundWorker_Detect.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_Detect_RunWorkerCompleted);
            // 
            // backgroundWorker_Extraction
            // 
            this.backgroundWorker_Extraction.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_Extraction_DoWork);
            this.backgroundWorker_Extraction.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_Extraction_RunWorkerCompleted);
            // 
            // dataGridViewProgressbarColumn2
            // 
            this.dataGridViewProgressbarColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle10.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle10.NullValue = resources.GetObject("dataGridViewCellStyle10.NullValue");
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.Color.Black;
            this.dataGridViewProgressbarColumn2.DefaultCellStyle = dataGridViewCellStyle10;
            resources.ApplyResources(this.dataGridViewProgressbarColumn2, "dataGridViewProgressbarColumn2");
            this.dataGridViewProgressbarColumn2.Name = "dataGridViewProgressbarColumn2";
            this.dataGridViewProgressbarColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewProgressbarColumn3
            // 
            this.dataGridViewProgressbarColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle11.NullValue = resources.GetObject("dataGridViewCellStyle11.NullValue");
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.Color.Black;
            this.dataGridViewProgressbarColumn3.DefaultCellStyle = dataGridViewCellStyle11;
            resources.ApplyResources(this.dataGridViewProgressbarColumn3, "dataGridViewProgressbarColumn3");
            this.dataGridViewProgressbarColumn3.Name = "dataGridViewProgressbarColumn3";
            this.dataGridViewProgressbarColumn3.ReadOnly = true;
            this.dataGridViewProgressbarColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewProgressbarColumn4
            // 
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle12.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle12.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle12.NullValue = resources.GetObject("dataGridViewCellStyle12.NullValue");
            dataGridViewCellStyle12.SelectionBackColor = System.Drawing.Color.Black;
            this.dataGridViewProgressbarColumn4.DefaultCellStyle = dataGridViewCellStyle12;
            resources.ApplyResources(this.dataGridViewProgressbarColumn4, "dataGridViewProgressbarColumn4");
            this.dataGridViewProgressbarColumn4.Name = "dataGridViewProgressbarColumn4";
            this.dataGridViewProgressbarColumn4.ReadOnly = true;
            this.dataGridViewProgressbarColumn4.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewProgressbarColumn5
            // 
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle13.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle13.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle13.NullValue = resources.GetObject("dataGridViewCellStyle13.NullValue");
            dataGridViewCellStyle13.SelectionBackColor = System.Drawing.Color.Black;
            this.dataGridViewProgressbarColumn5.DefaultCellStyle = dataGridViewCellStyle13;
            resources.ApplyResources(this.dataGridViewProgressbarColumn5, "dataGridViewProgressbarColumn5");
            this.dataGridViewProgressbarColumn5.Name = "dataGridViewProgressbarColumn5";
            this.dataGridViewProgressbarColumn5.ReadOnly = true;
            this.dataGridViewProgressbarColumn5.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewProgressbarColumn6
            // 
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle14.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle14.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle14.NullValue = resources.GetObject("dataGridViewCellStyle14.NullValue");
            dataGridViewCellStyle14.SelectionBackColor = System.Drawing.Color.Black;
            this.dataGridViewProgressbarColumn6.DefaultCellStyle = dataGridViewCellStyle14;
            resources.ApplyResources(this.dataGridViewProgressbarColumn6, "dataGridViewProgressbarColumn6");
            this.dataGridViewProgressbarColumn6.Name = "dataGridViewProgressbarColumn6";
            this.dataGridViewProgressbarColumn6.ReadOnly = true;
            this.dataGridViewProgressbarColumn6.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewProgressbarColumn7
            // 
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle15.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle15.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle15.NullValue = resources.GetObject("dataGridViewCellStyle15.NullValue");
            dataGridViewCellStyle15.SelectionBackColor = System.Drawing.Color.Black;
            this.dataGridViewProgressbarColumn7.DefaultCellStyle = dataGridViewCellStyle15;
            resources.ApplyResources(this.dataGridViewProgressbarColumn7, "dataGridViewProgressbarColumn7");
            this.dataGridViewProgressbarColumn7.Name = "dataGridViewProgressbarColumn7";
            this.dataGridViewProgressbarColumn7.ReadOnly = true;
            this.dataGridViewProgressbarColumn7.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewProgressbarColumn8
            // 
            dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle16.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle16.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle16.NullValue = resources.GetObject("dataGridViewCellStyle16.NullValue");
            dataGridViewCellStyle16.SelectionBackColor = System.Drawing.Color.Black;
            this.dataGridViewProgressbarColumn8.DefaultCellStyle = dataGridViewCellStyle16;
            resources.ApplyResources(this.dataGridViewProgressbarColumn8, "dataGridViewProgressbarColumn8");
            this.dataGridViewProgressbarColumn8.Name = "dataGridViewProgressbarColumn8";
            this.dataGridViewProgressbarColumn8.ReadOnly = true;
            this.dataGridViewProgressbarColumn8.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewProgressbarColumn9
            // 
            dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle17.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle17.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle17.NullValue = resources.GetObject("dataGridViewCellStyle17.NullValue");
            dataGridViewCellStyle17.SelectionBackColor = System.Drawing.Color.Black;
            this.dataGridViewProgressbarColumn9.DefaultCellStyle = dataGridViewCellStyle17;
            resources.ApplyResources(this.dataGridViewProgressbarColumn9, "dataGridViewProgressbarColumn9");
            this.dataGridViewProgressbarColumn9.Name = "dataGridViewProgressbarColumn9";
            this.dataGridViewProgressbarColumn9.ReadOnly = true;
            this.dataGridViewProgressbarColumn9.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewProgressbarColumn10
            // 
            dataGridViewCellStyle18.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle18.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle18.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle18.NullValue = resources.GetObject("dataGridViewCellStyle18.NullValue");
            dataGridViewCellStyle18.SelectionBackColor = System.Drawing.Color.Black;
            this.dataGridViewProgressbarColumn10.DefaultCellStyle = dataGridViewCellStyle18;
            resources.ApplyResources(this.dataGridViewProgressbarColumn10, "dataGridViewProgressbarColumn10");
            this.dataGridViewProgressbarColumn10.Name = "dataGridViewProgressbarColumn10";
            this.dataGridViewProgressbarColumn10.ReadOnly = true;
            this.dataGridViewProgressbarColumn10.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // backgroundWorker_Read
            // 
            this.backgroundWorker_Read.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_Read_DoWork);
            this.backgroundWorker_Read.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_Read_RunWorkerCompleted);
            // 
            // backgroundWorker_xc3sprog
            // 
            this.backgroundWorker_xc3sprog.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_xc3sprog_DoWork);
            // 
            // backgroundWorker_Reboot
            // 
            this.backgroundWorker_Reboot.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_Reboot_DoWork);
            // 
            // FormAdvance
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.toolStripContainer1);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "FormAdvance";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.FormAdvance_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormAdvance_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAdvance_FormClosing);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.splitContainerPropertryGridNup.Panel1.ResumeLayout(false);
            this.splitContainerPropertryGridNup.Panel2.ResumeLayout(false);
            this.splitContainerPropertryGridNup.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvInformation)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProgress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private DataGridViewProgressbarColumn dataGridViewProgressbarColumn2;
        private System.Windows.Forms.ToolStripPanel BottomToolStripPanel;
        private System.Windows.Forms.ToolStripPanel TopToolStripPanel;
        private System.Windows.Forms.ToolStripPanel RightToolStripPanel;
        private System.Windows.Forms.ToolStripPanel LeftToolStripPanel;
        private System.Windows.Forms.ToolStripContentPanel ContentPanel;
        private System.Windows.Forms.SplitContainer splitContainerPropertryGridNup;
        private System.Windows.Forms.DataGridView dgvProgress;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton radioButtonBeta;
        private System.Windows.Forms.RadioButton radioButtonRC;
        private System.Windows.Forms.RadioButton radioButtonRTM;
        private System.Windows.Forms.ComboBox comboBoxModelList;
        private System.Windows.Forms.Button bttnExit;
        private System.Windows.Forms.Button bttnUpdate;
        private System.Windows.Forms.Button bttnDetail;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.DataGridView dgvStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewProgressbarColumn1;
        private System.Windows.Forms.DataGridView dgvInformation;
        private System.Windows.Forms.RichTextBox rtbLog;
        private System.Windows.Forms.PropertyGrid propertyGridNup;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private DataGridViewProgressbarColumn dataGridViewProgressbarColumn3;
        private DataGridViewProgressbarColumn dataGridViewProgressbarColumn4;
        private DataGridViewProgressbarColumn dataGridViewProgressbarColumn5;
        private DataGridViewProgressbarColumn dataGridViewProgressbarColumn6;
        private DataGridViewProgressbarColumn dataGridViewProgressbarColumn7;
        private DataGridViewProgressbarColumn dataGridViewProgressbarColumn8;
        private DataGridViewProgressbarColumn dataGridViewProgressbarColumn9;
        private DataGridViewProgressbarColumn dataGridViewProgressbarColumn10;
        private DataGridViewProgressbarColumn Column1;
        private System.Windows.Forms.CheckBox checkBoxManual;
        private Alleza.UILibrary.ShellControl shellControl1;
        private System.Windows.Forms.ComboBox comboBoxVersion;
        private System.ComponentModel.BackgroundWorker backgroundWorker_Program;
        private System.ComponentModel.BackgroundWorker backgroundWorker_Detect;
        private System.ComponentModel.BackgroundWorker backgroundWorker_Extraction;
        private System.ComponentModel.BackgroundWorker backgroundWorker_Read;
        private System.ComponentModel.BackgroundWorker backgroundWorker_xc3sprog;
        private System.Windows.Forms.Timer TimerForIcon;
        private DataGridViewProgressbarColumn ColSTATUS;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColTargetName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColFileType;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColResult;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColDetect;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColLatest;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColRemark;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColTapPosition;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColChecked;
        private System.ComponentModel.BackgroundWorker backgroundWorker_Reboot;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblUserMessage;
    }
}

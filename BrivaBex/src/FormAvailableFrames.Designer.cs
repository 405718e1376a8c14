namespace BrivaBex
{
    partial class FormAvailableFrames
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ColumnHeader columnHeaderAvailableIndex;
            System.Windows.Forms.ColumnHeader columnHeader2;
            System.Windows.Forms.ColumnHeader columnHeaderMonitoringIndex;
            System.Windows.Forms.ColumnHeader columnHeader4;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAvailableFrames));
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.progressBarCollecting = new System.Windows.Forms.ProgressBar();
            this.buttonStopMeasure = new System.Windows.Forms.Button();
            this.buttonStartMeasure = new System.Windows.Forms.Button();
            this.textBoxLogRef = new System.Windows.Forms.TextBox();
            this.groupBoxFilterOptions = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxWindowSize = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.checkBoxFilterActive = new System.Windows.Forms.CheckBox();
            this.textBoxTolerance = new System.Windows.Forms.TextBox();
            this.comboBoxUnit = new System.Windows.Forms.ComboBox();
            this.buttonSet = new System.Windows.Forms.Button();
            this.listViewFoundServers = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMachine = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderAddress = new System.Windows.Forms.ColumnHeader();
            this.buttonClearLog = new System.Windows.Forms.Button();
            this.listViewAvailableFrames = new System.Windows.Forms.ListView();
            this.listViewMonitoringFrames = new System.Windows.Forms.ListView();
            this.buttonRefreshFrames = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.textBoxLog = new System.Windows.Forms.TextBox();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.groupBoxReference = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxCurrentRef = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.buttonRemoveReference = new System.Windows.Forms.Button();
            this.buttonSetReference = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBoxSA = new System.Windows.Forms.CheckBox();
            this.checkBoxVerisurf = new System.Windows.Forms.CheckBox();
            this.checkBoxPowerInspect = new System.Windows.Forms.CheckBox();
            this.gbPortSettings = new System.Windows.Forms.GroupBox();
            this.labelRts = new System.Windows.Forms.Label();
            this.comboRts = new System.Windows.Forms.ComboBox();
            this.lblComPort = new System.Windows.Forms.Label();
            this.cmbPortName = new System.Windows.Forms.ComboBox();
            this.lblStopBits = new System.Windows.Forms.Label();
            this.cmbBaudRate = new System.Windows.Forms.ComboBox();
            this.cmbStopBits = new System.Windows.Forms.ComboBox();
            this.lblBaudRate = new System.Windows.Forms.Label();
            this.lblDataBits = new System.Windows.Forms.Label();
            this.cmbParity = new System.Windows.Forms.ComboBox();
            this.cmbDataBits = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonLoadPoints = new System.Windows.Forms.Button();
            this.MetrologyDP = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuClose = new System.Windows.Forms.ToolStripMenuItem();
            columnHeaderAvailableIndex = new System.Windows.Forms.ColumnHeader();
            columnHeader2 = new System.Windows.Forms.ColumnHeader();
            columnHeaderMonitoringIndex = new System.Windows.Forms.ColumnHeader();
            columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.tableLayoutPanelMain.SuspendLayout();
            this.groupBoxFilterOptions.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxReference.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbPortSettings.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.ColumnCount = 3;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 107F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelMain.Controls.Add(this.progressBarCollecting, 1, 10);
            this.tableLayoutPanelMain.Controls.Add(this.buttonStopMeasure, 1, 9);
            this.tableLayoutPanelMain.Controls.Add(this.buttonStartMeasure, 1, 8);
            this.tableLayoutPanelMain.Controls.Add(this.textBoxLogRef, 2, 7);
            this.tableLayoutPanelMain.Controls.Add(this.groupBoxFilterOptions, 0, 5);
            this.tableLayoutPanelMain.Controls.Add(this.listViewFoundServers, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.buttonClearLog, 3, 4);
            this.tableLayoutPanelMain.Controls.Add(this.listViewAvailableFrames, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.listViewMonitoringFrames, 2, 2);
            this.tableLayoutPanelMain.Controls.Add(this.buttonRefreshFrames, 0, 4);
            this.tableLayoutPanelMain.Controls.Add(this.buttonAdd, 1, 2);
            this.tableLayoutPanelMain.Controls.Add(this.buttonRemove, 1, 3);
            this.tableLayoutPanelMain.Controls.Add(this.textBoxLog, 0, 7);
            this.tableLayoutPanelMain.Controls.Add(this.buttonRefresh, 1, 1);
            this.tableLayoutPanelMain.Controls.Add(this.buttonConnect, 1, 0);
            this.tableLayoutPanelMain.Controls.Add(this.groupBoxReference, 0, 6);
            this.tableLayoutPanelMain.Controls.Add(this.groupBox1, 2, 0);
            this.tableLayoutPanelMain.Controls.Add(this.gbPortSettings, 2, 1);
            this.tableLayoutPanelMain.Controls.Add(this.buttonLoadPoints, 1, 4);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 11;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 49F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 84F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 41F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 68F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 117F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 46F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 103F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(1136, 850);
            this.tableLayoutPanelMain.TabIndex = 0;
            // 
            // progressBarCollecting
            // 
            this.progressBarCollecting.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressBarCollecting.Location = new System.Drawing.Point(518, 751);
            this.progressBarCollecting.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.progressBarCollecting.Name = "progressBarCollecting";
            this.progressBarCollecting.Size = new System.Drawing.Size(99, 30);
            this.progressBarCollecting.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBarCollecting.TabIndex = 18;
            // 
            // buttonStopMeasure
            // 
            this.buttonStopMeasure.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonStopMeasure.Location = new System.Drawing.Point(518, 705);
            this.buttonStopMeasure.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonStopMeasure.Name = "buttonStopMeasure";
            this.buttonStopMeasure.Size = new System.Drawing.Size(99, 38);
            this.buttonStopMeasure.TabIndex = 17;
            this.buttonStopMeasure.Text = "S&top";
            this.buttonStopMeasure.UseVisualStyleBackColor = true;
            this.buttonStopMeasure.Click += new System.EventHandler(this.buttonStopMeasure_Click);
            // 
            // buttonStartMeasure
            // 
            this.buttonStartMeasure.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonStartMeasure.Location = new System.Drawing.Point(518, 659);
            this.buttonStartMeasure.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonStartMeasure.Name = "buttonStartMeasure";
            this.buttonStartMeasure.Size = new System.Drawing.Size(99, 38);
            this.buttonStartMeasure.TabIndex = 16;
            this.buttonStartMeasure.Text = "&Start";
            this.buttonStartMeasure.UseVisualStyleBackColor = true;
            this.buttonStartMeasure.Click += new System.EventHandler(this.buttonStartMeasure_Click);
            // 
            // textBoxLogRef
            // 
            this.textBoxLogRef.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxLogRef.Location = new System.Drawing.Point(625, 538);
            this.textBoxLogRef.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textBoxLogRef.Multiline = true;
            this.textBoxLogRef.Name = "textBoxLogRef";
            this.textBoxLogRef.ReadOnly = true;
            this.tableLayoutPanelMain.SetRowSpan(this.textBoxLogRef, 4);
            this.textBoxLogRef.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxLogRef.Size = new System.Drawing.Size(507, 308);
            this.textBoxLogRef.TabIndex = 15;
            // 
            // groupBoxFilterOptions
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.groupBoxFilterOptions, 3);
            this.groupBoxFilterOptions.Controls.Add(this.tableLayoutPanel1);
            this.groupBoxFilterOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxFilterOptions.Location = new System.Drawing.Point(4, 400);
            this.groupBoxFilterOptions.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBoxFilterOptions.Name = "groupBoxFilterOptions";
            this.groupBoxFilterOptions.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBoxFilterOptions.Size = new System.Drawing.Size(1128, 62);
            this.groupBoxFilterOptions.TabIndex = 11;
            this.groupBoxFilterOptions.TabStop = false;
            this.groupBoxFilterOptions.Text = "Filter Options";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 7;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12.55756F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10.46462F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.85088F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.505615F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.85088F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 21.57124F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.84554F));
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxWindowSize, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label3, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxFilterActive, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxTolerance, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxUnit, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonSet, 6, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(4, 19);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 37F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1120, 39);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Location = new System.Drawing.Point(4, 0);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(131, 37);
            this.label2.TabIndex = 1;
            this.label2.Text = "Window Size";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxWindowSize
            // 
            this.textBoxWindowSize.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxWindowSize.Location = new System.Drawing.Point(143, 4);
            this.textBoxWindowSize.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textBoxWindowSize.Name = "textBoxWindowSize";
            this.textBoxWindowSize.Size = new System.Drawing.Size(108, 22);
            this.textBoxWindowSize.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3.Location = new System.Drawing.Point(259, 0);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(168, 37);
            this.label3.TabIndex = 4;
            this.label3.Text = "Tolerance (#Stdev)";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // checkBoxFilterActive
            // 
            this.checkBoxFilterActive.AutoSize = true;
            this.checkBoxFilterActive.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBoxFilterActive.Location = new System.Drawing.Point(529, 4);
            this.checkBoxFilterActive.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.checkBoxFilterActive.Name = "checkBoxFilterActive";
            this.checkBoxFilterActive.Size = new System.Drawing.Size(168, 29);
            this.checkBoxFilterActive.TabIndex = 0;
            this.checkBoxFilterActive.Text = "Smooth Only";
            this.checkBoxFilterActive.UseVisualStyleBackColor = true;
            // 
            // textBoxTolerance
            // 
            this.textBoxTolerance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxTolerance.Location = new System.Drawing.Point(435, 4);
            this.textBoxTolerance.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textBoxTolerance.Name = "textBoxTolerance";
            this.textBoxTolerance.Size = new System.Drawing.Size(86, 22);
            this.textBoxTolerance.TabIndex = 5;
            // 
            // comboBoxUnit
            // 
            this.comboBoxUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUnit.FormattingEnabled = true;
            this.comboBoxUnit.Location = new System.Drawing.Point(705, 4);
            this.comboBoxUnit.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.comboBoxUnit.Name = "comboBoxUnit";
            this.comboBoxUnit.Size = new System.Drawing.Size(163, 24);
            this.comboBoxUnit.TabIndex = 6;
            this.comboBoxUnit.SelectedIndexChanged += new System.EventHandler(this.comboBoxUnit_SelectedIndexChanged);
            // 
            // buttonSet
            // 
            this.buttonSet.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonSet.Location = new System.Drawing.Point(1017, 4);
            this.buttonSet.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonSet.Name = "buttonSet";
            this.buttonSet.Size = new System.Drawing.Size(99, 29);
            this.buttonSet.TabIndex = 3;
            this.buttonSet.Text = "Set";
            this.buttonSet.UseVisualStyleBackColor = true;
            this.buttonSet.Click += new System.EventHandler(this.buttonSet_Click);
            // 
            // listViewFoundServers
            // 
            this.listViewFoundServers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeaderMachine,
            this.columnHeaderAddress});
            this.listViewFoundServers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewFoundServers.FullRowSelect = true;
            this.listViewFoundServers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewFoundServers.HideSelection = false;
            this.listViewFoundServers.Location = new System.Drawing.Point(4, 4);
            this.listViewFoundServers.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.listViewFoundServers.MultiSelect = false;
            this.listViewFoundServers.Name = "listViewFoundServers";
            this.tableLayoutPanelMain.SetRowSpan(this.listViewFoundServers, 2);
            this.listViewFoundServers.Scrollable = false;
            this.listViewFoundServers.Size = new System.Drawing.Size(506, 125);
            this.listViewFoundServers.TabIndex = 7;
            this.listViewFoundServers.UseCompatibleStateImageBehavior = false;
            this.listViewFoundServers.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "";
            this.columnHeader1.Width = 23;
            // 
            // columnHeaderMachine
            // 
            this.columnHeaderMachine.Text = "Server Machine";
            this.columnHeaderMachine.Width = 147;
            // 
            // columnHeaderAddress
            // 
            this.columnHeaderAddress.Text = "Address";
            this.columnHeaderAddress.Width = 208;
            // 
            // buttonClearLog
            // 
            this.buttonClearLog.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonClearLog.Location = new System.Drawing.Point(1037, 359);
            this.buttonClearLog.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonClearLog.Name = "buttonClearLog";
            this.buttonClearLog.Size = new System.Drawing.Size(95, 33);
            this.buttonClearLog.TabIndex = 6;
            this.buttonClearLog.Text = "&Clear Log";
            this.buttonClearLog.UseVisualStyleBackColor = true;
            this.buttonClearLog.Click += new System.EventHandler(this.buttonClearLog_Click);
            // 
            // listViewAvailableFrames
            // 
            this.listViewAvailableFrames.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeaderAvailableIndex,
            columnHeader2});
            this.listViewAvailableFrames.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewAvailableFrames.FullRowSelect = true;
            this.listViewAvailableFrames.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewAvailableFrames.HideSelection = false;
            this.listViewAvailableFrames.Location = new System.Drawing.Point(4, 137);
            this.listViewAvailableFrames.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.listViewAvailableFrames.Name = "listViewAvailableFrames";
            this.tableLayoutPanelMain.SetRowSpan(this.listViewAvailableFrames, 2);
            this.listViewAvailableFrames.Size = new System.Drawing.Size(506, 214);
            this.listViewAvailableFrames.TabIndex = 0;
            this.listViewAvailableFrames.UseCompatibleStateImageBehavior = false;
            this.listViewAvailableFrames.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderAvailableIndex
            // 
            columnHeaderAvailableIndex.Text = "";
            columnHeaderAvailableIndex.Width = 28;
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "Available Frames";
            columnHeader2.Width = 226;
            // 
            // listViewMonitoringFrames
            // 
            this.listViewMonitoringFrames.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeaderMonitoringIndex,
            columnHeader4});
            this.listViewMonitoringFrames.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewMonitoringFrames.FullRowSelect = true;
            this.listViewMonitoringFrames.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewMonitoringFrames.HideSelection = false;
            this.listViewMonitoringFrames.Location = new System.Drawing.Point(625, 137);
            this.listViewMonitoringFrames.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.listViewMonitoringFrames.Name = "listViewMonitoringFrames";
            this.tableLayoutPanelMain.SetRowSpan(this.listViewMonitoringFrames, 2);
            this.listViewMonitoringFrames.Size = new System.Drawing.Size(507, 214);
            this.listViewMonitoringFrames.TabIndex = 2;
            this.listViewMonitoringFrames.UseCompatibleStateImageBehavior = false;
            this.listViewMonitoringFrames.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderMonitoringIndex
            // 
            columnHeaderMonitoringIndex.Text = "";
            columnHeaderMonitoringIndex.Width = 28;
            // 
            // columnHeader4
            // 
            columnHeader4.Text = "Monitoring Frames";
            columnHeader4.Width = 218;
            // 
            // buttonRefreshFrames
            // 
            this.buttonRefreshFrames.Dock = System.Windows.Forms.DockStyle.Left;
            this.buttonRefreshFrames.Location = new System.Drawing.Point(4, 359);
            this.buttonRefreshFrames.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonRefreshFrames.Name = "buttonRefreshFrames";
            this.buttonRefreshFrames.Size = new System.Drawing.Size(95, 33);
            this.buttonRefreshFrames.TabIndex = 1;
            this.buttonRefreshFrames.Text = "&Refresh";
            this.buttonRefreshFrames.UseVisualStyleBackColor = true;
            this.buttonRefreshFrames.Click += new System.EventHandler(this.buttonRefreshFrames_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonAdd.Location = new System.Drawing.Point(518, 202);
            this.buttonAdd.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(99, 38);
            this.buttonAdd.TabIndex = 3;
            this.buttonAdd.Text = "&Add >";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonRemove.Location = new System.Drawing.Point(518, 248);
            this.buttonRemove.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(99, 38);
            this.buttonRemove.TabIndex = 4;
            this.buttonRemove.Text = "&Remove <";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // textBoxLog
            // 
            this.textBoxLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxLog.Location = new System.Drawing.Point(4, 538);
            this.textBoxLog.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textBoxLog.Multiline = true;
            this.textBoxLog.Name = "textBoxLog";
            this.textBoxLog.ReadOnly = true;
            this.tableLayoutPanelMain.SetRowSpan(this.textBoxLog, 4);
            this.textBoxLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxLog.Size = new System.Drawing.Size(506, 308);
            this.textBoxLog.TabIndex = 5;
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonRefresh.Location = new System.Drawing.Point(518, 91);
            this.buttonRefresh.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(99, 38);
            this.buttonRefresh.TabIndex = 9;
            this.buttonRefresh.Text = "&Refresh";
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // buttonConnect
            // 
            this.buttonConnect.Location = new System.Drawing.Point(518, 4);
            this.buttonConnect.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new System.Drawing.Size(95, 38);
            this.buttonConnect.TabIndex = 8;
            this.buttonConnect.Text = "&Connect";
            this.buttonConnect.UseVisualStyleBackColor = true;
            this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
            // 
            // groupBoxReference
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.groupBoxReference, 3);
            this.groupBoxReference.Controls.Add(this.tableLayoutPanel2);
            this.groupBoxReference.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxReference.Location = new System.Drawing.Point(4, 470);
            this.groupBoxReference.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBoxReference.Name = "groupBoxReference";
            this.groupBoxReference.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBoxReference.Size = new System.Drawing.Size(1128, 60);
            this.groupBoxReference.TabIndex = 14;
            this.groupBoxReference.TabStop = false;
            this.groupBoxReference.Text = "Reference Frame";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 4;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 213F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 213F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 213F));
            this.tableLayoutPanel2.Controls.Add(this.textBoxCurrentRef, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.label4, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonRemoveReference, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonSetReference, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(4, 19);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(1120, 37);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // textBoxCurrentRef
            // 
            this.textBoxCurrentRef.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxCurrentRef.Location = new System.Drawing.Point(430, 4);
            this.textBoxCurrentRef.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textBoxCurrentRef.Name = "textBoxCurrentRef";
            this.textBoxCurrentRef.ReadOnly = true;
            this.textBoxCurrentRef.Size = new System.Drawing.Size(473, 22);
            this.textBoxCurrentRef.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label4.Location = new System.Drawing.Point(217, 0);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(205, 37);
            this.label4.TabIndex = 1;
            this.label4.Text = "Current Reference";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // buttonRemoveReference
            // 
            this.buttonRemoveReference.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonRemoveReference.Location = new System.Drawing.Point(933, 4);
            this.buttonRemoveReference.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonRemoveReference.Name = "buttonRemoveReference";
            this.buttonRemoveReference.Size = new System.Drawing.Size(183, 29);
            this.buttonRemoveReference.TabIndex = 0;
            this.buttonRemoveReference.Text = "Remove Reference";
            this.buttonRemoveReference.UseVisualStyleBackColor = true;
            this.buttonRemoveReference.Click += new System.EventHandler(this.buttonRemoveReference_Click);
            // 
            // buttonSetReference
            // 
            this.buttonSetReference.Dock = System.Windows.Forms.DockStyle.Left;
            this.buttonSetReference.Location = new System.Drawing.Point(4, 4);
            this.buttonSetReference.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonSetReference.Name = "buttonSetReference";
            this.buttonSetReference.Size = new System.Drawing.Size(205, 29);
            this.buttonSetReference.TabIndex = 0;
            this.buttonSetReference.Text = "Set Reference";
            this.buttonSetReference.UseVisualStyleBackColor = true;
            this.buttonSetReference.Click += new System.EventHandler(this.buttonSetReference_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxSA);
            this.groupBox1.Controls.Add(this.checkBoxVerisurf);
            this.groupBox1.Controls.Add(this.checkBoxPowerInspect);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(625, 4);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox1.Size = new System.Drawing.Size(507, 41);
            this.groupBox1.TabIndex = 19;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Select Output";
            // 
            // checkBoxSA
            // 
            this.checkBoxSA.AutoSize = true;
            this.checkBoxSA.Location = new System.Drawing.Point(316, 21);
            this.checkBoxSA.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.checkBoxSA.Name = "checkBoxSA";
            this.checkBoxSA.Size = new System.Drawing.Size(45, 21);
            this.checkBoxSA.TabIndex = 3;
            this.checkBoxSA.Text = "SA";
            this.checkBoxSA.UseVisualStyleBackColor = true;
            // 
            // checkBoxVerisurf
            // 
            this.checkBoxVerisurf.AutoSize = true;
            this.checkBoxVerisurf.Location = new System.Drawing.Point(35, 23);
            this.checkBoxVerisurf.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.checkBoxVerisurf.Name = "checkBoxVerisurf";
            this.checkBoxVerisurf.Size = new System.Drawing.Size(76, 21);
            this.checkBoxVerisurf.TabIndex = 2;
            this.checkBoxVerisurf.Text = "Verisurf";
            this.checkBoxVerisurf.UseVisualStyleBackColor = true;
            // 
            // checkBoxPowerInspect
            // 
            this.checkBoxPowerInspect.AutoSize = true;
            this.checkBoxPowerInspect.Location = new System.Drawing.Point(144, 21);
            this.checkBoxPowerInspect.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.checkBoxPowerInspect.Name = "checkBoxPowerInspect";
            this.checkBoxPowerInspect.Size = new System.Drawing.Size(124, 21);
            this.checkBoxPowerInspect.TabIndex = 1;
            this.checkBoxPowerInspect.Text = "PowerINSPECT";
            this.checkBoxPowerInspect.UseVisualStyleBackColor = true;
            this.checkBoxPowerInspect.CheckedChanged += new System.EventHandler(this.checkBoxPowerInspect_CheckedChanged);
            // 
            // gbPortSettings
            // 
            this.gbPortSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.gbPortSettings.Controls.Add(this.labelRts);
            this.gbPortSettings.Controls.Add(this.comboRts);
            this.gbPortSettings.Controls.Add(this.lblComPort);
            this.gbPortSettings.Controls.Add(this.cmbPortName);
            this.gbPortSettings.Controls.Add(this.lblStopBits);
            this.gbPortSettings.Controls.Add(this.cmbBaudRate);
            this.gbPortSettings.Controls.Add(this.cmbStopBits);
            this.gbPortSettings.Controls.Add(this.lblBaudRate);
            this.gbPortSettings.Controls.Add(this.lblDataBits);
            this.gbPortSettings.Controls.Add(this.cmbParity);
            this.gbPortSettings.Controls.Add(this.cmbDataBits);
            this.gbPortSettings.Controls.Add(this.label1);
            this.gbPortSettings.Location = new System.Drawing.Point(625, 53);
            this.gbPortSettings.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gbPortSettings.Name = "gbPortSettings";
            this.gbPortSettings.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gbPortSettings.Size = new System.Drawing.Size(504, 76);
            this.gbPortSettings.TabIndex = 20;
            this.gbPortSettings.TabStop = false;
            this.gbPortSettings.Text = "Serial Port &Settings";
            // 
            // labelRts
            // 
            this.labelRts.AutoSize = true;
            this.labelRts.Location = new System.Drawing.Point(417, 23);
            this.labelRts.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelRts.Name = "labelRts";
            this.labelRts.Size = new System.Drawing.Size(44, 17);
            this.labelRts.TabIndex = 11;
            this.labelRts.Text = "RTS :";
            // 
            // comboRts
            // 
            this.comboRts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboRts.FormattingEnabled = true;
            this.comboRts.Items.AddRange(new object[] {
            "False",
            "True"});
            this.comboRts.Location = new System.Drawing.Point(419, 42);
            this.comboRts.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.comboRts.Name = "comboRts";
            this.comboRts.Size = new System.Drawing.Size(71, 24);
            this.comboRts.TabIndex = 10;
            this.comboRts.Validating += new System.ComponentModel.CancelEventHandler(this.comboRts_Validating);
            // 
            // lblComPort
            // 
            this.lblComPort.AutoSize = true;
            this.lblComPort.Location = new System.Drawing.Point(8, 23);
            this.lblComPort.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblComPort.Name = "lblComPort";
            this.lblComPort.Size = new System.Drawing.Size(73, 17);
            this.lblComPort.TabIndex = 0;
            this.lblComPort.Text = "COM Port:";
            // 
            // cmbPortName
            // 
            this.cmbPortName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPortName.FormattingEnabled = true;
            this.cmbPortName.Location = new System.Drawing.Point(8, 43);
            this.cmbPortName.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cmbPortName.Name = "cmbPortName";
            this.cmbPortName.Size = new System.Drawing.Size(81, 24);
            this.cmbPortName.TabIndex = 1;
            this.cmbPortName.SelectedIndexChanged += new System.EventHandler(this.cmbPortName_SelectedIndexChanged);
            // 
            // lblStopBits
            // 
            this.lblStopBits.AutoSize = true;
            this.lblStopBits.Location = new System.Drawing.Point(340, 23);
            this.lblStopBits.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStopBits.Name = "lblStopBits";
            this.lblStopBits.Size = new System.Drawing.Size(68, 17);
            this.lblStopBits.TabIndex = 8;
            this.lblStopBits.Text = "Stop Bits:";
            // 
            // cmbBaudRate
            // 
            this.cmbBaudRate.FormattingEnabled = true;
            this.cmbBaudRate.Items.AddRange(new object[] {
            "300",
            "600",
            "1200",
            "2400",
            "4800",
            "9600",
            "14400",
            "28800",
            "36000",
            "115000"});
            this.cmbBaudRate.Location = new System.Drawing.Point(100, 43);
            this.cmbBaudRate.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cmbBaudRate.Name = "cmbBaudRate";
            this.cmbBaudRate.Size = new System.Drawing.Size(84, 24);
            this.cmbBaudRate.TabIndex = 3;
            this.cmbBaudRate.Validated += new System.EventHandler(this.cmbBaudRate_Validated);
            // 
            // cmbStopBits
            // 
            this.cmbStopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStopBits.FormattingEnabled = true;
            this.cmbStopBits.Items.AddRange(new object[] {
            "1",
            "2",
            "3"});
            this.cmbStopBits.Location = new System.Drawing.Point(341, 43);
            this.cmbStopBits.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cmbStopBits.Name = "cmbStopBits";
            this.cmbStopBits.Size = new System.Drawing.Size(67, 24);
            this.cmbStopBits.TabIndex = 9;
            this.cmbStopBits.Validating += new System.ComponentModel.CancelEventHandler(this.cmbStopBits_Validating);
            // 
            // lblBaudRate
            // 
            this.lblBaudRate.AutoSize = true;
            this.lblBaudRate.Location = new System.Drawing.Point(104, 23);
            this.lblBaudRate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblBaudRate.Name = "lblBaudRate";
            this.lblBaudRate.Size = new System.Drawing.Size(79, 17);
            this.lblBaudRate.TabIndex = 2;
            this.lblBaudRate.Text = "Baud Rate:";
            // 
            // lblDataBits
            // 
            this.lblDataBits.AutoSize = true;
            this.lblDataBits.Location = new System.Drawing.Point(261, 23);
            this.lblDataBits.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDataBits.Name = "lblDataBits";
            this.lblDataBits.Size = new System.Drawing.Size(69, 17);
            this.lblDataBits.TabIndex = 6;
            this.lblDataBits.Text = "Data Bits:";
            // 
            // cmbParity
            // 
            this.cmbParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbParity.FormattingEnabled = true;
            this.cmbParity.Items.AddRange(new object[] {
            "None",
            "Even",
            "Odd"});
            this.cmbParity.Location = new System.Drawing.Point(195, 43);
            this.cmbParity.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cmbParity.Name = "cmbParity";
            this.cmbParity.Size = new System.Drawing.Size(64, 24);
            this.cmbParity.TabIndex = 5;
            this.cmbParity.Validated += new System.EventHandler(this.cmbParity_Validated);
            // 
            // cmbDataBits
            // 
            this.cmbDataBits.FormattingEnabled = true;
            this.cmbDataBits.Items.AddRange(new object[] {
            "7",
            "8",
            "9"});
            this.cmbDataBits.Location = new System.Drawing.Point(269, 43);
            this.cmbDataBits.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cmbDataBits.Name = "cmbDataBits";
            this.cmbDataBits.Size = new System.Drawing.Size(61, 24);
            this.cmbDataBits.TabIndex = 7;
            this.cmbDataBits.Validating += new System.ComponentModel.CancelEventHandler(this.cmbDataBits_Validating);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(203, 23);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 17);
            this.label1.TabIndex = 4;
            this.label1.Text = "Parity:";
            // 
            // buttonLoadPoints
            // 
            this.buttonLoadPoints.Location = new System.Drawing.Point(518, 359);
            this.buttonLoadPoints.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonLoadPoints.Name = "buttonLoadPoints";
            this.buttonLoadPoints.Size = new System.Drawing.Size(99, 28);
            this.buttonLoadPoints.TabIndex = 21;
            this.buttonLoadPoints.Text = "Load Points";
            this.buttonLoadPoints.UseVisualStyleBackColor = true;
            this.buttonLoadPoints.Click += new System.EventHandler(this.buttonLoadPoints_Click);
            // 
            // MetrologyDP
            // 
            this.MetrologyDP.ContextMenuStrip = this.contextMenuStrip1;
            this.MetrologyDP.Icon = ((System.Drawing.Icon)(resources.GetObject("MetrologyDP.Icon")));
            this.MetrologyDP.Text = "Metrology Server Data Provider";
            this.MetrologyDP.Visible = true;
            this.MetrologyDP.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.MetrologyDP_MouseDoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSettings,
            this.toolStripSeparator1,
            this.mnuClose});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(143, 54);
            // 
            // mnuSettings
            // 
            this.mnuSettings.Name = "mnuSettings";
            this.mnuSettings.Size = new System.Drawing.Size(142, 22);
            this.mnuSettings.Text = "Settings";
            this.mnuSettings.Click += new System.EventHandler(this.mnuSettings_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(139, 6);
            // 
            // mnuClose
            // 
            this.mnuClose.Name = "mnuClose";
            this.mnuClose.Size = new System.Drawing.Size(142, 22);
            this.mnuClose.Text = "Close";
            this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
            // 
            // FormAvailableFrames
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1136, 850);
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "FormAvailableFrames";
            this.Text = "Select Frames to Monitor...";
            this.Load += new System.EventHandler(this.FormAvailableFrames_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormAvailableFrames_FormClosed);
            this.Resize += new System.EventHandler(this.FormAvailableFrames_Resize);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.groupBoxFilterOptions.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBoxReference.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbPortSettings.ResumeLayout(false);
            this.gbPortSettings.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.ListView listViewAvailableFrames;
        private System.Windows.Forms.Button buttonRefreshFrames;
        private System.Windows.Forms.ListView listViewMonitoringFrames;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.TextBox textBoxLog;
        private System.Windows.Forms.Button buttonClearLog;
        private System.Windows.Forms.NotifyIcon MetrologyDP;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuSettings;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem mnuClose;
        private System.Windows.Forms.ListView listViewFoundServers;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeaderMachine;
        private System.Windows.Forms.ColumnHeader columnHeaderAddress;
        private System.Windows.Forms.Button buttonConnect;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.CheckBox checkBoxPowerInspect;
        private System.Windows.Forms.CheckBox checkBoxVerisurf;
        private System.Windows.Forms.CheckBox checkBoxSA;
        private System.Windows.Forms.GroupBox groupBoxFilterOptions;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxWindowSize;
        private System.Windows.Forms.Button buttonSet;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox checkBoxFilterActive;
        private System.Windows.Forms.TextBox textBoxTolerance;
        private System.Windows.Forms.ComboBox comboBoxUnit;
        private System.Windows.Forms.GroupBox groupBoxReference;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TextBox textBoxCurrentRef;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button buttonRemoveReference;
        private System.Windows.Forms.Button buttonSetReference;
        private System.Windows.Forms.TextBox textBoxLogRef;
        private System.Windows.Forms.Button buttonStartMeasure;
        private System.Windows.Forms.Button buttonStopMeasure;
        private System.Windows.Forms.ProgressBar progressBarCollecting;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox gbPortSettings;
        private System.Windows.Forms.Label labelRts;
        private System.Windows.Forms.ComboBox comboRts;
        private System.Windows.Forms.Label lblComPort;
        private System.Windows.Forms.ComboBox cmbPortName;
        private System.Windows.Forms.Label lblStopBits;
        private System.Windows.Forms.ComboBox cmbBaudRate;
        private System.Windows.Forms.ComboBox cmbStopBits;
        private System.Windows.Forms.Label lblBaudRate;
        private System.Windows.Forms.Label lblDataBits;
        private System.Windows.Forms.ComboBox cmbParity;
        private System.Windows.Forms.ComboBox cmbDataBits;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonLoadPoints;
    }
}

namespace XmlExplorer
{
    partial class XmlExplorer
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
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportBinaryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.undoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newAssetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteAssetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewDependenciesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeViewXml = new System.Windows.Forms.TreeView();
            this.panelPreview = new System.Windows.Forms.Panel();
            this.flowLayoutPanelOptions = new System.Windows.Forms.FlowLayoutPanel();
            this.checkBox_ShowBorders = new System.Windows.Forms.CheckBox();
            this.checkBox_ShowCoordinates = new System.Windows.Forms.CheckBox();
            this.checkBox_SafeFrame = new System.Windows.Forms.CheckBox();
            this.checkBox_ShowGrid = new System.Windows.Forms.CheckBox();
            this.checkBox_StepByStepMode = new System.Windows.Forms.CheckBox();
            this.cptNbAssetAAfficher = new System.Windows.Forms.NumericUpDown();
            this.label_MouseCoordinate = new System.Windows.Forms.Label();
            this.assetEditor = new AssetEditor();
            this.menuStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.flowLayoutPanelOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cptNbAssetAAfficher)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1200, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.exportBinaryToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Text = "&Open...";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Text = "&Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // exportBinaryToolStripMenuItem
            // 
            this.exportBinaryToolStripMenuItem.Name = "exportBinaryToolStripMenuItem";
            this.exportBinaryToolStripMenuItem.Text = "Export &binary...";
            this.exportBinaryToolStripMenuItem.Click += new System.EventHandler(this.exportBinaryToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.undoToolStripMenuItem,
            this.newAssetToolStripMenuItem,
            this.deleteAssetToolStripMenuItem,
            this.viewDependenciesToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Text = "&Edit";
            // 
            // undoToolStripMenuItem
            // 
            this.undoToolStripMenuItem.Enabled = false;
            this.undoToolStripMenuItem.Name = "undoToolStripMenuItem";
            this.undoToolStripMenuItem.Text = "&Undo";
            this.undoToolStripMenuItem.Click += new System.EventHandler(this.undoToolStripMenuItem_Click);
            // 
            // newAssetToolStripMenuItem
            // 
            this.newAssetToolStripMenuItem.Name = "newAssetToolStripMenuItem";
            this.newAssetToolStripMenuItem.Text = "&New asset...";
            this.newAssetToolStripMenuItem.Click += new System.EventHandler(this.newAssetToolStripMenuItem_Click);
            // 
            // deleteAssetToolStripMenuItem
            // 
            this.deleteAssetToolStripMenuItem.Name = "deleteAssetToolStripMenuItem";
            this.deleteAssetToolStripMenuItem.Text = "&Delete asset";
            this.deleteAssetToolStripMenuItem.Click += new System.EventHandler(this.deleteAssetToolStripMenuItem_Click);
            // 
            // viewDependenciesToolStripMenuItem
            // 
            this.viewDependenciesToolStripMenuItem.Name = "viewDependenciesToolStripMenuItem";
            this.viewDependenciesToolStripMenuItem.Text = "&View dependencies...";
            this.viewDependenciesToolStripMenuItem.Click += new System.EventHandler(this.viewDependenciesToolStripMenuItem_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 24);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Size = new System.Drawing.Size(1200, 876);
            this.splitContainer1.SplitterDistance = 300;
            this.splitContainer1.TabIndex = 1;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeViewXml);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panelPreview);
            this.splitContainer1.Panel2.Controls.Add(this.flowLayoutPanelOptions);
            this.splitContainer1.Panel2.Controls.Add(this.assetEditor);
            // 
            // treeViewXml
            // 
            this.treeViewXml.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewXml.HideSelection = false;
            this.treeViewXml.Name = "treeViewXml";
            this.treeViewXml.TabIndex = 0;
            this.treeViewXml.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewXml_AfterSelect);
            // 
            // panelPreview
            // 
            this.panelPreview.AutoScroll = true;
            this.panelPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.TabIndex = 2;
            // 
            // flowLayoutPanelOptions
            // 
            this.flowLayoutPanelOptions.Controls.Add(this.checkBox_ShowBorders);
            this.flowLayoutPanelOptions.Controls.Add(this.checkBox_ShowCoordinates);
            this.flowLayoutPanelOptions.Controls.Add(this.checkBox_SafeFrame);
            this.flowLayoutPanelOptions.Controls.Add(this.checkBox_ShowGrid);
            this.flowLayoutPanelOptions.Controls.Add(this.checkBox_StepByStepMode);
            this.flowLayoutPanelOptions.Controls.Add(this.cptNbAssetAAfficher);
            this.flowLayoutPanelOptions.Controls.Add(this.label_MouseCoordinate);
            this.flowLayoutPanelOptions.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanelOptions.Name = "flowLayoutPanelOptions";
            this.flowLayoutPanelOptions.Size = new System.Drawing.Size(896, 30);
            this.flowLayoutPanelOptions.TabIndex = 1;
            // 
            // checkBox_ShowBorders
            // 
            this.checkBox_ShowBorders.AutoSize = true;
            this.checkBox_ShowBorders.Name = "checkBox_ShowBorders";
            this.checkBox_ShowBorders.Text = "Show borders";
            this.checkBox_ShowBorders.CheckedChanged += new System.EventHandler(this.PreviewOption_Changed);
            // 
            // checkBox_ShowCoordinates
            // 
            this.checkBox_ShowCoordinates.AutoSize = true;
            this.checkBox_ShowCoordinates.Name = "checkBox_ShowCoordinates";
            this.checkBox_ShowCoordinates.Text = "Show coordinates";
            this.checkBox_ShowCoordinates.CheckedChanged += new System.EventHandler(this.PreviewOption_Changed);
            // 
            // checkBox_SafeFrame
            // 
            this.checkBox_SafeFrame.AutoSize = true;
            this.checkBox_SafeFrame.Name = "checkBox_SafeFrame";
            this.checkBox_SafeFrame.Text = "Safe frame";
            this.checkBox_SafeFrame.CheckedChanged += new System.EventHandler(this.PreviewOption_Changed);
            // 
            // checkBox_ShowGrid
            // 
            this.checkBox_ShowGrid.AutoSize = true;
            this.checkBox_ShowGrid.Name = "checkBox_ShowGrid";
            this.checkBox_ShowGrid.Text = "Show grid";
            this.checkBox_ShowGrid.CheckedChanged += new System.EventHandler(this.PreviewOption_Changed);
            // 
            // checkBox_StepByStepMode
            // 
            this.checkBox_StepByStepMode.AutoSize = true;
            this.checkBox_StepByStepMode.Name = "checkBox_StepByStepMode";
            this.checkBox_StepByStepMode.Text = "Step by step";
            this.checkBox_StepByStepMode.CheckedChanged += new System.EventHandler(this.PreviewOption_Changed);
            // 
            // cptNbAssetAAfficher
            // 
            this.cptNbAssetAAfficher.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.cptNbAssetAAfficher.Name = "cptNbAssetAAfficher";
            this.cptNbAssetAAfficher.Size = new System.Drawing.Size(60, 20);
            this.cptNbAssetAAfficher.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.cptNbAssetAAfficher.ValueChanged += new System.EventHandler(this.PreviewOption_Changed);
            // 
            // label_MouseCoordinate
            // 
            this.label_MouseCoordinate.AutoSize = true;
            this.label_MouseCoordinate.Name = "label_MouseCoordinate";
            this.label_MouseCoordinate.Text = "0 - 0";
            // 
            // assetEditor
            // 
            this.assetEditor.Dock = System.Windows.Forms.DockStyle.Top;
            this.assetEditor.Name = "assetEditor";
            this.assetEditor.Size = new System.Drawing.Size(896, 270);
            this.assetEditor.TabIndex = 0;
            // 
            // XmlExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1200, 900);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "XmlExplorer";
            this.Text = "XML Explorer";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.flowLayoutPanelOptions.ResumeLayout(false);
            this.flowLayoutPanelOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cptNbAssetAAfficher)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportBinaryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem undoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newAssetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteAssetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewDependenciesToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer1;
        public System.Windows.Forms.TreeView treeViewXml;
        private System.Windows.Forms.Panel panelPreview;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelOptions;
        public System.Windows.Forms.CheckBox checkBox_ShowBorders;
        public System.Windows.Forms.CheckBox checkBox_ShowCoordinates;
        public System.Windows.Forms.CheckBox checkBox_SafeFrame;
        public System.Windows.Forms.CheckBox checkBox_ShowGrid;
        public System.Windows.Forms.CheckBox checkBox_StepByStepMode;
        public System.Windows.Forms.NumericUpDown cptNbAssetAAfficher;
        public System.Windows.Forms.Label label_MouseCoordinate;
        private AssetEditor assetEditor;
    }
}

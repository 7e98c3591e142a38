using System.Drawing;
using System.Windows.Forms;
using XmlExplorer.asset;
using System.ComponentModel;
namespace XmlExplorer
{
    partial class AssetEditor
    {
        private void InitializeComponent()
        {
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.lblError = new Label();
            this.lblMemory = new Label();
            this.lblParameters = new Label();
            this.lblType = new Label();
            this.txtAssetType = new TextBox();
            this.txtAssetName = new TextBox();
            this.lvParameters = new ListView();
            this.txtMemory = new TextBox();
            this.lblName = new Label();
            this.lblErrorValue = new Label();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.lblError, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.lblMemory, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.lblParameters, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.lblType, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.txtAssetType, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.txtAssetName, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.lvParameters, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.txtMemory, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.lblName, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.lblErrorValue, 1, 4);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new Point(3, 16);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 6;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new Size(690, 262);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // lblError
            // 
            this.lblError.Anchor = AnchorStyles.None;
            this.lblError.AutoSize = true;
            this.lblError.Location = new Point(30, 220);
            this.lblError.Name = "lblError";
            this.lblError.Size = new Size(29, 13);
            this.lblError.TabIndex = 12;
            this.lblError.Text = "Error";
            // 
            // lblMemory
            // 
            this.lblMemory.Anchor = AnchorStyles.None;
            this.lblMemory.AutoSize = true;
            this.lblMemory.Location = new Point(23, 190);
            this.lblMemory.Name = "lblMemory";
            this.lblMemory.Size = new Size(44, 13);
            this.lblMemory.TabIndex = 11;
            this.lblMemory.Text = "Memory";
            // 
            // lblParameters
            // 
            this.lblParameters.Anchor = AnchorStyles.None;
            this.lblParameters.AutoSize = true;
            this.lblParameters.Location = new Point(15, 114);
            this.lblParameters.Name = "lblParameters";
            this.lblParameters.Size = new Size(60, 13);
            this.lblParameters.TabIndex = 10;
            this.lblParameters.Text = "Parameters";
            // 
            // lblType
            // 
            this.lblType.Anchor = AnchorStyles.None;
            this.lblType.AutoSize = true;
            this.lblType.Location = new Point(29, 38);
            this.lblType.Name = "lblType";
            this.lblType.Size = new Size(31, 13);
            this.lblType.TabIndex = 9;
            this.lblType.Text = "Type";
            // 
            // txtAssetType
            // 
            this.txtAssetType.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.txtAssetType.Location = new Point(93, 35);
            this.txtAssetType.Name = "txtAssetType";
            this.txtAssetType.Size = new Size(594, 20);
            this.txtAssetType.TabIndex = 3;
            this.txtAssetType.TextChanged += new System.EventHandler(this.txtAssetType_TextChanged);
            // 
            // txtAssetName
            // 
            this.txtAssetName.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.txtAssetName.Location = new Point(93, 5);
            this.txtAssetName.Name = "txtAssetName";
            this.txtAssetName.Size = new Size(594, 20);
            this.txtAssetName.TabIndex = 2;
            this.txtAssetName.TextChanged += new System.EventHandler(this.txtAssetName_TextChanged);
            // 
            // lvParameters
            // 
            this.lvParameters.Dock = DockStyle.Fill;
            this.lvParameters.FullRowSelect = true;
            this.lvParameters.Location = new Point(93, 63);
            this.lvParameters.Name = "lvParameters";
            this.lvParameters.Size = new Size(594, 116);
            this.lvParameters.TabIndex = 4;
            this.lvParameters.UseCompatibleStateImageBehavior = false;
            this.lvParameters.View = System.Windows.Forms.View.Details;
            this.lvParameters.MouseDoubleClick += new MouseEventHandler(this.lvParameters_MouseDoubleClick);
            this.lvParameters.DoubleClick += new System.EventHandler(this.lvParameters_DoubleClick);
            this.lvParameters.MouseDown += new MouseEventHandler(this.lvParameters_MouseDown);
            // 
            // txtMemory
            // 
            this.txtMemory.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.txtMemory.Location = new Point(93, 187);
            this.txtMemory.Name = "txtMemory";
            this.txtMemory.ReadOnly = true;
            this.txtMemory.Size = new Size(594, 20);
            this.txtMemory.TabIndex = 7;
            // 
            // lblName
            // 
            this.lblName.Anchor = AnchorStyles.None;
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(27, 8);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(35, 13);
            this.lblName.TabIndex = 8;
            this.lblName.Text = "Name";
            // 
            // lblErrorValue
            // 
            this.lblErrorValue.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.lblErrorValue.AutoSize = true;
            this.lblErrorValue.Location = new Point(93, 220);
            this.lblErrorValue.Name = "lblErrorValue";
            this.lblErrorValue.Size = new Size(594, 13);
            this.lblErrorValue.TabIndex = 13;
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
        }

        private TableLayoutPanel tableLayoutPanel2;
        private Label lblError;
        private Label lblMemory;
        private Label lblParameters;
        private Label lblType;
        private TextBox txtAssetType;
        private TextBox txtAssetName;
        private ListView lvParameters;
        private TextBox txtMemory;
        private Label lblName;
        private Label lblErrorValue;
    }
}

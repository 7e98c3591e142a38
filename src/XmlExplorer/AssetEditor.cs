/*
 * Shows one asset's name, type, parameters, error state and sizes, and lets the user edit
 * parameter values in place. MouseDown records the item and cursor position, and DoubleClick uses
 * them to find the clicked column. On the Value column it overlays a combo box filled with the
 * current value and candidate asset names. Leaving the combo writes its text into the list cell,
 * and ApplyChanges validates it before storing it in the asset. Outside creation mode, each stored
 * change first pushes the old value on m_oUndoStack, and Undo pops entries and finds their assets
 * again by name through AssetManager.
 */
namespace XmlExplorer
{
    using System.Windows.Forms;
    using System.Collections;
    using global::XmlExplorer.asset;
    using System.Drawing;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    

    /// <summary>
    /// This panel is used to display an asset
    /// </summary>
    partial class AssetEditor : Panel
    {

        /// <summary>
        /// One undo entry holds the edited asset and parameter, the value before the change, and
        /// the text of the tree node selected at that moment. Only names are kept, so Undo must
        /// find the assets again and fails if one was renamed or removed.
        /// </summary>
        private struct UndoStruct
        {
            public string assetName;
            public string paramName;
            public string paramValue;
            public string selectedAssetName;
        }

        /// <summary>
        /// In-place editor shown over a list cell; it is a child of lvParameters, so its Location
        /// is in list coordinates.
        /// </summary>
        public ComboBox m_oComboEdit;
        /// <summary>
        /// Item under the cursor at the last MouseDown, or null if the press hit empty space; the
        /// double-click, key and leave handlers all work on it.
        /// </summary>
        private ListViewItem m_oListViewItem;
        /// <summary>
        /// Text of column 0 of the edited row, used as the key for AssetParameter lookups in
        /// ApplyChanges and Do.
        /// </summary>
        private string m_sSelectedParamName;
        /// <summary>
        /// DoubleClick receives plain EventArgs with no position, so it reads the coordinates saved
        /// here by MouseDown.
        /// </summary>
        private int m_iMouseX;
        private int m_iMouseY;
        /// <summary>
        /// Column index of the edited cell; if a double-click lands on no column, the previous
        /// index is kept.
        /// </summary>
        private int m_iSelectedSubItem;
        private Asset m_oAsset = null;

        /// <summary>
        /// When true, edits are stored without undo entries.
        /// </summary>
        private bool m_bCreationMode = false;

        /// <summary>
        /// Holds boxed UndoStruct values, newest on top.
        /// </summary>
        public Stack m_oUndoStack;

        /// <summary>
        /// Constructor
        /// </summary>
        public AssetEditor()
        {
            InitializeComponent();
            m_oUndoStack = new Stack();

            // InitializeComponent builds tableLayoutPanel2 but does not put it on the panel; this
            // line does.
            this.Controls.Add(this.tableLayoutPanel2);

            // The combo starts hidden and only gets its real size and position in
            // lvParameters_DoubleClick.
            m_oComboEdit = new ComboBox();
            m_oComboEdit.Hide();
            m_oComboEdit.Location = new System.Drawing.Point(0, 0);
            m_oComboEdit.Name = "ComboEdit";
            m_oComboEdit.Size = new System.Drawing.Size(100, 20);
            m_oComboEdit.TabIndex = 0;
            m_oComboEdit.Leave += new System.EventHandler(this.ComboEdit_Leave);
            m_oComboEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ComboEdit_KeyPress);
            m_oComboEdit.BackColor = Color.LightYellow;
            this.lvParameters.Controls.Add(m_oComboEdit);
        }

        public AssetEditor(bool bCreationMode)
            : this()
        {
            m_bCreationMode = bCreationMode;
        }

        /// <summary>
        /// This method sets the current displayed asset 
        /// </summary>
        /// <param name="oAsset">Asset to display</param>
        public void SetAsset(Asset oAsset)
        {
            // A null asset keeps the previously shown asset and its fields unchanged.
            if (oAsset == null)
            {
                MessageBox.Show("L'asset est Null", "Erreur 42");
                return;
            }
            m_oAsset = oAsset;

            txtAssetName.Text = oAsset.sName;
            txtAssetType.Text = oAsset.sType;

            lvParameters.Clear();
            lvParameters.Columns.Clear();
            // The header text "Value" is what lvParameters_DoubleClick compares to decide whether
            // a cell is editable.
            lvParameters.Columns.Add("Type", 150);
            lvParameters.Columns.Add("Value", 400);
           

            // Each row holds the parameter name in column 0 and the value in column 1.
            foreach (AssetParameter oParam in oAsset.GetParameters())
            {
                ListViewItem oItem = new ListViewItem();
                oItem.Text = oParam.sName;
                oItem.SubItems.Add(oParam.sValue);
                lvParameters.Items.Add(oItem);
            }

            if (oAsset.IsOk())
            {
                lblErrorValue.ForeColor = Color.Green;
                lblErrorValue.Text = "OK";
            }
            else
            {
                // If the asset is not OK but the level is neither severe nor warning, the label
                // keeps its previous text and color.
                if (oAsset.GetErrorLevel() == AssetParameter.eErrorLevel.E_SEVERE)
                {
                    lblErrorValue.ForeColor = Color.Red;
                    lblErrorValue.Text = oAsset.GetError();
                }
                else if (oAsset.GetErrorLevel() == AssetParameter.eErrorLevel.E_WARNING)
                {
                    lblErrorValue.ForeColor = Color.Orange;
                    lblErrorValue.Text = oAsset.GetError();
                }
            }

            // Integer division truncates, so a size of 1999 shows as 1.
            txtMemory.Text = "On Disk: " + (oAsset.GetDiskSize() / 1000) + " ko" + "  In Memory: " + (oAsset.GetMemorySize() / 1000) + " ko";
        }

        /// <summary>
        /// Enter and Escape only hide the combo and move focus, and the Leave handler does the
        /// commit. Escape first copies the cell's current text back into the combo, so that commit
        /// writes back the unchanged value.
        /// </summary>
        private void ComboEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                m_oComboEdit.Hide();
                // Mono raises Leave only once the focus moves on.
                lvParameters.Focus();
            }
            if (e.KeyChar == (char)Keys.Escape)
            {
                m_oComboEdit.Text = m_oListViewItem.SubItems[m_iSelectedSubItem].Text;
                m_oComboEdit.Hide();
                lvParameters.Focus();
            }
        }

        /// <summary>
        /// When the ComboBox looses focus, this method is called
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboEdit_Leave(object sender, EventArgs e)
        {
            // The cell is updated before validation, and ApplyChanges either keeps this text or
            // puts the stored value back.
            m_oListViewItem.SubItems[m_iSelectedSubItem].Text = m_oComboEdit.Text;
            m_oComboEdit.Hide();
            ApplyChanges();
        }

        /// <summary>
        /// Apply changes to the current asset
        /// </summary>
        private void ApplyChanges()
        {
            // A refused value changes nothing: the list shows the old value again.
            AssetParameter oParam = m_oAsset.GetParameter(m_sSelectedParamName);
            // checkValue returns true when the value is invalid.
            if (checkValue(m_oListViewItem.SubItems[m_iSelectedSubItem].Text, oParam.eType))
            {
                m_oListViewItem.SubItems[m_iSelectedSubItem].Text = oParam.sValue;
                return;
            }

            // Pushes the old value before it is overwritten, so Undo can restore it. Each Leave of
            // the combo pushes an entry, even if the text did not change. An editor in creation
            // mode keeps no undo entries.
            if (!m_bCreationMode)
                Do(m_oAsset.GetParameter(m_sSelectedParamName).sValue);
            m_oAsset.GetParameter(m_sSelectedParamName).sValue = m_oListViewItem.SubItems[m_iSelectedSubItem].Text;
        }

        /// <summary>
        /// Records an undo entry for the current parameter and enables the main window's Undo menu
        /// item. It reads the text of the main tree's selected node, so a node must be selected.
        /// </summary>
        public void Do(string paramValue)
        {
            UndoStruct oUndoStruct = new UndoStruct();
            oUndoStruct.assetName = m_oAsset.sName;
            oUndoStruct.paramName = m_sSelectedParamName;
            oUndoStruct.paramValue = paramValue;
            oUndoStruct.selectedAssetName = XmlExplorer.GetInstance().treeViewXml.SelectedNode.Text;

            m_oUndoStack.Push(oUndoStruct);

            XmlExplorer.GetInstance().undoToolStripMenuItem.Enabled = true;
        }

        public Asset Undo()
        {
            // Stack.Pop throws on an empty stack, so callers need at least one entry.
            UndoStruct oUndoStruct = (UndoStruct)m_oUndoStack.Pop();
            Asset oAsset = AssetManager.getInstance().FindAsset(oUndoStruct.assetName);
            Asset oAssetSelected = AssetManager.getInstance().FindAsset(oUndoStruct.selectedAssetName);

            // The value is restored on whichever asset now carries the stored name.
            if (oAsset != null)
            {
                oAsset.GetParameter(oUndoStruct.paramName).sValue = oUndoStruct.paramValue;
            }
            else
            {
                MessageBox.Show("Undo cannot be performed: previous asset does not exist anymore !", "Error !");
            }
            // Prefers the asset named by the tree node recorded at edit time; otherwise returns
            // the edited asset, which is null if it no longer exists.
            if (oAssetSelected != null)
                return oAssetSelected;
            else
                return oAsset;
        }

        private void lvParameters_MouseDown(object sender, MouseEventArgs e)
        {
            // Saves the hit item and position for the DoubleClick that follows.
            m_oListViewItem = lvParameters.GetItemAt(e.X, e.Y);

            m_iMouseX = e.X;
            m_iMouseY = e.Y;
           
        }

       
        private void lvParameters_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            
        }

        private void lvParameters_DoubleClick(object sender, EventArgs e)
        {
            // Hit test by summing column widths. With widths 150 and 400 and a click at x=200: i=0
            // gives the range 0..150, no match, and xLower becomes 150; i=1 gives 150..550, a
            // match. Subitem 1 is chosen and the combo spans x 150 to 550. A click on an exact
            // boundary pixel matches no column.
            int xLower = 0, xHigher = 0;
            for (int i = 0; i < lvParameters.Columns.Count; i++)
            {
                xHigher += lvParameters.Columns[i].Width;
                if (m_iMouseX > xLower && m_iMouseX < xHigher)
                {
                    m_iSelectedSubItem = i;
                    break;
                }
                xLower += lvParameters.Columns[i].Width;
            }

            // Double-clicking empty space does nothing.
            if (m_oListViewItem == null) return;

            string strColumn = lvParameters.Columns[m_iSelectedSubItem].Text;
            m_sSelectedParamName = m_oListViewItem.SubItems[0].Text;
            string strText = m_oListViewItem.SubItems[m_iSelectedSubItem].Text;

            // Only the Value column is editable; double-clicking the Type column has no effect.
            if (strColumn == "Value")
            {
                List<Asset> oListAsset = new List<Asset>();
                m_oComboEdit.Items.Clear();
                m_oComboEdit.Text = "";
                // The current value goes first so it stays selectable.
                m_oComboEdit.Items.Add(strText);

                // Candidates depend on the parameter name. For "style" they are assets whose names
                // contain button_style or choice_button_style, chosen by the asset's type. For
                // names containing "event" in any case they are assets whose names contain
                // "event". Otherwise only the current value is offered.
                if (m_sSelectedParamName == "style")
                {
                    if (m_oAsset.sType == "ButtonInstance")
                    { 
                        oListAsset= AssetManager.getInstance().FindAssetsContainingName("button_style");
                    }
                    else if (m_oAsset.sType == "ChoiceButtonInstance")
                    { 
                        oListAsset= AssetManager.getInstance().FindAssetsContainingName("choice_button_style");
                    }
                }
                else if( m_sSelectedParamName.ToLower().Contains("event"))
                {
                    oListAsset= AssetManager.getInstance().FindAssetsContainingName("event");
                }
                //fonction qui pour un style quelconque retourne une liste des assets correspondant au style recherché. 
                foreach(Asset oAsset in oListAsset)
                {
                    m_oComboEdit.Items.Add(oAsset.sName);
                }

                // The combo is as wide as the clicked column and 5 pixels taller than the row.
                m_oComboEdit.Size = new System.Drawing.Size(xHigher - xLower, m_oListViewItem.Bounds.Bottom - m_oListViewItem.Bounds.Top + 5);
                m_oComboEdit.Location = new System.Drawing.Point(xLower, m_oListViewItem.Bounds.Y);
                m_oComboEdit.Show();
                // Mono stacks a combo that was hidden when the list was created under the list's
                // own item area; adding it again once shown puts it on top.
                lvParameters.Controls.Remove(m_oComboEdit);
                lvParameters.Controls.Add(m_oComboEdit);
                // Focus is needed so that clicking elsewhere raises Leave, which commits the edit.
                m_oComboEdit.Focus();
            }
        }

        /// <summary>
        /// This method is called when the asset type is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtAssetType_TextChanged(object sender, EventArgs e)
        {

            // This guard covers text changes before any SetAsset. SetAsset assigns m_oAsset before
            // setting the text, so its own update writes back the same value.
            if (m_oAsset != null)
            {
                m_oAsset.sType = txtAssetType.Text;
            }
        }

        /// <summary>
        /// A rename here changes the key that Undo and containsErrors use to find the asset.
        /// </summary>
        private void txtAssetName_TextChanged(object sender, EventArgs e)
        {
            if (m_oAsset != null)
                m_oAsset.sName = txtAssetName.Text;
        }

        /// <summary>
        /// Returns true for an invalid value. Vector and color types need exactly N parts split on
        /// ';': "1;2;3" gives 3 parts, and "1;2;" also gives 3 because an empty trailing part
        /// counts. Other types accept any non-empty text. Only the empty case shows a message.
        /// </summary>
        private bool checkValue(string value, AssetParameter.eParamType type)
        {
            bool bInvalidValue = false;
            if (value == "")
            {
                MessageBox.Show("You have to set a value", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                bInvalidValue = true;
            }
            else
            {
                switch (type)
                {
                    case AssetParameter.eParamType.E_VECTOR2:
                        if (value.Split(';').Count() != 2)
                            bInvalidValue = true;
                        break;
                    case AssetParameter.eParamType.E_VECTOR3:
                        if (value.Split(';').Count() != 3)
                            bInvalidValue = true;
                        break;
                    case AssetParameter.eParamType.E_VECTOR4:
                    case AssetParameter.eParamType.E_COLOR:
                        if (value.Split(';').Count() != 4)
                            bInvalidValue = true;
                        break;
                }
            }
            return bInvalidValue;
        }

        /// <summary>
        /// This method search a bunch of errors
        /// </summary>
        /// <returns>True if the asset containes an error</returns>
        public bool containsErrors()
        {
            // Reports only the first problem, in a message box, and returns true.
            if (m_oAsset.sName == "")
            {
                MessageBox.Show("You have to set a name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }

            if (m_oAsset.sType == "")
            {
                MessageBox.Show("You have to set a type", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }

            // Any asset FindAsset returns for this name counts as a duplicate, including m_oAsset
            // itself if it is already registered.
            if (AssetManager.getInstance().FindAsset(m_oAsset.sName) != null)
            {
                MessageBox.Show("This name already exist !", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }
           
            // Uses the same part counts as checkValue; the message shows GetDefaultValue as the
            // expected format.
            foreach (AssetParameter oParam in m_oAsset.GetParameters())
            {
                switch (oParam.eType) {
                    
                    case AssetParameter.eParamType.E_VECTOR2:
                        if (oParam.sValue.Split(';').Count()!=2)
                        {
                            MessageBox.Show("Invalid value !\nFormat of type '" +oParam.eType+"' is '"+oParam.GetDefaultValue()+"' !", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return true;
                        }
                        break;
                   
                    case AssetParameter.eParamType.E_VECTOR3:
                        if (oParam.sValue.Split(';').Count()!=3)
                        {
                            MessageBox.Show("Invalid value !\nFormat of type '" +oParam.eType+"' is '"+oParam.GetDefaultValue()+"' !", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return true;

                        }
                        break;
                        
                    case AssetParameter.eParamType.E_VECTOR4:
                    case AssetParameter.eParamType.E_COLOR:
                        if (oParam.sValue.Split(';').Count()!=4)
                    {
                        MessageBox.Show("Invalid value !\nFormat of type '" +oParam.eType+"' is '"+oParam.GetDefaultValue()+"' !", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return true;
                    }
                        break;
                    
                }
              
            }
            // Reached only when all checks pass.
            return false;
        }
    }
}

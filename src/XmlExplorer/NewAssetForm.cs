using System;
using System.Windows.Forms;
using XmlExplorer.asset;

namespace XmlExplorer
{
    /// <summary>
    /// Dialog that edits a new asset in an editor in creation mode; OK is refused while the asset
    /// contains errors.
    /// </summary>
    public partial class NewAssetForm : Form
    {
        public Asset oAsset;

        public NewAssetForm(Asset oNewAsset)
        {
            InitializeComponent();
            oAsset = oNewAsset;
            m_oAssetEditor.SetAsset(oAsset);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (!m_oAssetEditor.containsErrors())
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}

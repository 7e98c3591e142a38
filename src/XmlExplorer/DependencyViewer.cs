/*
 * Shows the assets that one asset depends on. SetAsset asks the AssetManager singleton for the
 * dependency list and fills the list box with their names, and the AssetEditor in the right panel
 * shows whichever entry is selected. List box rows and m_oAssetList keep the same order, so a row
 * index picks the matching Asset. The context menu opens a further modal viewer on the selected
 * dependency, so the user can walk down the chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using XmlExplorer.asset;

namespace XmlExplorer
{
    public partial class DependencyViewer : Form
    {
        private Asset               m_oAsset;
        private List<Asset>         m_oAssetList;
        private Asset               m_oSelectedAsset;

        private AssetEditor         m_oAssetEditor = new AssetEditor();

        public DependencyViewer()
        {
            InitializeComponent();

            // Removes whatever the designer placed in the right panel so the editor fills it
            // alone.
            this.splitContainer1.Panel2.Controls.Clear();

            m_oAssetEditor.Dock = DockStyle.Fill;
            this.splitContainer1.Panel2.Controls.Add(m_oAssetEditor);

        }

        public void SetAsset(Asset oAsset)
        {
            m_oAsset = oAsset;
            m_oAssetList = AssetManager.getInstance().FindDependencies(oAsset);

            this.lstAssets.Items.Clear();

            foreach (Asset oTmpAsset in m_oAssetList)
            {
                lstAssets.Items.Add(oTmpAsset.sName);
            }

            // Seleziona il primo asset della lista
            if (m_oAssetList.Count > 0)
            {
                // Selecting row 0 raises SelectedIndexChanged, which loads that asset into the
                // editor; with an empty list the editor keeps its earlier content.
                lstAssets.SetSelected(0, true);
            }
        }

        private void lstAssets_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstAssets.SelectedIndices.Count == 0)
            {
                return;
            }

            int iSelectedIndex = lstAssets.SelectedIndices[0];
            m_oSelectedAsset = m_oAssetList[iSelectedIndex];
            m_oAssetEditor.SetAsset(m_oSelectedAsset);
        }

        private void viewDependenciesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (lstAssets.SelectedIndices.Count == 0)
            {
                return;
            }

            int iSelectedIndex = lstAssets.SelectedIndices[0];
            m_oSelectedAsset = m_oAssetList[iSelectedIndex];

            // Each nested viewer is modal and is disposed once closed, so the chain unwinds one
            // dialog at a time.
            DependencyViewer oDependencyViewer = new DependencyViewer();

            oDependencyViewer.SetAsset(m_oSelectedAsset);
            oDependencyViewer.ShowDialog();
            oDependencyViewer.Dispose();
        }
    }
}

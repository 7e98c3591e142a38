/*
 * Shows the loaded asset sets as a tree and keeps the editor and preview in step with the selected
 * node. Each tree node's Tag holds its AssetSet or Asset, and every selection, save, export and
 * edit command reads the target back from that Tag. Choosing a node goes through AfterSelect to
 * ShowAsset, which loads the asset editor and swaps one of three reused viewers into the preview
 * panel. Commands that change the sets go through AssetManager and then call RefreshTree, which
 * rebuilds every node, so they reselect their asset afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using XmlExplorer.asset;
using XmlExplorer.gui.components.assetviewers;

namespace XmlExplorer
{
    /// <summary>
    /// Main window: the asset sets in a tree, the selected asset in an editor and its preview
    /// below it.
    /// </summary>
    public partial class XmlExplorer : Form
    {
        /// <summary>
        /// Assigned in the constructor before InitializeComponent, so GetInstance already returns
        /// this window while the designer-created controls are being built.
        /// </summary>
        private static XmlExplorer m_oInstance = null;

        /// <summary>
        /// Asset types that ShowAsset previews in the picture viewer, compared by exact type name.
        /// </summary>
        private static readonly List<string> m_oPictureTypes = new List<string> { "TextureAsset", "FontAsset", "PictureAsset", "PictureInstance", "BackgroundInstance", "EventSenderButton", "ChoiceButtonInstance", "ButtonInstance", "TextLabelInstance" };

        /// <summary>
        /// Created once and reused, so each asset shown is loaded into the same viewer instead of
        /// into a new one.
        /// </summary>
        private PictureViewer m_oPictureViewer = new PictureViewer();
        private SoundViewer m_oSoundViewer = new SoundViewer();
        private ContainerViewer m_oContainerViewer = new ContainerViewer();

        public XmlExplorer()
        {
            m_oInstance = this;
            InitializeComponent();

            m_oSoundViewer.InitializeComponent();
            m_oContainerViewer.InitializeComponent();
            m_oPictureViewer.AutoScroll = true;
            m_oPictureViewer.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// The window that the start created, which the editors and viewers report to.
        /// </summary>
        public static XmlExplorer GetInstance()
        {
            return m_oInstance;
        }

        /// <summary>
        /// Rebuilds the tree: a node per set, under it its root assets, under each its children.
        /// </summary>
        private void RefreshTree()
        {
            // BeginUpdate and EndUpdate keep the tree from redrawing while every node is cleared
            // and added again.
            treeViewXml.BeginUpdate();
            treeViewXml.Nodes.Clear();
            foreach (AssetSet oAssetSet in AssetManager.getInstance().GetAssetSets())
            {
                TreeNode oSetNode = treeViewXml.Nodes.Add(oAssetSet.sName);
                oSetNode.Tag = oAssetSet;
                AddAssetNodes(oSetNode.Nodes, oAssetSet.GetRootAssets());
            }
            treeViewXml.EndUpdate();
        }

        /// <summary>
        /// Recurses through GetChildren, so an asset appears as many levels deep as its parent
        /// chain.
        /// </summary>
        private void AddAssetNodes(TreeNodeCollection oNodes, List<Asset> oAssets)
        {
            foreach (Asset oAsset in oAssets)
            {
                TreeNode oNode = oNodes.Add(oAsset.sName);
                oNode.Tag = oAsset;
                AddAssetNodes(oNode.Nodes, oAsset.GetChildren());
            }
        }

        /// <summary>
        /// Depth-first search that compares the Tag by reference and returns the first matching
        /// node, or null when the asset has no node.
        /// </summary>
        private TreeNode FindNode(TreeNodeCollection oNodes, Asset oAsset)
        {
            foreach (TreeNode oNode in oNodes)
            {
                if (oNode.Tag == oAsset)
                    return oNode;
                TreeNode oChildNode = FindNode(oNode.Nodes, oAsset);
                if (oChildNode != null)
                    return oChildNode;
            }
            return null;
        }

        private void SelectAsset(Asset oAsset)
        {
            // A null node or the node already selected raises no AfterSelect, so the else branch
            // shows the asset directly.
            TreeNode oNode = FindNode(treeViewXml.Nodes, oAsset);
            // Selecting another node shows the asset through AfterSelect.
            if (oNode != null && oNode != treeViewXml.SelectedNode)
                treeViewXml.SelectedNode = oNode;
            else
                ShowAsset(oAsset);
        }

        private Asset GetSelectedAsset()
        {
            return treeViewXml.SelectedNode == null ? null : treeViewXml.SelectedNode.Tag as Asset;
        }

        /// <summary>
        /// A set node's Tag is the AssetSet itself, while an asset node leads to the set through
        /// the asset's oAssetSet, so either kind of selection resolves to a set.
        /// </summary>
        private AssetSet GetSelectedAssetSet()
        {
            if (treeViewXml.SelectedNode == null)
                return null;
            if (treeViewXml.SelectedNode.Tag is Asset)
                return ((Asset)treeViewXml.SelectedNode.Tag).oAssetSet;
            return treeViewXml.SelectedNode.Tag as AssetSet;
        }

        private void ShowAsset(Asset oAsset)
        {
            assetEditor.SetAsset(oAsset);

            panelPreview.Controls.Clear();
            // Checked first, so an asset that can have children gets the container viewer even
            // when its type is also listed in m_oPictureTypes; an asset matching none of the three
            // cases leaves the preview empty.
            if (oAsset.CanHaveChildren())
            {
                panelPreview.Controls.Add(m_oContainerViewer);
                m_oContainerViewer.SetAsset(oAsset);
            }
            else if (oAsset.sType == "SoundAsset")
            {
                panelPreview.Controls.Add(m_oSoundViewer);
                m_oSoundViewer.SetAsset(oAsset);
            }
            else if (m_oPictureTypes.Contains(oAsset.sType))
            {
                panelPreview.Controls.Add(m_oPictureViewer);
                m_oPictureViewer.SetAsset(oAsset);
            }
        }

        private void treeViewXml_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // A set node's Tag is not an Asset, so selecting one leaves the editor and preview as
            // they were.
            Asset oAsset = e.Node.Tag as Asset;
            if (oAsset != null)
                ShowAsset(oAsset);
        }

        private void PreviewOption_Changed(object sender, EventArgs e)
        {
            // The options only affect the container viewer, so nothing redraws while another
            // viewer or none is shown.
            if (panelPreview.Controls.Contains(m_oContainerViewer))
                m_oContainerViewer.ReDraw();
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog oDialog = new OpenFileDialog();
            oDialog.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
            oDialog.Multiselect = true;
            if (oDialog.ShowDialog(this) == DialogResult.OK)
                OpenFiles(oDialog.FileNames);
        }

        public void OpenFiles(string[] sFileNames)
        {
            foreach (string sFileName in sFileNames)
            {
                AssetManager.getInstance().LoadAssetSet(sFileName);
            }
            // The tree is rebuilt once after all files are loaded rather than after each one.
            RefreshTree();
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AssetSet oAssetSet = GetSelectedAssetSet();
            if (oAssetSet != null)
                new XmlExporter().Export(oAssetSet, oAssetSet.sFileName);
        }

        private void exportBinaryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AssetSet oAssetSet = GetSelectedAssetSet();
            if (oAssetSet == null)
                return;

            SaveFileDialog oDialog = new SaveFileDialog();
            oDialog.Filter = "Binary files (*.bin)|*.bin|All files (*.*)|*.*";
            if (oDialog.ShowDialog(this) == DialogResult.OK)
                new BinaryExporter().Export(oAssetSet, oDialog.FileName);
        }

        private void undoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Asset oAsset = assetEditor.Undo();
            // The menu item follows the editor's undo stack, so it turns off once the last entry
            // is undone.
            undoToolStripMenuItem.Enabled = assetEditor.m_oUndoStack.Count > 0;
            if (oAsset != null)
                SelectAsset(oAsset);
        }

        private void newAssetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Asset oSelectedAsset = GetSelectedAsset();
            if (oSelectedAsset == null)
                return;

            // The new asset takes the selected asset's type, and it goes into the selected asset's
            // set only after the dialog returns OK.
            NewAssetForm oForm = new NewAssetForm(Asset.CreateAssetFromType(oSelectedAsset.sType));
            if (oForm.ShowDialog(this) != DialogResult.OK)
                return;

            AssetSet oAssetSet = oSelectedAsset.oAssetSet;
            oAssetSet.AddAsset(oForm.oAsset);
            AssetManager.getInstance().LinkToParent(oAssetSet, oForm.oAsset);
            // LinkToParent must run before RefreshTree, or the new asset would appear as a root
            // node instead of under its parent.
            RefreshTree();
            SelectAsset(oForm.oAsset);
        }

        private void deleteAssetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Asset oSelectedAsset = GetSelectedAsset();
            if (oSelectedAsset == null)
                return;

            TreeNode oNode = treeViewXml.SelectedNode;
            oSelectedAsset.oAssetSet.RemoveAsset(oSelectedAsset);
            panelPreview.Controls.Clear();
            // Selection moves to the parent node before the node is removed; for a root asset that
            // parent is the set node.
            treeViewXml.SelectedNode = oNode.Parent;
            oNode.Remove();
        }

        private void viewDependenciesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Asset oSelectedAsset = GetSelectedAsset();
            if (oSelectedAsset == null)
                return;

            DependencyViewer oDependencyViewer = new DependencyViewer();
            oDependencyViewer.SetAsset(oSelectedAsset);
            oDependencyViewer.ShowDialog(this);
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            oDependencyViewer.Dispose();
        }
    }
}

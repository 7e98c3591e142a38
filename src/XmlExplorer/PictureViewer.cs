/*
 * Sets up the picture viewer by building its PictureBox in InitializeComponent.
 */
namespace XmlExplorer
{
    using System.Windows.Forms;

    partial class PictureViewer : AssetViewer
    {
        /// <summary>
        /// Constructor 
        /// </summary>
        public PictureViewer()
        {
            InitializeComponent();
        }
    }
}

using System.Drawing;
using System.Windows.Forms;
using System;
using XmlExplorer.asset;
namespace XmlExplorer
{
    partial class PictureViewer : AssetViewer
    {
        ~PictureViewer()
        {
            
        }      

        private Image m_oImage = null;
        private PictureBox PictureBox;

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_oImage != null)
                m_oImage.Dispose();
            base.Dispose(disposing);
        }

        public void InitializeComponent()
        {
            this.PictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // PictureBox
            // 
            this.PictureBox.Location = new System.Drawing.Point(0, 0);
            this.PictureBox.Name = "PictureBox";
            this.PictureBox.Size = new System.Drawing.Size(100, 50);
            this.PictureBox.TabIndex = 0;
            this.PictureBox.BorderStyle = BorderStyle.FixedSingle;
            this.PictureBox.TabStop = false;
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox)).EndInit();
            this.ResumeLayout(false);
            this.Controls.Add(PictureBox);
        }
        public void SetAsset(Asset oAsset)
        {
            PictureBox.BackgroundImage = null;
            if (oAsset.sType == "TextureAsset")
            {
                AssetParameter oParam = oAsset.GetParameter("file");
                    m_oImage = new Bitmap(FileSystem.Instance.GetFileName(oParam.sValue));
            }
            else if (oAsset.sType == "FontAsset")
            {
                AssetParameter oParam = oAsset.GetParameter("font_png");
                    m_oImage = new Bitmap(FileSystem.Instance.GetFileName(oParam.sValue));
            }
            else if (oAsset.sType == "PictureAsset")
            {
                m_oImage = GetTexture(oAsset.sName); 
            }

            else if (oAsset.sType == "PictureInstance")
            {
                    
                m_oImage = GetTexture(oAsset.GetParameter("picture_id").sValue);
            }
            else if (oAsset.sType == "BackgroundInstance")
            {
                
                
                    m_oImage = GetTexture(oAsset.GetParameter("picture_front_id").sValue);
                    PictureBox.BackgroundImage = GetTexture(oAsset.GetParameter("picture_back_id").sValue);
               
            }
            else if (oAsset.sType == "EventSenderButton" || oAsset.sType == "ChoiceButtonInstance")
            {
                m_oImage = GetTexture(oAsset.GetParameter("button_up_pic_id").sValue);
                if (m_oImage == null) m_oImage = new Bitmap(oAsset.Width, oAsset.Height);

                System.Drawing.Graphics mGraph = System.Drawing.Graphics.FromImage(m_oImage);
                string text = oAsset.GetParameter("button_text").sValue;
                Font font = new Font("Arial", 10);
                SolidBrush solidBrushBlack = new SolidBrush(Color.Black);
                RectangleF rectf = new RectangleF(0, 0, m_oImage.Width, m_oImage.Height);
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;

                mGraph.DrawString(text, font, solidBrushBlack, rectf,sf);
                mGraph.Dispose();
                font.Dispose();
                solidBrushBlack.Dispose();
                sf.Dispose();


            }
            else if (oAsset.sType == "ButtonInstance")
            {

                Asset oStyleAsset = AssetManager.getInstance().FindAsset( oAsset.GetParameter("style").sValue);


               

                m_oImage = GetTexture(oStyleAsset.GetParameter("texture_up").sValue); 
                string size = oAsset.GetParameter("size").sValue;

                if (m_oImage == null) m_oImage = new Bitmap(oAsset.Width, oAsset.Height);

                System.Drawing.Graphics mGraph = System.Drawing.Graphics.FromImage(m_oImage);
                string text = oAsset.GetParameter("text").sValue;
                Font font = new Font("Arial", 10);
                SolidBrush solidBrushBlack = new SolidBrush(Color.Black);
                RectangleF rectf = new RectangleF(0, 0, oAsset.Width, oAsset.Height);
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;

                mGraph.DrawString(text, font, solidBrushBlack, rectf, sf);
                mGraph.Dispose();
                font.Dispose();
                solidBrushBlack.Dispose();
                sf.Dispose();
            }
            else if (oAsset.sType == "TextLabelInstance")
            {  
                m_oImage = new Bitmap(oAsset.Width, oAsset.Height);
                
                System.Drawing.Graphics mGraph = System.Drawing.Graphics.FromImage(m_oImage);
                string text = "";
                int count = int.Parse(oAsset.GetParameter("string_count").sValue);
                Font font = new Font("Arial", 10);
                SolidBrush solidBrushBlack = new SolidBrush(Color.Black);
                RectangleF rectf = new RectangleF(0, 0, m_oImage.Width, m_oImage.Height);
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                
                for (int i = 1; i <= count; i++)
                {
                    text += oAsset.GetParameter("string_"+i).sValue+"\n";
                }
                mGraph.DrawString(text, font, solidBrushBlack, rectf, sf);
                mGraph.Dispose();
                font.Dispose();
                solidBrushBlack.Dispose();
                sf.Dispose();
            }

            

            PictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
            PictureBox.Image = m_oImage;
            PictureBox.BorderStyle = BorderStyle.FixedSingle;
        }

      
    }
}

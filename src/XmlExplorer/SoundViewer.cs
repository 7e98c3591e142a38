/*
 * Plays and stops the sound file named by an asset's filename parameter, using a single toggle
 * button.
 */
using System;
using System.Media;
using System.Windows.Forms;
using XmlExplorer.asset;

namespace XmlExplorer
{
    class SoundViewer : AssetViewer
    {
            Button btnPlay;
            string m_sFileName;
            bool m_bIsPlaying = false;

            SoundPlayer m_oSoundPlayer;

            /// <summary>
            /// btnPlay exists only after this runs, and the click handler depends on it.
            /// </summary>
            public void InitializeComponent()
            {
                this.btnPlay = new System.Windows.Forms.Button();
                this.SuspendLayout();
                // 
                // btnPlay
                // 
                this.btnPlay.Location = new System.Drawing.Point(0, 0);
                this.btnPlay.Name = "btnPlay";
                this.btnPlay.Size = new System.Drawing.Size(75, 23);
                this.btnPlay.TabIndex = 0;
                this.btnPlay.Text = "Play";
                this.btnPlay.UseVisualStyleBackColor = true;
                this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
                this.ResumeLayout(false);

                this.Controls.Add(this.btnPlay);
            }

            public override void DrawAsset(Asset oAsset)
            {
                m_sFileName = FileSystem.Instance.GetFileName(oAsset.GetParameter("filename").sValue);
            }

            /// <summary>
            /// Each Play builds a new SoundPlayer for the stored file. The flag flips on every
            /// click and the label follows it, whether or not the sound has already ended.
            /// </summary>
            private void btnPlay_Click(object sender, EventArgs e)
            {
                if (!m_bIsPlaying)
                {
                    m_oSoundPlayer = new SoundPlayer(m_sFileName);
                    m_oSoundPlayer.Play();
                    btnPlay.Text = "Stop";
                }
                else
                {
                    m_oSoundPlayer.Stop();
                    btnPlay.Text = "Play";
                }
                m_bIsPlaying = !m_bIsPlaying;
            }
        
    }
}

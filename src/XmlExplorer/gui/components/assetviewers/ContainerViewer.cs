/*
 * Lays out and draws a tree of UI assets on a WinForms control, sizing each asset as a fraction of
 * its parent and drawing its textures and text. DrawAsset resets a shared visit counter and enters
 * DrawContainer, which sizes a container and hands each child to DrawSimpleAsset. DrawSimpleAsset
 * chooses a per-type drawing method from the asset's sType string, or goes back into DrawContainer
 * for nested containers. The per-type methods read named parameters, turn positions measured up
 * from the parent's bottom edge into top-down control locations, and set each asset's Location,
 * Width and Height. The counter sets tab indices and limits how many assets appear in step-by-step
 * mode, while the Paint and mouse handlers add a safe frame, a grid and live cursor coordinates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using XmlExplorer.asset;

namespace XmlExplorer.gui.components.assetviewers
{
    /// <summary>
    /// Relies on m_oParentAsset (the root being shown), m_oScreenSize, DrawImageGfxLike, DrawText,
    /// GetTexture, GetTextureFromParameter, GetTextValueFromParameter and SetAsset, none of which
    /// are declared in this class, so they come from AssetViewer.
    /// </summary>
    class ContainerViewer : AssetViewer
    {
        #region Inherited from UserControl

        /// <summary>
        /// Subscribes the mouse and paint handlers; each call adds another subscription, so calling
        /// it twice makes every handler run twice per event.
        /// </summary>
        public void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // ContainerViewer
            // 
            this.MouseMove += new MouseEventHandler(this.ContainerViewer_MouseMove);
            this.MouseDown += new MouseEventHandler(this.ContainerViewer_MouseDown);
            this.MouseUp += new MouseEventHandler(this.ContainerViewer_MouseUp);
            this.Paint += new PaintEventHandler(this.ContainerViewer_Paint);
            this.ResumeLayout(false);

        }

        #endregion

        #region XmlExplorer.AssetViewer methods

        /// <summary>
        /// Calcules the absolute position of the asset's right position by adding up
        /// the positions of its parents recursively
        /// </summary>
        /// <param name="oAsset">Asset</param>
        /// <returns>absolute right position of the asset as a Point</returns>
        private Point GetLocationFromParent(Asset oAsset, Point oAssetLocation)
        {
            if (oAsset.oParent != null)
            {
                oAssetLocation.X += oAsset.oParent.Location.X;
                oAssetLocation.Y += oAsset.oParent.Location.Y;
                // Recursion stops at the first asset without a parent. For example, if the parent
                // is at (10,20) and the grandparent, which has no parent, is at (5,5), a starting
                // point of (0,0) becomes (15,25).
                oAssetLocation = this.GetLocationFromParent(oAsset.oParent, oAssetLocation);
            }
            return oAssetLocation;
        }

        public void DrawPictureInstance(Asset oAsset)
        {
            AssetParameter xpos = oAsset.GetParameter("picture_position");
            AssetParameter xsize = oAsset.GetParameter("picture_size");
            AssetParameter xtexturename = oAsset.GetParameter("picture_id");
            AssetParameter xstylename = oAsset.GetParameter("picture_style");
            
            int x = 0, y = 0, width = 0, height = 0;
            String stretch = "";
            Bitmap texture = null;

            // A missing or unreadable position is reported through ShowError and leaves x and y at
            // 0, so drawing still goes ahead.
            if (xpos.ToVector() != null)
            {
                // Vector components are fractions of the parent's size. X adds the parent's X
                // location, while Y subtracts the parent's Y location. With a parent of 800x600 at
                // (0,0) and a position of [0.5, 0.25], this gives x=400 and y=150.
                x = (int)(xpos.ToVector()[0] * oAsset.oParent.Width) + oAsset.oParent.Location.X;
                y = (int)(xpos.ToVector()[1] * oAsset.oParent.Height) - oAsset.oParent.Location.Y;
            }
            else
                oAsset.ShowError(xpos);
            if (xsize.ToVector() != null)
            {
                width = (int)(xsize.ToVector()[0] * oAsset.oParent.Width);
                height = (int)(xsize.ToVector()[1] * oAsset.oParent.Height);
            }
            else
                oAsset.ShowError(xsize);
            
            stretch = GetTextValueFromParameter(xstylename, oAsset);
            texture = GetTextureFromParameter(xtexturename, oAsset); 

            // y counts upward from the parent's bottom edge to the asset's bottom edge, so it is
            // flipped into a top-down control location. With parent height 600, y=150 and height
            // 60, Location.Y = 600-150-60 = 390. DrawImageGfxLike still receives the unflipped y.
            oAsset.Location = new System.Drawing.Point(x, oAsset.oParent.Height - y - height);
            oAsset.Width = width;
            oAsset.Height = height;
            
            // If the texture is missing, a warning box appears on every draw, but the asset keeps
            // the location and size set above.
            if (texture == null)
                MessageBox.Show("The texture with the picture_id: '" + oAsset.GetParameter("picture_id").sValue + "' doesn't exist !", "Warning !");
            else
            {
                DrawImageGfxLike(texture, x, y, width, height, oAsset, stretch);
            }
        }

        public void DrawBackgroundInstance(Asset oAsset)
        {
            // Both textures are looked up directly by the parameter's sValue, so no ShowError
            // check runs here.
            Bitmap textureFront = GetTexture(oAsset.GetParameter("picture_front_id").sValue);
            Bitmap textureBack = GetTexture(oAsset.GetParameter("picture_back_id").sValue);

            // A background always covers the whole root asset, whatever parent it has.
            oAsset.Location = new System.Drawing.Point(0, 0);
            oAsset.Width = m_oParentAsset.Width;
            oAsset.Height = m_oParentAsset.Height;

            // The back texture is drawn first so that the front texture is painted over it.
            DrawImageGfxLike(textureBack, 0, 0, m_oParentAsset.Width, m_oParentAsset.Height, oAsset, "");
            DrawImageGfxLike(textureFront, 0, 0, m_oParentAsset.Width, m_oParentAsset.Height, oAsset, "");

        }

        public void DrawSplashScreen(Asset oAsset)
        {
            AssetParameter xpos = oAsset.GetParameter("splash_pic_position");
            AssetParameter xsize = oAsset.GetParameter("splash_pic_size");
            AssetParameter xtexturename = oAsset.GetParameter("splash_pic_id");

            int x = 0, y = 0, width = 0, height = 0;
            Bitmap texture = null;

            // Unlike the picture and button methods, a splash screen is positioned and sized
            // against the root asset, not against oAsset.oParent.
            if (xpos.ToVector() != null)
            {
                x = (int)(xpos.ToVector()[0] * m_oParentAsset.Width) + m_oParentAsset.Location.X;
                y = (int)(xpos.ToVector()[1] * m_oParentAsset.Height) - m_oParentAsset.Location.Y;
            }
            else
                oAsset.ShowError(xpos);
            if (xsize.ToVector() != null)
            {
                width = (int)(xsize.ToVector()[0] * m_oParentAsset.Width);
                height = (int)(xsize.ToVector()[1] * m_oParentAsset.Height);
            }
            else
                oAsset.ShowError(xsize);

            texture = GetTextureFromParameter(xtexturename, oAsset);

            oAsset.Location = new System.Drawing.Point(x, m_oParentAsset.Height - y - height);
            oAsset.Width = width;
            oAsset.Height = height;

            // This guards against a null parameter before reading sValue for the warning text.
            if (texture == null)
                MessageBox.Show("The texture with the picture_id: '" + (xtexturename != null ? xtexturename.sValue : "") + "' doesn't exist !", "Warning !");
            else
            {
                DrawImageGfxLike(texture, x, y, width, height, oAsset, "");
            }
        }

        /// <summary>
        /// Also used for MultipleStringButton assets. It draws the up texture, if found, and then
        /// centres the button text over the same rectangle.
        /// </summary>
        public void DrawEventSenderButton(Asset oAsset)
        {
            AssetParameter xpos = oAsset.GetParameter("button_position");
            AssetParameter xsize = oAsset.GetParameter("button_size");
            AssetParameter xtexturename = oAsset.GetParameter("button_up_pic_id");
            AssetParameter xtext = oAsset.GetParameter("button_text");

            int x = 0, y = 0, width = 0, height = 0;
            String text = "";
            Bitmap texture = null;

            if (xpos.ToVector() != null)
            {
                x = (int)(xpos.ToVector()[0] * oAsset.oParent.Width) + oAsset.oParent.Location.X;
                y = (int)(xpos.ToVector()[1] * oAsset.oParent.Height) - oAsset.oParent.Location.Y;
            }
            else
                oAsset.ShowError(xpos);
            if (xsize.ToVector() != null)
            {
                width = (int)(xsize.ToVector()[0] * oAsset.oParent.Width);
                height = (int)(xsize.ToVector()[1] * oAsset.oParent.Height);
            }
            else
                oAsset.ShowError(xsize);

            text = GetTextValueFromParameter(xtext, oAsset);
            texture = GetTextureFromParameter(xtexturename, oAsset);

            // A missing texture is skipped without a warning; the text is still drawn.
            if (texture != null)
                DrawImageGfxLike(texture, x, y, width, height, oAsset, "");

            oAsset.Location = new System.Drawing.Point(x, oAsset.oParent.Height - y - height);
            oAsset.Width = width;
            oAsset.Height = height;

            Font fnt = new Font("Arial", 10);
            SolidBrush brush = new SolidBrush(Color.Black);
            // The text rectangle matches the flipped asset bounds, and the format below centres
            // the text both horizontally and vertically.
            RectangleF rectangle = new RectangleF(x, oAsset.oParent.Height - y - height, width, height);
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            DrawText(text, fnt, brush, rectangle, format);
            // These GDI objects are created for each draw and released here once DrawText has used
            // them.
            fnt.Dispose();
            brush.Dispose();
            format.Dispose();

        }

        /// <summary>
        /// Same layout as the event sender button, but the texture and its stretch mode come from a
        /// separate style asset named by the "style" parameter.
        /// </summary>
        public void DrawButtonInstance(Asset oAsset)
        {
            AssetParameter xpos = oAsset.GetParameter("position");
            AssetParameter xsize = oAsset.GetParameter("size");
            AssetParameter xtext = oAsset.GetParameter("text");
            AssetParameter xtextureup = null;
            AssetParameter xtexturestretch = null;
            Asset oStyle = null;

            int x = 0, y = 0, width = 0, height = 0;
            String text = "", stretch = "";
            Bitmap texture = null;

            if (xpos.ToVector() != null)
            {
                x = (int)(xpos.ToVector()[0] * oAsset.oParent.Width) + oAsset.oParent.Location.X;
                y = (int)(xpos.ToVector()[1] * oAsset.oParent.Height) - oAsset.oParent.Location.Y;
            }
            else
                oAsset.ShowError(xpos);
            if (xsize.ToVector() != null)
            {
                width = (int)(xsize.ToVector()[0] * oAsset.oParent.Width);
                height = (int)(xsize.ToVector()[1] * oAsset.oParent.Height);
            }
            else
                oAsset.ShowError(xsize);

            text = GetTextValueFromParameter(xtext, oAsset);
            // The style is resolved by name through the AssetManager singleton.
            oStyle = AssetManager.getInstance().FindAsset(oAsset.GetParameter("style").sValue);
            // When the style is not found, no texture is drawn, but the button is still laid out
            // and its text is still drawn.
            if (oStyle == null)
                oAsset.ShowError(oAsset.GetParameter("style"));
            else
            {
                xtextureup = oStyle.GetParameter("texture_up");
                xtexturestretch = oStyle.GetParameter("texture_stretch");
                texture = GetTextureFromParameter(xtextureup, oAsset);
                stretch = GetTextValueFromParameter(xtexturestretch, oAsset);
                // The image is drawn before the text, so the text is drawn after and on top of it.
                if (texture != null)
                    DrawImageGfxLike(texture, x, y, width, height, oAsset, stretch);
            }
            oAsset.Location = new System.Drawing.Point(x, oAsset.oParent.Height - y - height);
            oAsset.Width = width;
            oAsset.Height = height;

            Font fnt = new Font("Arial", 10);
            SolidBrush brush = new SolidBrush(Color.Black);
            RectangleF rectangle = new RectangleF(x, oAsset.oParent.Height - y - height, width, height);
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            DrawText(text, fnt, brush, rectangle, format);
            fnt.Dispose();
            brush.Dispose();
            format.Dispose();
        }

        /// <summary>
        /// A choice button draws two style-defined textures positioned inside its own rectangle,
        /// then a left-aligned label and the first choice's text to its right.
        /// </summary>
        public void DrawChoiceButtonInstance(Asset oAsset)
        {
            AssetParameter xpos = oAsset.GetParameter("position");
            AssetParameter xsize = oAsset.GetParameter("size");
            AssetParameter xtext = oAsset.GetParameter("text");
            AssetParameter xtextchoice0 = oAsset.GetParameter("choice_0");
            AssetParameter xtextureup1 = null;
            AssetParameter xtextureup2 = null;
            AssetParameter xtexturestretch1 = null;
            AssetParameter xtexturestretch2 = null;
            AssetParameter xtexturepos1 = null;
            AssetParameter xtexturepos2 = null;
            AssetParameter xtexturesize1 = null;
            AssetParameter xtexturesize2 = null;
            Asset oStyle = null;

            int x = 0, y = 0, width = 0, height = 0,
                xc1 = 0, yc1 = 0, xc2 = 0, yc2 = 0,
                widthc1 = 0, heightc1 = 0, widthc2 = 0, heightc2 = 0;
            String text = "", textchoice0 = "", stretch1 = "", stretch2 = "";
            Bitmap texture1 = null, texture2 = null;

            if (xpos.ToVector() != null)
            {
                x = (int)(xpos.ToVector()[0] * oAsset.oParent.Width) + oAsset.oParent.Location.X;
                y = (int)(xpos.ToVector()[1] * oAsset.oParent.Height) - oAsset.oParent.Location.Y;
            }
            else
                oAsset.ShowError(xpos);
            if (xsize.ToVector() != null)
            {
                width = (int)(xsize.ToVector()[0] * oAsset.oParent.Width);
                height = (int)(xsize.ToVector()[1] * oAsset.oParent.Height);
            }
            else
                oAsset.ShowError(xsize);
            
            oStyle = AssetManager.getInstance().FindAsset(oAsset.GetParameter("style").sValue);
            if (oStyle == null)
                oAsset.ShowError(oAsset.GetParameter("style"));
            else
            {
                xtextureup1 = oStyle.GetParameter("texture_up_1");
                xtextureup2 = oStyle.GetParameter("texture_up_2");
                xtexturestretch1 = oStyle.GetParameter("texture_stretch_1");
                xtexturestretch2 = oStyle.GetParameter("texture_stretch_2");
                xtexturepos1 = oStyle.GetParameter("texture_position_1");
                xtexturepos2 = oStyle.GetParameter("texture_position_2");
                xtexturesize1 = oStyle.GetParameter("texture_size_1");
                xtexturesize2 = oStyle.GetParameter("texture_size_2");

                // The texture positions and sizes are fractions of the button's own size, offset
                // from its unflipped x and y. With x=100, width=200 and texture_position_1 of
                // [0.6, 0], xc1 = 120+100 = 220.
                if (xtexturepos1.ToVector() != null)
                {
                    xc1 = (int)(xtexturepos1.ToVector()[0] * width) + x;
                    yc1 = (int)(xtexturepos1.ToVector()[1] * height) + y;
                }
                else
                    oAsset.ShowError(xtexturepos1);
                if (xtexturepos2.ToVector() != null)
                {
                    xc2 = (int)(xtexturepos2.ToVector()[0] * width) + x;
                    yc2 = (int)(xtexturepos2.ToVector()[1] * height) + y;
                }
                else
                    oAsset.ShowError(xtexturepos2);
                if (xtexturesize1.ToVector() != null)
                {
                    widthc1 = (int)(xtexturesize1.ToVector()[0] * width);
                    heightc1 = (int)(xtexturesize1.ToVector()[1] * height);
                }
                else
                    oAsset.ShowError(xtexturesize1);
                if (xtexturesize2.ToVector() != null)
                {
                    widthc2 = (int)(xtexturesize2.ToVector()[0] * width);
                    heightc2 = (int)(xtexturesize2.ToVector()[1] * height);
                }
                else
                    oAsset.ShowError(xtexturesize2);

                // Both texts are read only when the style exists. Without a style they stay empty,
                // and DrawText below receives empty strings.
                text = GetTextValueFromParameter(xtext, oAsset);
                textchoice0 = GetTextValueFromParameter(xtextchoice0, oAsset);
                texture1 = GetTextureFromParameter(xtextureup1, oAsset);
                texture2 = GetTextureFromParameter(xtextureup2, oAsset);
                stretch1 = GetTextValueFromParameter(xtexturestretch1, oAsset);
                stretch2 = GetTextValueFromParameter(xtexturestretch2, oAsset);

                if (texture1 != null)
                    DrawImageGfxLike(texture1, xc1, yc1, widthc1, heightc1, oAsset, stretch1);
                if (texture2 != null)
                    DrawImageGfxLike(texture2, xc2, yc2, widthc2, heightc2, oAsset, stretch2);

            }
            oAsset.Location = new System.Drawing.Point(x, oAsset.oParent.Height - y - height);
            oAsset.Width = width;
            oAsset.Height = height;

            Font fnt = new Font("Arial", 10);
            SolidBrush brush = new SolidBrush(Color.Black);
            RectangleF rectangle = new RectangleF(x, oAsset.oParent.Height - y - height, width, height);
            // The choice text starts 55% of the way across the button but keeps the full button
            // width. With x=100 and width=200, it begins at x=210.
            RectangleF rectangle2 = new RectangleF(x + 0.55f * width, oAsset.oParent.Height - y - height, width, height);
            StringFormat format = new StringFormat();
            // Both texts share this left-aligned, vertically centred format.
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Center;
            DrawText(text, fnt, brush, rectangle, format);
            DrawText(textchoice0, fnt, brush, rectangle2, format);
            fnt.Dispose();
            brush.Dispose();
            format.Dispose();
        }

        /// <summary>
        /// Reads the position and size vectors without null checks. The label's x does not include
        /// the parent's X location, unlike the button and picture methods.
        /// </summary>
        public void DrawTextLabelInstance(Asset oAsset)
        {
            // **** GET PARAMETERS ****
            int xpos = (int)(oAsset.GetParameter("label_position").ToVector()[0] * oAsset.oParent.Width);
            int ypos = (int)(oAsset.GetParameter("label_position").ToVector()[1] * oAsset.oParent.Height) ;
            int width = (int)(oAsset.GetParameter("label_size").ToVector()[0] * oAsset.oParent.Width);
            int height = (int)(oAsset.GetParameter("label_size").ToVector()[1] * oAsset.oParent.Height);
            // This is filled from string_1 to string_N, where N is string_count parsed with
            // Int32.Parse, which throws on non-numeric text; a count of 0 leaves it empty. For
            // example, a count of 2 with "Yes" and "No" gives "Yes\nNo".
            string text = "";

            // **** SET VARS ****
            oAsset.Location = new System.Drawing.Point(xpos, oAsset.oParent.Height - ypos - height);
            oAsset.Width = width;
            oAsset.Height = height;

            // **** GET STRING ****
            Int32 iNbStrings = Int32.Parse(oAsset.GetParameter("string_count").sValue);
            // The strings are shown one per line.
            for (int i = 1; i <= iNbStrings; ++i)
                text += (i > 1 ? "\n" : "") + oAsset.GetParameter("string_" + i).sValue;

            string alignment = oAsset.GetParameter("alignment").sValue;
            Font fnt = new Font("Arial", 10);
            // The text colour comes from the label_color parameter rather than the fixed black
            // used for buttons.
            SolidBrush brush = new SolidBrush(oAsset.GetParameter("label_color").ToColor());
            RectangleF rectangle = new RectangleF(xpos, oAsset.oParent.Height - ypos - height, width, height);
            StringFormat format = new StringFormat();

            // The comparisons are case-sensitive. Any value other than center, left or right keeps
            // StringFormat's default Near alignment.
            if (alignment == "center")
            {
                format.Alignment = StringAlignment.Center;
            }
            else
            {
                if (alignment == "left")
                {
                    format.Alignment = StringAlignment.Near;
                }
                else
                {
                    if (alignment == "right")
                    {
                        format.Alignment = StringAlignment.Far;
                    }
                }
            }

            format.LineAlignment = StringAlignment.Center;
            DrawText(text, fnt, brush, rectangle, format);
            fnt.Dispose();
            brush.Dispose();
            format.Dispose();
        }

        /// <summary>
        /// Dispatches by sType. Unknown types draw nothing, but they are still brought to the front
        /// and can still get borders.
        /// </summary>
        public void DrawSimpleAsset(Asset oAsset)
        {
            Asset oOriginalParent;

            if (oAsset.sType == "ContainerInstance")
            {
                DrawContainer(oAsset);
            }
            else
            {
                // An asset without a parent is temporarily attached to the root, because the
                // drawing methods read oAsset.oParent's size and location.
                oOriginalParent = oAsset.oParent;
                if (oAsset.oParent == null)
                    oAsset.oParent = m_oParentAsset;

                if (oAsset.sType == "PictureInstance")
                {
                    DrawPictureInstance(oAsset);
                }
                else if (oAsset.sType == "BackgroundInstance")
                {
                    DrawBackgroundInstance(oAsset);
                }
                else if (oAsset.sType == "EventSenderButton" || oAsset.sType == "MultipleStringButton")
                {
                    DrawEventSenderButton(oAsset);
                }
                else if (oAsset.sType == "ButtonInstance")
                {
                    DrawButtonInstance(oAsset);
                }
                else if (oAsset.sType == "ChoiceButtonInstance")
                {
                    DrawChoiceButtonInstance(oAsset);
                }
                else if (oAsset.sType == "TextLabelInstance")
                {
                    DrawTextLabelInstance(oAsset);
                }
                else if (oAsset.sType == "SplashScreen")
                {
                    DrawSplashScreen(oAsset);
                }

                // The original parent, possibly null, is put back so that the temporary link does
                // not remain in the asset tree.
                oAsset.oParent = oOriginalParent;
                oAsset.BringToFront();
                // Borders are drawn only when the main window's Show Borders box is checked, and
                // only after the asset's bounds have been set above.
                if ( XmlExplorer.GetInstance().checkBox_ShowBorders.Checked )
                {
                    DrawBorders ( oAsset );
                }
            }
        }

        /// <summary>
        /// Redraws by passing the current root back through SetAsset; with no root set, it only
        /// shows an error box.
        /// </summary>
        public void ReDraw()
        {
            if (m_oParentAsset != null)
                SetAsset(m_oParentAsset);
            else
                System.Windows.Forms.MessageBox.Show("Nothing to draw !", "Error");
        }

        #endregion

        #region XmlExplorer.AssetViewer protected methods
        
        /// <summary>
        /// Draws a container asset
        /// </summary>
        private void DrawContainer(Asset oAsset)
        {
            float[] pos, size;
            if (oAsset.sType == "ContainerInstance")
            {
                pos = oAsset.GetParameter("container_position").ToVector();
                size = oAsset.GetParameter("container_size").ToVector();

                // Only the root is sized against the screen size and placed at the origin; nested
                // containers are sized against their parent.
                if (oAsset != m_oParentAsset)
                {
                    // Container positions are used top-down with no bottom-edge flip. With a
                    // parent of 800x600 and a position of [0.25, 0.5], the location is (200,300).
                    oAsset.Location = new System.Drawing.Point((int)(oAsset.oParent.Width * pos[0]), (int)(oAsset.oParent.Height * pos[1]));
                    oAsset.Width = (int)(oAsset.oParent.Width * size[0]);
                    oAsset.Height = (int)(oAsset.oParent.Height * size[1]);
                }
                else
                {
                    oAsset.Location = new System.Drawing.Point(0, 0);
                    oAsset.Width = (int)(m_oScreenSize.Width * size[0]);
                    oAsset.Height = (int)(m_oScreenSize.Height * size[1]);
                }
                oAsset.BringToFront();
                // Tab indices follow the order of the visit counter, so assets drawn later get
                // higher indices.
                oAsset.TabIndex = TabIndex + m_iNbIterationsAsset + 1;
            }
            else
                DrawSimpleAsset(oAsset);

            // The counter goes up once for the container itself and once more for each child in
            // the loop below. A nested container therefore uses one count inside its own call and
            // another in its parent's loop.
            m_iNbIterationsAsset++;

            // draw children
            foreach (Asset chld in oAsset.GetChildren())
            {
                // In step-by-step mode, drawing stops once the counter passes the number chosen in
                // the main window. For example, with a limit of 3, the fourth and later visits are
                // not drawn. The return leaves only this level, but outer loops stop on the same
                // check because the counter never goes down.
                if (XmlExplorer.GetInstance().checkBox_StepByStepMode.Checked && m_iNbIterationsAsset > XmlExplorer.GetInstance().cptNbAssetAAfficher.Value)
                    return;

                // The child's tab index is set before drawing; a child container's own
                // DrawContainer call then overwrites it.
                chld.TabIndex = TabIndex + m_iNbIterationsAsset + 1;
                DrawSimpleAsset(chld);
                m_iNbIterationsAsset++;
            }
        }

        #endregion

        #region XmlExplorer.AssetViewer public methods
        
        /// <summary>
        /// True from a mouse press until its release anywhere on this control.
        /// </summary>
        public bool m_bIsDragging = false;
        /// <summary>
        /// Counts visited assets during one DrawAsset pass; it sets tab indices and the
        /// step-by-step limit.
        /// </summary>
        private int m_iNbIterationsAsset = 0;
        /// <summary>
        /// A single tooltip is reused for the coordinate readout so that moves update it in place.
        /// </summary>
        private ToolTip m_oToolTip = new ToolTip();

        /// <summary>
        /// The counter is reset here so that each full redraw counts from zero.
        /// </summary>
        public override void DrawAsset(Asset oAsset)
        {
            m_iNbIterationsAsset = 0;
            DrawContainer(oAsset);
        }
        #endregion

        #region Events

        private void ContainerViewer_MouseMove(Object sender, MouseEventArgs e)
        {
            // Coordinates are relative to this control, not to any asset.
            XmlExplorer.GetInstance().label_MouseCoordinate.Text = e.X.ToString() + " - " + e.Y.ToString();
            // The tooltip is placed one pixel right of and twelve pixels above the cursor.
            m_oToolTip.Show(e.X.ToString() + " - " + e.Y.ToString(), this, e.X + 1, e.Y - 12);
        }

        private void ContainerViewer_MouseDown(Object sender, MouseEventArgs e)
        {
            // Any mouse button sets the flag; the button is not checked.
            m_bIsDragging = true;
        }

        private void ContainerViewer_MouseUp(Object sender, MouseEventArgs e)
        {
            m_bIsDragging = false;
        }
        
        private void ContainerViewer_Paint(Object sender, PaintEventArgs e)
        {
            // safe Frame
            if (XmlExplorer.GetInstance().checkBox_SafeFrame.Checked)
            {
                // Semi-transparent blue, with alpha 127 of 255, so the layout stays visible
                // underneath.
                Brush safeFrameBrush = new SolidBrush(Color.FromArgb(127, 0, 0, 255));
                // The margins are 7.8% of the width and 9.6% of the height. At 1280x720 this gives
                // marginX = 99.84 and marginY = 69.12.
                float marginX = m_oScreenSize.Width * 7.8f / 100f;
                float marginY = m_oScreenSize.Height * 9.6f / 100f;
                e.Graphics.FillRectangle(safeFrameBrush, 0, 0,
                    m_oScreenSize.Width, marginY);
                // The four bands overlap at the corners, so the corners are painted twice and look
                // darker.
                e.Graphics.FillRectangle(safeFrameBrush, 0, 0,
                    marginX, m_oScreenSize.Height);
                e.Graphics.FillRectangle(safeFrameBrush, m_oScreenSize.Width - marginX, 0,
                    marginX, m_oScreenSize.Height);
                e.Graphics.FillRectangle(safeFrameBrush, 0, m_oScreenSize.Height - marginY,
                    m_oScreenSize.Width, marginY);
                safeFrameBrush.Dispose();
            }

            // Draw grid
            if (XmlExplorer.GetInstance().checkBox_ShowGrid.Checked)
            {
                Pen grid = new Pen(Color.FromArgb(127, 0, 255, 34));
                // Only multiples of 10 draw lines, which gives 9 vertical and 9 horizontal lines
                // at 10% to 90% of the screen size. At a width of 1280, the first vertical line is
                // at x=128.
                for (float i = 1; i < 100; ++i)
                {
                    if (i % 10 == 0)
                    {
                        e.Graphics.DrawLine(grid, (i / 100) * m_oScreenSize.Width, 0, (i / 100) * m_oScreenSize.Width, m_oScreenSize.Height);
                        e.Graphics.DrawLine(grid, 0, (i / 100) * m_oScreenSize.Height, m_oScreenSize.Width, (i / 100) * m_oScreenSize.Height);
                    }
                }
                grid.Dispose();
            }
        }

        #endregion

    }
}

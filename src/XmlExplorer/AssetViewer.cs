/*
 * Renders a preview of one asset into a fixed 640x480 panel by drawing onto the panel's background
 * bitmap. SetAsset must run first: it resizes the panel, replaces the bitmap and its Graphics,
 * records the root asset and then calls the subclass's DrawAsset. The subclass draws through the
 * helpers here, which fetch texture regions from the AssetManager and draw them onto the shared
 * Graphics. Asset coordinates count Y upward from the parent's bottom edge, so the helpers flip Y
 * against the parent's height before drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using XmlExplorer.asset;

namespace XmlExplorer {
	/// <summary>
	/// Subclasses override DrawAsset; every other drawing helper writes to m_oGraphics, which is
	/// null until SetAsset has run once.
	/// </summary>
	abstract class AssetViewer : Panel {
		/// <summary>
		/// DrawImageGfxLike receives these names as strings and compares them with ToString(), so
		/// the member names must match the style values stored in the asset data.
		/// </summary>
		public enum TextureStyle {
			STRETCHED,
			STRETCHED_FIXED_CORNERS,
			ORIGINAL_SIZE,
			STRETCHED_TILED_HORIZONTAL,
			STRETCHED_TILED_VERTICAL
		};

		/// <summary>
		/// Each preview is this size; SetAsset also gives root screen assets this size.
		/// </summary>
		protected Size m_oScreenSize = new Size(640, 480);

        /// <summary>
        /// Root asset of the current preview, used as the parent for Y-flipping when an asset has
        /// no oParent.
        /// </summary>
        protected Asset m_oParentAsset;
		/// <summary>
		/// Draws into the panel's BackgroundImage; it is replaced on every SetAsset call.
		/// </summary>
		private Graphics m_oGraphics;

		public virtual void DrawAsset(Asset oAsset) {
			MessageBox.Show("No method to draw '" + oAsset.Name + "'");
		}

		public void SetAsset(Asset oAsset) {
			this.BorderStyle = BorderStyle.FixedSingle;
			// The panel is resized before the bitmap is created, so the new bitmap matches the
			// screen size.
			this.Width = m_oScreenSize.Width;
			this.Height = m_oScreenSize.Height;
			this.Dock = DockStyle.None;

			// The previous preview's bitmap and Graphics are released before new ones are made.
			if (m_oGraphics != null)
				m_oGraphics.Dispose();
			if (this.BackgroundImage != null)
				this.BackgroundImage.Dispose();

			//Needed for landscape textures:
			this.BackgroundImage = new Bitmap(this.Width, this.Height);
			m_oGraphics = Graphics.FromImage(this.BackgroundImage);

			m_oParentAsset = oAsset;

			// Screen-type assets fill the whole preview and are hosted as child controls of the
			// panel; other types are only drawn onto the bitmap.
			if (oAsset.sType.ToLower().EndsWith("screen") || oAsset.sType.ToLower().Contains("loadingscreen")) {
				oAsset.Location = new Point(0, 0);
				oAsset.Width = m_oScreenSize.Width;
				oAsset.Height = m_oScreenSize.Height;
				this.TabIndex = 10;
				this.Controls.Clear();
				this.Controls.Add(m_oParentAsset);
			}

            XmlExplorer.GetInstance().Text = "Loading...";
			XmlExplorer.GetInstance().Cursor = Cursors.WaitCursor;
            // Layout is suspended while DrawAsset runs, so the subclass can resize and move assets
            // without a relayout after each change.
            this.SuspendLayout();
			DrawAsset(oAsset);
            this.ResumeLayout();
			XmlExplorer.GetInstance().Cursor = Cursors.Default;
            XmlExplorer.GetInstance().Text = "XML Explorer";

			// In coordinate mode the child controls are removed, leaving only the drawn bitmap
			// visible.
			if (XmlExplorer.GetInstance().checkBox_ShowCoordinates.Checked) {
				XmlExplorer.GetInstance().Cursor = Cursors.Cross;
				this.Controls.Clear();
			} else {
				XmlExplorer.GetInstance().Cursor = Cursors.Default;
			}
		}

		public Bitmap CropBitmap(Bitmap bitmap, int cropX, int cropY, int cropWidth, int cropHeight) {
			// The crop Y is measured from the bottom of the bitmap: with bitmap height 256, cropY
			// 0 and cropHeight 64, the rectangle starts at row 192. A rectangle outside the bitmap
			// makes Clone throw.
			Rectangle rect = new Rectangle(cropX, bitmap.Height - cropHeight - cropY, cropWidth, cropHeight);
			return bitmap.Clone(rect, bitmap.PixelFormat);
		}

		/// <summary>
		/// Returns the part of a texture file named by a picture asset, or null when the picture or
		/// its texture asset is not found; the caller owns the returned bitmap.
		/// </summary>
		public Bitmap GetTexture(string sPictureId) {
			//Get Asset
			Asset oAsset = AssetManager.getInstance().FindAsset(sPictureId);
			if (oAsset == null)
				return null;

			//Get Parameter
			// Values may be stored with a comma as decimal separator; replacing it lets the
			// invariant culture parse them. A missing u, v, width or height parameter throws here
			// instead of returning null.
			float u = float.Parse(oAsset.GetParameter("u").sValue.Replace(",", "."), CultureInfo.InvariantCulture);
			// u, v, width and height are fractions of the full texture size: u 0.25 on a
			// 512-pixel-wide texture gives a crop X of 128.
			float v = float.Parse(oAsset.GetParameter("v").sValue.Replace(",", "."), CultureInfo.InvariantCulture);
			float width = float.Parse(oAsset.GetParameter("width").sValue.Replace(",", "."), CultureInfo.InvariantCulture);
			float height = float.Parse(oAsset.GetParameter("height").sValue.Replace(",", "."), CultureInfo.InvariantCulture);

			//Get TextureAsset
			Asset textureAsset = null;
			// The break leaves only the inner loop, so a match in a later asset set replaces one
			// found in an earlier set.
			foreach (AssetSet assetSet in AssetManager.getInstance().GetAssetSets()) {
				foreach (Asset innerAsset in assetSet.GetAssets()) {
					if (innerAsset.sType == "TextureAsset" && innerAsset.GetParameter("texture_id").sValue == oAsset.GetParameter("texture_id").sValue) {
						textureAsset = innerAsset;
						break;
					}
				}
			}

			//Draw
			if (textureAsset != null) {
				Bitmap fullpicture = new Bitmap(FileSystem.Instance.GetFileName(textureAsset.GetParameter("file").sValue));
				Bitmap cropped = CropBitmap(fullpicture, (int)(u*fullpicture.Width), (int)(v*fullpicture.Height), (int)(width*fullpicture.Width), (int)(height*fullpicture.Height));
				// The full texture is disposed once the crop has been cloned from it; only the
				// crop is returned.
				fullpicture.Dispose();
				return cropped;
			} else
				return null;
        }

		/// <summary>
		/// A missing parameter is reported through the asset and becomes an empty string, so
		/// drawing can continue.
		/// </summary>
		public String GetTextValueFromParameter(AssetParameter parameter, Asset oAsset) {
			if (parameter != null) {
				return parameter.sValue;
			} else {
				oAsset.ShowError(parameter);
				return "";
			}
		}

		/// <summary>
		/// Same as GetTextValueFromParameter, but it resolves the value as a picture id and returns
		/// null when the parameter is missing.
		/// </summary>
		public Bitmap GetTextureFromParameter(AssetParameter parameter, Asset oAsset) {
			if (parameter != null) {
				return GetTexture(parameter.sValue);
			} else {
				oAsset.ShowError(parameter);
				return null;
			}
		}

		public void DrawBorders(Asset oAsset) {
			// Alpha 127 makes the blue outline semi-transparent; the rectangle uses Location
			// directly, with no Y flip.
			Pen semiTransPen = new Pen(Color.FromArgb(127, 0, 0, 255));
			m_oGraphics.DrawRectangle(semiTransPen, oAsset.Location.X, oAsset.Location.Y, oAsset.Width, oAsset.Height);
			semiTransPen.Dispose();
		}

		public void DrawText(string sButtonText, Font drawFont, Brush drawBrush, RectangleF oTextPosition, StringFormat drawFormat) {
			m_oGraphics.DrawString(sButtonText, drawFont, drawBrush, oTextPosition, drawFormat);
		}

		/// <summary>
		/// Draws a picture at X, Y (Y counted upward from the parent's bottom) and sets the asset's
		/// size to Width and Height. With parent height 480, Y 10 and Height 100, the top edge
		/// lands at 370.
		/// </summary>
		public void DrawImageGfxLike(Bitmap oPicture, int X, int Y, int Width, int Height, Asset oAsset, String textureStyle) {
            if (oPicture == null)
                return;
            Asset oParent = oAsset.oParent;
            if (oParent == null)
                oParent = m_oParentAsset;
            if (textureStyle == TextureStyle.STRETCHED.ToString()) {
				// Every style except ORIGINAL_SIZE and STRETCHED_FIXED_CORNERS, including both
				// tiled styles and the fallback, draws the same stretched image.
				m_oGraphics.DrawImage(oPicture, X, oParent.Height-Y-Height, Width, Height);
				oAsset.Width = Width;
				oAsset.Height = Height;
			} else if (textureStyle == TextureStyle.ORIGINAL_SIZE.ToString()) {
				// The picture keeps its own pixel size, but the asset is still given the requested
				// Width and Height.
				m_oGraphics.DrawImage(oPicture, X, oParent.Height - Y - oPicture.Height, oPicture.Width, oPicture.Height);
				oAsset.Width = Width;
				oAsset.Height = Height;
			} else if (textureStyle == TextureStyle.STRETCHED_FIXED_CORNERS.ToString()) {

                // Nine-slice drawing: corners of 20% of the picture's size keep their pixel size,
                // and the edges and middle stretch. A 100x50 picture drawn at 300x80 gets 20x10
                // corners, a top edge 260 wide and a middle of 260x60.
                float fixedBorderRelativeWidth = 0.2f;
				float fixedBorderRelativeHeight = 0.2f;

                float fixedBorderWidth = fixedBorderRelativeWidth * oPicture.Width;
                float fixedBorderHeight = fixedBorderRelativeHeight * oPicture.Height;

				RectangleF source = new RectangleF();
				RectangleF dest = new RectangleF();
				// All nine parts are drawn; each block sets both rectangles in full before
				// drawing, so the two shared rectangles can be reused.
				bool drawTopLeft = true;
				bool drawTopRight = true;
				bool drawBottomLeft = true;
				bool drawBottomRight = true;
				bool drawTop = true;
				bool drawLeft = true;
				bool drawRight = true;
				bool drawBottom = true;
				bool drawMiddle = true;

				if (drawTopLeft) {
                    source.Width = fixedBorderWidth;
                    source.Height = fixedBorderHeight;
                    source.X = 0;
                    source.Y = 0;
					dest.Width = fixedBorderWidth;
					dest.Height = fixedBorderHeight;
					dest.X = X;
					// The source rectangles count from the picture's top-left corner, while the
					// destination top is the flipped value parent height minus Y minus Height.
					dest.Y = oParent.Height - Y - Height;
					m_oGraphics.DrawImage(oPicture, dest, source, GraphicsUnit.Pixel);
				}
				if (drawTopRight) {
                    source.Width = fixedBorderWidth;
                    source.Height = fixedBorderHeight;
                    source.X = oPicture.Width - fixedBorderWidth;
                    source.Y = 0;
					dest.Width = fixedBorderWidth;
					dest.Height = fixedBorderHeight;
                    dest.X = X+Width-fixedBorderWidth;
					dest.Y = oParent.Height - Y - Height;
					m_oGraphics.DrawImage(oPicture, dest, source, GraphicsUnit.Pixel);
				}
				if (drawBottomLeft) {
					source.Width = fixedBorderWidth;
					source.Height = fixedBorderHeight;
					source.X = 0;
					source.Y = oPicture.Height - fixedBorderHeight;
					dest.Width = fixedBorderWidth;
					dest.Height = fixedBorderHeight;
					dest.X = X;
					// Bottom pieces sit at the flipped bottom edge, parent height minus Y, less
					// one border height.
					dest.Y = oParent.Height - Y - fixedBorderHeight;
					m_oGraphics.DrawImage(oPicture, dest, source, GraphicsUnit.Pixel);
				}
				if (drawBottomRight) {
					source.Width = fixedBorderWidth;
					source.Height = fixedBorderHeight;
					source.X = oPicture.Width - fixedBorderWidth;
					source.Y = oPicture.Height - fixedBorderHeight;
					dest.Width = fixedBorderWidth;
					dest.Height = fixedBorderHeight;
					dest.X = X + Width - fixedBorderWidth;
					dest.Y = oParent.Height - Y - fixedBorderHeight;
					m_oGraphics.DrawImage(oPicture, dest, source, GraphicsUnit.Pixel);
				}
				if (drawTop) {
					source.Width = oPicture.Width - 2*fixedBorderWidth;
					source.Height = fixedBorderHeight;
					source.X = fixedBorderWidth;
					source.Y = 0;
					dest.Width = Width - 2*fixedBorderWidth;
					dest.Height = fixedBorderHeight;
					dest.X = X+fixedBorderWidth;
					dest.Y = oParent.Height-Y-Height;
					m_oGraphics.DrawImage(oPicture, dest, source, GraphicsUnit.Pixel);
				}
				if (drawLeft) {
					source.Width = fixedBorderWidth;
					source.Height = oPicture.Height - 2*fixedBorderHeight;
					source.X = 0;
					source.Y = fixedBorderHeight;
					dest.Width = fixedBorderWidth;
					dest.Height = Height-2*fixedBorderHeight;
					dest.X = X;
					dest.Y = oParent.Height-Y-Height+fixedBorderHeight;
					m_oGraphics.DrawImage(oPicture, dest, source, GraphicsUnit.Pixel);
				}
				if (drawMiddle) {
					source.Width = oPicture.Width - 2*fixedBorderWidth;
					source.Height = oPicture.Height - 2*fixedBorderHeight;
					source.X = fixedBorderWidth;
					source.Y = fixedBorderHeight;
					dest.Width = Width - 2*fixedBorderWidth;
					dest.Height = Height - 2*fixedBorderHeight;
					dest.X = X + fixedBorderWidth;
					dest.Y = oParent.Height - Y - Height + fixedBorderHeight;
					m_oGraphics.DrawImage(oPicture, dest, source, GraphicsUnit.Pixel);
				}
				if (drawRight) {
					source.Width = fixedBorderWidth;
					source.Height = oPicture.Height-2*fixedBorderHeight;
					source.X = oPicture.Width-fixedBorderWidth;
					source.Y = fixedBorderHeight;
					dest.Width = fixedBorderWidth;
					dest.Height = Height - 2*fixedBorderHeight;
					dest.X = X + Width-fixedBorderWidth;
					dest.Y = oParent.Height - Y - Height + fixedBorderHeight;
					m_oGraphics.DrawImage(oPicture, dest, source, GraphicsUnit.Pixel);
				}
				if (drawBottom) {
					source.Width = oPicture.Width-2*fixedBorderWidth;
					source.Height = fixedBorderHeight;
					source.X = fixedBorderWidth;
					source.Y = oPicture.Height-fixedBorderHeight;
					dest.Width = Width - 2*fixedBorderWidth;
					dest.Height = fixedBorderHeight;
					dest.X = X + fixedBorderWidth;
					dest.Y = oParent.Height - Y - fixedBorderHeight;
					m_oGraphics.DrawImage(oPicture, dest, source, GraphicsUnit.Pixel);
				}

				oAsset.Width = Width;
				oAsset.Height = Height;
			} else if (textureStyle == TextureStyle.STRETCHED_TILED_HORIZONTAL.ToString()) {
				m_oGraphics.DrawImage(oPicture, X, oParent.Height-Y-Height, Width, Height);
				oAsset.Width = Width;
				oAsset.Height = Height;
			} else if (textureStyle == TextureStyle.STRETCHED_TILED_VERTICAL.ToString()) {
				m_oGraphics.DrawImage(oPicture, X, oParent.Height-Y-Height, Width, Height);
				oAsset.Width = Width;
				oAsset.Height = Height;
			} else {
				//Fallback
				m_oGraphics.DrawImage(oPicture, X, oParent.Height-Y-Height, Width, Height);
				oAsset.Width = Width;
				oAsset.Height = Height;
			}
		}
	}
}

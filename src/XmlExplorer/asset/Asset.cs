/*
 * Holds one asset from the XML data as a Windows Forms PictureBox: a type string, a name, an
 * ordered list of named string parameters, and a tree of child assets linked back through oParent.
 * Most methods branch on sType to choose which parameters to read through GetParameter.
 * GetTexture, IsOk and CreateAssetFromType query the AssetManager singleton, so its asset sets
 * must be loaded first. Files are resolved through FileSystem.Instance to size textures, fonts and
 * sounds, or to cut a picture out of its texture. A right-button press starts a drag that moves
 * the asset inside a ContainerViewer.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace XmlExplorer.asset
{
	public class Asset : PictureBox
	{
		public AssetSet		oAssetSet = null;
		public string		sType = "";
		public string		sName = "";
		public Asset		oParent = null;

		/// <summary>
		/// Offset inside the control recorded when a right-button drag starts; Copy carries it
		/// over.
		/// </summary>
		private int					iCurrentX = 0;
		private int					iCurrentY = 0;
		private List<AssetParameter>m_oParameters = new List<AssetParameter>();
		private List<Asset>			m_oChildrenList = new List<Asset>();

		/// <summary>
		/// Message and level of the last rule IsOk found broken; the message stays empty and the
		/// level E_SEVERE until IsOk first fails.
		/// </summary>
		private string				m_sError = "";
		private AssetParameter.eErrorLevel	m_eErrorLevel = AssetParameter.eErrorLevel.E_SEVERE;
		
		public Asset()
		{
			InitializeComponent();
		}

		public Asset(Asset oAsset)
		{
			InitializeComponent();
			Copy(oAsset);
		}

		/// <summary>
		/// Shallow copy: the parameter and child lists receive the source's own objects, so editing
		/// a parameter through either asset changes both. The lists are appended to rather than
		/// replaced, and copied children keep oParent pointing at their original parent.
		/// </summary>
		public void					Copy(Asset oAsset)
		{
			sType = oAsset.sType;
			sName = oAsset.sName;
			oAssetSet = oAsset.oAssetSet;
			oParent = oAsset.oParent;
			iCurrentX = oAsset.iCurrentX;
			iCurrentY = oAsset.iCurrentY;
			m_oParameters.AddRange(oAsset.m_oParameters);
			m_oChildrenList.AddRange(oAsset.m_oChildrenList);
			this.Size = oAsset.Size;
			this.Location = oAsset.Location;
			this.BorderStyle = oAsset.BorderStyle;
		}

		public Bitmap				CropBitmap(Bitmap bitmap, int cropX, int cropY, int cropWidth, int cropHeight)
		{
			// cropY counts from the bottom edge while Rectangle counts from the top, so the row is
			// flipped: in a 512-pixel-high bitmap, cropY 0 and cropHeight 64 give a rectangle
			// starting at row 448, the bottom strip.
			Rectangle rect = new Rectangle(cropX, bitmap.Height - cropHeight - cropY, cropWidth, cropHeight);
			return bitmap.Clone(rect, bitmap.PixelFormat);
		}

		/// <summary>
		/// Returns the part of a texture image that a picture asset points at, or null when the
		/// picture id or a matching texture is not found.
		/// </summary>
		public Bitmap				GetTexture(string sPictureId)
		{
			Asset oPictureAsset = AssetManager.getInstance().FindAsset(sPictureId);
			if (oPictureAsset == null)
				return (null);
			
			// Values are stored with '.' and parsed with fr-FR after swapping to ',', whatever the
			// current culture. A missing u, v, width or height parameter throws here.
			float u = float.Parse(oPictureAsset.GetParameter("u").sValue.Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
			float v = float.Parse(oPictureAsset.GetParameter("v").sValue.Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
			float width = float.Parse(oPictureAsset.GetParameter("width").sValue.Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
			float height = float.Parse(oPictureAsset.GetParameter("height").sValue.Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);

			// The break leaves only the inner loop, so when several sets hold a matching
			// TextureAsset, the one in the last such set is kept.
			Asset oCurrentAsset = null;
			foreach (AssetSet Set in AssetManager.getInstance().GetAssetSets())
			{
				foreach (Asset asset in Set.GetAssets())
				{
					if (asset.sType == "TextureAsset")
					{
						if (asset.GetParameter("texture_id").sValue == oPictureAsset.GetParameter("texture_id").sValue)
						{
							oCurrentAsset = asset;
							break;
						}
					}
				}
			}
			if (oCurrentAsset != null)
			{
				Bitmap srcBm = new Bitmap(FileSystem.Instance.GetFileName(oCurrentAsset.GetParameter("file").sValue), true);
				// u, v, width and height are fractions of the texture size: on a 1024 by 512
				// image, u 0.25 and width 0.5 give cropX 256 and cropWidth 512, and CropBitmap
				// measures v from the bottom.
				Bitmap cropped = CropBitmap(srcBm, (int)(u * srcBm.Width), (int)(v * srcBm.Height), (int)(width * srcBm.Width), (int)(height * srcBm.Height));
				// The source image is disposed once the crop is taken; the caller owns the
				// returned bitmap.
				srcBm.Dispose();
				return cropped;
			}

			return null;
		}

		public void					AddChild(Asset oAsset)
		{
			// Also sets the back-link, replacing any previous parent; RemoveChild leaves oParent
			// as it is.
			m_oChildrenList.Add(oAsset);
			oAsset.oParent = this;
		}

		public void					AddParameter(AssetParameter oParam)
		{
			m_oParameters.Add(oParam);
		}

		public void					AddParameterAt(int iIndex, AssetParameter oParam)
		{
			m_oParameters.Insert(iIndex, oParam);
		}

		public List<AssetParameter>	GetParameters()
		{
			return (m_oParameters);
		}

		/// <summary>
		/// Linear search returning the first parameter whose name matches exactly, or null; many
		/// callers read sValue on the result directly and so rely on the parameter existing.
		/// </summary>
		public AssetParameter		GetParameter(string sParamName)
		{
			foreach (AssetParameter oParam in m_oParameters)
			{
				if (oParam.sName == sParamName)
				{
					return (oParam);
				}
			}
			return (null);
		}

		public string				GetParentName()
		{
			// parent_screen_id wins over parent_id when both exist; an empty string means neither
			// is set.
			AssetParameter oParentScreenId = GetParameter("parent_screen_id");
			AssetParameter oParentId = GetParameter("parent_id");

			if (oParentScreenId != null)
				return (oParentScreenId.sValue);
			if (oParentId != null)
				return (oParentId.sValue);
			return ("");
		}
		
		public List<Asset>			GetChildren()
		{
			return (m_oChildrenList);
		}

		public bool					CanHaveChildren()
		{
			// Any type containing Screen anywhere qualifies, plus exactly ContainerInstance.
			return (sType.Contains("Screen") || sType == "ContainerInstance");
		}
		
		public void					RemoveChild(Asset oChild)
		{
			m_oChildrenList.Remove(oChild);
		}
		

		/// <summary>
		/// Depth-first over the whole subtree, this asset included: true when this asset or any
		/// descendant has exactly that type.
		/// </summary>
		public bool			HasChildFromType(string sType)
		{
			foreach (Asset Child in this.GetChildren())
			{
				if (Child.HasChildFromType(sType))
				{
					return (true);
				}
			}
			return this.sType == sType;
		}

		/// <summary>
		/// Names match by substring, so an empty sName matches every asset.
		/// </summary>
		public bool			HasChildFromName(string sName)
		{
			foreach (Asset Child in this.GetChildren())
			{
				if (Child.HasChildFromName(sName))
				{
					return (true);
				}
			}
			return (this.sName.Contains(sName));
		}

		/// <summary>
		/// An empty sType skips the type test, leaving only the substring name test.
		/// </summary>
		public bool			HasChildFromNameAndType(string sName, string sType)
		{
			foreach (Asset Child in this.GetChildren())
			{
				if (Child.HasChildFromNameAndType(sName, sType))
				{
					return (true);
				}
			}
			return (this.sType == sType || sType == "") && this.sName.Contains(sName);
		}

		/// <summary>
		/// Returns false on the first rule broken and records its message and level; E_SEVERE is for
		/// the atlas and translation rules, E_WARNING for possibly unused fonts and assets that may
		/// still be used from code. The error fields are not cleared when the asset passes.
		/// </summary>
		public bool IsOk()
		{
			if (sType == "PictureAsset")
			{
				AssetParameter param = GetParameter("texture_id");
				if (!param.sValue.Contains("ATLAS"))
				{
					m_sError = "Picture asset not using atlas";
					m_eErrorLevel = AssetParameter.eErrorLevel.E_SEVERE;
					return false;
				}
			}
			else if (sType == "TextureAsset")
			{
				if (!sName.Contains("ATLAS"))
				{
					m_sError = "Textures should be in atlases";
					m_eErrorLevel = AssetParameter.eErrorLevel.E_SEVERE;
					return false;
				}
			}
			else if (sType == "FontAsset")
			{
				// A font counts as used when any TextLabelInstance names it in label_font, or any
				// EventSenderButton or MultipleStringButton names it in button_text_font; the
				// searches run in that order and stop at the first hit.
				string sFontId = GetParameter("font_id").sValue;
				bool bUsed = false;
				foreach (Asset oAsset in AssetManager.getInstance().GetAssetFromType("TextLabelInstance"))
				{
					if (oAsset.GetParameter("label_font").sValue == sFontId)
					{
						bUsed = true;
						break;
					}
				}

				if (!bUsed)
				{
					foreach (Asset oAsset in AssetManager.getInstance().GetAssetFromType("EventSenderButton"))
					{
						if (oAsset.GetParameter("button_text_font").sValue == sFontId)
						{
							bUsed = true;
							break;
						}
					}
				}

				if (!bUsed)
				{
					foreach (Asset oAsset in AssetManager.getInstance().GetAssetFromType("MultipleStringButton"))
					{
						if (oAsset.GetParameter("button_text_font").sValue == sFontId)
						{
							bUsed = true;
							break;
						}
					}
				}

				if (!bUsed)
				{
					m_sError = "Font not used in xml. Please check in code if it is used.";
					m_eErrorLevel = AssetParameter.eErrorLevel.E_WARNING;
					return false;
				}
			}
				// Every type that passed the branches above reaches this check, so a PictureAsset
				// on an atlas can still fail here with a warning when FindDependencies finds
				// nothing.
				if (sType == "PictureAsset" || sType == "SoundAsset")
				{
					List<Asset> oAssets = AssetManager.getInstance().FindDependencies(this);
					if (oAssets.Count == 0)
					{
						m_sError = "Asset not used in xml. Please check in code if it is used.";
						m_eErrorLevel = AssetParameter.eErrorLevel.E_WARNING;
						return false;
					}
				}

			if (sType == "TextLabelInstance")
			{
				AssetParameter oFromExcel = GetParameter("text_from_excel");
				AssetParameter oString1 = GetParameter("string_1");
				// Fails only when text_from_excel is 0 and string_1 is non-empty; a missing
				// parameter, any other text_from_excel value or an empty string_1 passes.
				if (oFromExcel != null && oFromExcel.sValue == "0" && oString1 != null && oString1.sValue != "")
				{
					m_sError = "All texts should be translated. To remove error, set an empty string.";
					m_eErrorLevel = AssetParameter.eErrorLevel.E_SEVERE;
					return false;
				}
			}

			if (sType == "EventSenderButton")
			{
				if (GetParameter("text_from_excel").sValue == "0" && GetParameter("button_text").sValue != "")
				{
					m_sError = "All texts should be translated. To remove error, set an empty string.";
					m_eErrorLevel = AssetParameter.eErrorLevel.E_SEVERE;
					return false;
				}
			}

			return true;
		}

		public string GetError()
		{
			return (m_sError);
		}

		public AssetParameter.eErrorLevel GetErrorLevel()
		{
			return (m_eErrorLevel);
		}

		/// <summary>
		/// With a parameter, the message gives its name, type and value; with null, a generic
		/// message asks to check the asset.
		/// </summary>
		public void ShowError(AssetParameter oParameter)
		{
			if (oParameter != null)
				MessageBox.Show("The asset '" + sName + "' got the parameter '" + oParameter.sName + "' of type '" + oParameter.sType +"' and with value '" + oParameter.sValue + "' which is not valid !", "Error");
			else
				MessageBox.Show("The asset '" + sName + "' got an error with one of its parameters. Please check this asset !", "Error");
		}

		/// <summary>
		/// Estimates decoded size at four bytes per pixel, so 1024 by 512 gives 2,097,152 bytes;
		/// sounds use their file size, and an empty file name or any other type gives 0.
		/// </summary>
		public long		GetMemorySize()
		{
			if (sType == "TextureAsset")
			{
				AssetParameter oFileName = GetParameter("file");
				if (oFileName.sValue != "")
				{
					// The image is loaded from disk on each call and disposed once measured, which
					// releases its file.
					Image image = Image.FromFile(FileSystem.Instance.GetFileName(oFileName.sValue));
					long iBytes = image.Size.Height * image.Size.Width * 4;
					image.Dispose();
					return (iBytes);
				}
			}
			else if (sType == "SoundAsset")
			{
				return GetDiskSize();
			}
			else if (sType == "FontAsset")
			{
				AssetParameter oFileName = GetParameter("font_png");
				if (oFileName.sValue != "")
				{
					Image image = Image.FromFile(FileSystem.Instance.GetFileName(oFileName.sValue));
					long iBytes = image.Size.Height * image.Size.Width * 4;
					image.Dispose();
					return (iBytes);
				}
			}
			return (0);
		}

		public long		GetDiskSize()
		{
			// Each type keeps its file under a different parameter name: file, filename or
			// font_png; other types report 0.
			if (sType == "TextureAsset")
			{
				AssetParameter oFileName = GetParameter("file");
				return FileSystem.Instance.GetFileSize(oFileName.sValue);
			}
			else if (sType == "SoundAsset")
			{
				AssetParameter oFileName = GetParameter("filename");
				return FileSystem.Instance.GetFileSize(oFileName.sValue);
			}
			else if (sType == "FontAsset")
			{
				AssetParameter oFileName = GetParameter("font_png");
				return FileSystem.Instance.GetFileSize(oFileName.sValue);
			}
			return (0);
		}

		public static Asset CreateTextureAsset(string sAssetName, string sTextureId, string sFileName, int iAllocatorGroup)
		{
			Asset a = new Asset();
			a.sName = sAssetName;
			a.sType = "TextureAsset";
			a.AddParameter(new AssetParameter("texture_id", sTextureId, "string"));
			a.AddParameter(new AssetParameter("file", sFileName, "string"));
			a.AddParameter(new AssetParameter("pool_allocator_group", iAllocatorGroup.ToString(), "int32"));
			return a;
		}

		public static Asset CreatePictureAsset(string sAssetName, string sTextureId, float u, float v, float width, float height)
		{
			Asset a = new Asset();
			a.sName = sAssetName;
			a.sType = "PictureAsset";
			a.AddParameter(new AssetParameter("texture_id", sTextureId, "string"));
			// ToString follows the current culture, so a comma separator is turned into a dot: 0.5
			// written as 0,5 is stored as 0.5, the form GetTexture expects.
			a.AddParameter(new AssetParameter("u", u.ToString().Replace(",", "."), "float32"));
			a.AddParameter(new AssetParameter("v", v.ToString().Replace(",", "."), "float32"));
			a.AddParameter(new AssetParameter("width", width.ToString().Replace(",", "."), "float32"));
			a.AddParameter(new AssetParameter("height", height.ToString().Replace(",", "."), "float32"));
			return a;
		}

		/// <summary>
		/// Uses the first loaded asset of the same type as a template, copying each parameter's
		/// name and types but giving it the default value for its kind. With no asset of that type
		/// loaded, the new asset has no parameters. The name stays empty, and nothing here adds the
		/// asset to a set.
		/// </summary>
		public static Asset CreateAssetFromType(string sAssetType)
		{
			Asset a = new Asset();
			a.sName = "";
			a.sType = sAssetType;

			List<Asset> oAssets = AssetManager.getInstance().GetAssetFromType(sAssetType);
			if (oAssets.Count > 0)
			{
				Asset oDefaultAsset = oAssets[0];
				foreach (AssetParameter oParam in oDefaultAsset.GetParameters())
				{
					AssetParameter oNewParam = new AssetParameter();
					oNewParam.sName = oParam.sName;
					oNewParam.eType = oParam.eType;
					oNewParam.sType = oParam.sType;
					oNewParam.sValue = oParam.GetDefaultValue();

					a.GetParameters().Add(oNewParam);
				}
			}
			return a;
		}

		private void Asset_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				// Remembers where in the control the drag began, then starts a move drag carrying
				// this asset; DoDragDrop returns only when the drag ends.
				iCurrentX = e.X;
				iCurrentY = e.Y;
				this.DoDragDrop(this, System.Windows.Forms.DragDropEffects.Move);
			}
		}

		private void Asset_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(Asset)))
			{
				Asset oAsset = (Asset)e.Data.GetData(typeof(Asset));
				// Background, container and screen assets are not given Move, so the effect stays
				// as the framework set it; any other Asset may be moved, and non-Asset data is
				// refused.
				if (oAsset.sType != "BackgroundInstance" && oAsset.sType != "ContainerInstance")
				{
					if (!oAsset.sType.EndsWith("Screen"))
						e.Effect = System.Windows.Forms.DragDropEffects.Move;
				}
			}
			else
			{
				e.Effect = System.Windows.Forms.DragDropEffects.None;
			}
		}

		/// <summary>
		/// Parent must be a ContainerViewer, or the cast throws; its dragging flag is cleared
		/// first. The drop point arrives in screen coordinates and is converted to the parent's
		/// client space, so the asset's top-left corner lands under the cursor.
		/// </summary>
		private void Asset_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			((global::XmlExplorer.gui.components.assetviewers.ContainerViewer)Parent).m_bIsDragging = false;
			Asset oAsset = (Asset)e.Data.GetData(typeof(Asset));
			oAsset.Location = this.Parent.PointToClient(new Point(e.X, e.Y));
		}

		private void Asset_MouseMove(object sender, MouseEventArgs e)
		{
		}

		private void Asset_MouseUp(object sender, MouseEventArgs e)
		{
		}

		private void Asset_MouseEnter(object sender, EventArgs e)
		{
		}

		private void Asset_MouseLeave(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Makes the background transparent and wires the mouse and drag handlers; both
		/// constructors call it before anything else.
		/// </summary>
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// Asset
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Asset_MouseMove);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Asset_DragDrop);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Asset_MouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Asset_MouseUp);
			this.MouseEnter += new System.EventHandler(this.Asset_MouseEnter);
			this.MouseLeave += new System.EventHandler(this.Asset_MouseLeave);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Asset_DragEnter);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}
	}
}

/*
 * Tests the explorer's preview panes by opening the window through TestSupport, selecting assets
 * by name and reading pixels, sizes and bounds back from the preview controls. Picture, font,
 * atlas, button, label and background previews land in a PictureBox, a sound gets a Play/Stop
 * button, and screens are drawn by a ContainerViewer into its BackgroundImage while their child
 * assets receive Bounds. Assets are looked up through the AssetManager singleton, so edits made to
 * an asset in a test are seen by the viewer on its next draw. The helpers Has, InkHeight and Shown
 * turn bitmaps into simple facts the assertions can check.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using XmlExplorer;
using XmlExplorer.asset;
using XmlExplorer.gui.components.assetviewers;

/// <summary>
/// The previews below the editor: pictures, sounds and screens.
/// </summary>
public class ViewerTests
{
    /// <summary>
    /// Scans column by column and stops at the first pixel the test accepts; a bitmap with no
    /// pixels gives false.
    /// </summary>
    static bool Has(Bitmap oBitmap, Func<Color, bool> oTest)
    {
        for (int x = 0; x < oBitmap.Width; ++x)
            for (int y = 0; y < oBitmap.Height; ++y)
                if (oTest(oBitmap.GetPixel(x, y)))
                    return true;
        return false;
    }

    [Fact]
    public void PicturePreviewsShowTheAtlasPartTheWholeSheetOrTheTextDrawn()
    {
        global::XmlExplorer.XmlExplorer oWindow = TestSupport.OpenWindow();
        TestSupport.Select(oWindow, "PIC_RED");
        PictureBox oBox = TestSupport.Find<PictureBox>(oWindow, "PictureBox");
        Bitmap oImage = (Bitmap)oBox.Image;
        Assert.Equal(new Size(128, 128), oImage.Size);
        // Colours are compared through ToArgb because Color equality also compares the colour's
        // name, so a red read back from a bitmap would not equal Color.Red.
        Assert.False(Has(oImage, oColor => oColor.ToArgb() != Color.Red.ToArgb()));

        TestSupport.Select(oWindow, "FONT_MAIN");
        // A font shows its whole 64 by 32 sheet rather than one part of it.
        Assert.Equal(new Size(64, 32), oBox.Image.Size);
        TestSupport.Select(oWindow, "ATLAS_TEST_ASSET");
        Assert.Equal(Color.Yellow.ToArgb(), ((Bitmap)oBox.Image).GetPixel(200, 200).ToArgb());

        TestSupport.Select(oWindow, "BTN_STYLE");
        oImage = (Bitmap)oBox.Image;
        Assert.Equal(Color.Yellow.ToArgb(), oImage.GetPixel(0, 127).ToArgb());
        // Dark, non-transparent pixels here are taken to be the button's text over its picture.
        Assert.True(Has(oImage, oColor => oColor.R < 100 && oColor.A > 0));

        Asset oLabelAsset = TestSupport.Select(oWindow, "LBL_TITLE");
        Assert.True(Has((Bitmap)oBox.Image, oColor => oColor.A > 0));
        // Keeps a rendering of the label preview, background included, for the check after the
        // background asset below.
        Bitmap oLabel = Shown(oBox);

        // a second string goes on a line of its own, under the first
        int iOneLine = InkHeight((Bitmap)oBox.Image);
        // Raising string_count and adding string_2 only changes the asset; selecting another asset
        // and then the label again rebuilds the preview.
        oLabelAsset.GetParameter("string_count").sValue = "2";
        oLabelAsset.AddParameter(new AssetParameter("string_2", "Main menu", "string"));
        TestSupport.Select(oWindow, "FONT_MAIN");
        TestSupport.Select(oWindow, "LBL_TITLE");
        Assert.True(InkHeight((Bitmap)oBox.Image) > 1.5 * iOneLine);

        // a background shows its front picture over its back one, and nothing of it stays behind the next preview
        string sBackground = Path.Combine(Path.GetDirectoryName(AssetManager.getInstance().GetAssetSets()[0].sFileName), "back.xml");
        File.WriteAllText(sBackground, "<assets><version major=\"1\" minor=\"0\"/>" + TestSupport.AssetXml("BackgroundInstance", "BG_MENU",
            TestSupport.ParameterXml("picture_front_id", "string", "PIC_RED"), TestSupport.ParameterXml("picture_back_id", "string", "PIC_YELLOW")) + "</assets>");
        oWindow.OpenFiles(new string[] { sBackground });
        TestSupport.Select(oWindow, "BG_MENU");
        // The front picture becomes the box's Image and the back picture its BackgroundImage.
        Assert.Equal(Color.Red.ToArgb(), ((Bitmap)oBox.Image).GetPixel(5, 5).ToArgb());
        Assert.Equal(Color.Yellow.ToArgb(), ((Bitmap)oBox.BackgroundImage).GetPixel(5, 5).ToArgb());
        TestSupport.Select(oWindow, "LBL_TITLE");
        // The label's corner pixel must match its earlier rendering, so the yellow BackgroundImage
        // left by BG_MENU is gone.
        Assert.Equal(oLabel.GetPixel(5, 5), Shown(oBox).GetPixel(5, 5));
        oWindow.Close();
    }

    /// <summary>
    /// Finds the first and last rows holding a dark, non-transparent pixel and returns the gap
    /// between them, so one row of ink or no ink at all gives 0.
    /// </summary>
    static int InkHeight(Bitmap oBitmap)
    {
        int iTop = -1, iBottom = -1;
        for (int y = 0; y < oBitmap.Height; ++y)
            for (int x = 0; x < oBitmap.Width; ++x)
                if (oBitmap.GetPixel(x, y).R < 100 && oBitmap.GetPixel(x, y).A > 0)
                {
                    iTop = iTop < 0 ? y : iTop;
                    iBottom = y;
                }
        return iBottom - iTop;
    }

    static Bitmap Shown(Control oControl)
    {
        // Renders the control as drawn on screen, so both Image and BackgroundImage show up in the
        // result.
        Bitmap oShown = new Bitmap(oControl.Width, oControl.Height);
        oControl.DrawToBitmap(oShown, new Rectangle(0, 0, oControl.Width, oControl.Height));
        return oShown;
    }

    [Fact]
    public void SoundPreviewPlaysAndStops()
    {
        global::XmlExplorer.XmlExplorer oWindow = TestSupport.OpenWindow();
        TestSupport.Select(oWindow, "SND_CLICK");
        Button oPlay = TestSupport.Find<Button>(oWindow, "btnPlay");
        Assert.True(oPlay.Visible);

        // Clicking switches the caption to Stop and a second click brings back Play.
        oPlay.PerformClick();
        Assert.Equal("Stop", oPlay.Text);
        oPlay.PerformClick();
        Assert.Equal("Play", oPlay.Text);
        oWindow.Close();
    }

    [Fact]
    public void ScreenPreviewLaysOutChildrenAndDrawsTheCheckedOverlays()
    {
        global::XmlExplorer.XmlExplorer oWindow = TestSupport.OpenWindow();
        Asset oScreen = TestSupport.Select(oWindow, "SCREEN_MAIN");
        // The selected screen asset's Parent is the ContainerViewer that draws it.
        ContainerViewer oViewer = (ContainerViewer)oScreen.Parent;
        Func<string, Asset> oFind = AssetManager.getInstance().FindAsset;

        // x 0.1 of 640, y 0.6 of 480 up from the bottom, 0.2 of each as size
        Assert.Equal(new Rectangle(64, 96, 128, 96), oFind("PI_RED").Bounds);
        // Pixel 100,150 lies inside PI_RED's rectangle, from 64 to 192 across and 96 to 192 down,
        // so it is red.
        Assert.Equal(Color.Red.ToArgb(), ((Bitmap)oViewer.BackgroundImage).GetPixel(100, 150).ToArgb());
        Assert.Equal(new Point(192, 24), oFind("LBL_TITLE").Location);

        // a label's second string goes on a line of its own
        Func<int> oLabelInk = () => InkHeight(((Bitmap)oViewer.BackgroundImage).Clone(oFind("LBL_TITLE").Bounds, System.Drawing.Imaging.PixelFormat.Format32bppArgb));
        int iOneLine = oLabelInk();
        oFind("LBL_TITLE").GetParameter("string_count").sValue = "2";
        oFind("LBL_TITLE").AddParameter(new AssetParameter("string_2", "Main menu", "string"));
        // Here ReDraw is called directly instead of reselecting the asset.
        oViewer.ReDraw();
        Assert.True(oLabelInk() > 1.5 * iOneLine);

        oWindow.checkBox_ShowBorders.Checked = true;
        // Pixel 100,96 is on the top edge of PI_RED, so with borders on it no longer shows the
        // picture's red.
        Assert.NotEqual(Color.Red.ToArgb(), ((Bitmap)oViewer.BackgroundImage).GetPixel(100, 96).ToArgb());

        oWindow.checkBox_SafeFrame.Checked = true;
        oWindow.checkBox_ShowGrid.Checked = true;
        Bitmap oShown = new Bitmap(640, 480);
        oViewer.DrawToBitmap(oShown, new Rectangle(0, 0, 640, 480));
        // the half transparent safe frame and grid over the panel's own colour
        Assert.True(oShown.GetPixel(10, 250).R < 150);
        Assert.True(oShown.GetPixel(64, 300).B < 180);

        oWindow.checkBox_ShowCoordinates.Checked = true;
        // Turning on coordinates sets the window cursor to a cross.
        Assert.Equal(Cursors.Cross, oWindow.Cursor);
        // Calls the viewer's mouse-move handler directly with the point 12,34; the label shows it
        // as "x - y".
        TestSupport.Call(oViewer, "ContainerViewer_MouseMove", oViewer, new MouseEventArgs(MouseButtons.None, 0, 12, 34, 0));
        Assert.Equal("12 - 34", oWindow.label_MouseCoordinate.Text);
        oWindow.Close();
    }

    [Fact]
    public void StepByStepDrawsOnlyAsManyAssetsAsTheCounterSays()
    {
        global::XmlExplorer.XmlExplorer oWindow = TestSupport.OpenWindow();
        // The counter is set before step-by-step mode is turned on.
        oWindow.cptNbAssetAAfficher.Value = 2;
        oWindow.checkBox_StepByStepMode.Checked = true;

        TestSupport.Select(oWindow, "SCREEN_MAIN");

        // the screen and PI_RED count 1 and 2, BTN_STYLE is drawn before the counter is checked again
        Assert.Equal(new Point(448, 144), AssetManager.getInstance().FindAsset("BTN_STYLE").Location);
        Assert.Equal(Point.Empty, AssetManager.getInstance().FindAsset("LBL_TITLE").Location);
        // Raising the counter alone, without another select, lets LBL_TITLE be laid out at its
        // full-draw position.
        oWindow.cptNbAssetAAfficher.Value = 10;
        Assert.Equal(new Point(192, 24), AssetManager.getInstance().FindAsset("LBL_TITLE").Location);
        oWindow.Close();
    }

    [Fact]
    public void NestedContainersUseFractionsOfTheirParentWithoutTheBottomFlip()
    {
        global::XmlExplorer.XmlExplorer oWindow = TestSupport.OpenWindow();
        // An EventSenderButton is built in code with half-size fractions and added to CONT_BOX
        // before the screen is selected, so the layout includes it.
        Asset oButton = new Asset();
        oButton.sType = "EventSenderButton";
        oButton.AddParameter(new AssetParameter("button_position", "0.1 ; 0.1", "vector2"));
        oButton.AddParameter(new AssetParameter("button_size", "0.5 ; 0.5", "vector2"));
        oButton.AddParameter(new AssetParameter("button_up_pic_id", "PIC_YELLOW", "string"));
        oButton.AddParameter(new AssetParameter("button_text", "Go", "string"));
        AssetManager.getInstance().FindAsset("CONT_BOX").AddChild(oButton);
        TestSupport.Select(oWindow, "SCREEN_MAIN");

        Assert.Equal(new Rectangle(320, 240, 320, 240), AssetManager.getInstance().FindAsset("CONT_BOX").Bounds);
        // x 0.1 of 320 plus the container's x; y 0.1 of 240 less its y, flipped inside its height
        Assert.Equal(new Rectangle(352, 336, 160, 120), AssetManager.getInstance().FindAsset("PI_IN_BOX").Bounds);
        // an event button in the container is placed the same way
        Assert.Equal(new Rectangle(352, 336, 160, 120), oButton.Bounds);
        oWindow.Close();
    }

    [Fact]
    public void DrawImageGfxLikeFlipsYAndAppliesTheTextureStyle()
    {
        global::XmlExplorer.XmlExplorer oWindow = TestSupport.OpenWindow();
        Asset oScreen = TestSupport.Select(oWindow, "SCREEN_MAIN");
        ContainerViewer oViewer = (ContainerViewer)oScreen.Parent;
        Bitmap oBackground = (Bitmap)oViewer.BackgroundImage;
        // Clearing to white makes every pixel the calls draw stand out.
        using (Graphics oGraphics = Graphics.FromImage(oBackground))
            oGraphics.Clear(Color.White);
        Bitmap oPicture = TestSupport.Filled(10, 10, Color.Blue);
        // The red pixel marks the source's top left corner.
        oPicture.SetPixel(0, 0, Color.Red);
        Asset oAsset = new Asset();
        // The test asset is given the screen as its parent before drawing.
        oAsset.oParent = oScreen;

        oViewer.DrawImageGfxLike(oPicture, 0, 0, 100, 50, oAsset, "STRETCHED");
        // With y 0 and height 50 the picture fills rows 430 to 479, so row 425 above it stays
        // white.
        Assert.Equal(Color.Blue.ToArgb(), oBackground.GetPixel(50, 455).ToArgb());
        Assert.Equal(Color.White.ToArgb(), oBackground.GetPixel(50, 425).ToArgb());
        Assert.Equal(new Size(100, 50), oAsset.Size);

        oViewer.DrawImageGfxLike(oPicture, 200, 0, 100, 50, oAsset, "ORIGINAL_SIZE");
        // Drawn at its own 10 by 10 size at the bottom, so column 215 is past it; the asset's Size
        // still records the requested 100 by 50.
        Assert.Equal(Color.Blue.ToArgb(), oBackground.GetPixel(205, 475).ToArgb());
        Assert.Equal(Color.White.ToArgb(), oBackground.GetPixel(215, 475).ToArgb());
        Assert.Equal(new Size(100, 50), oAsset.Size);

        // the top left corner keeps the source's 2 pixels while the middle stretches
        oViewer.DrawImageGfxLike(oPicture, 400, 100, 100, 50, oAsset, "STRETCHED_FIXED_CORNERS");
        // Rows 330 and down come from 480 less y 100 less height 50.
        Assert.Equal(Color.Red.ToArgb(), oBackground.GetPixel(400, 330).ToArgb());
        Assert.Equal(Color.Blue.ToArgb(), oBackground.GetPixel(403, 333).ToArgb());
        oWindow.Close();
    }
}

/*
 * Covers the main window and the asset model behind it. The tests open and display a set, read
 * values under two cultures, check the verdict panel, undo, save and reload. They also exercise
 * the binary and XML exporters, dependency lookup and the validity rules. Window tests begin with
 * OpenWindow, and model tests call Reset so the shared AssetManager holds only what each test
 * loads. Reset also sets fr-FR, whose ',' decimal separator some expected values rely on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;
using XmlExplorer;
using XmlExplorer.asset;

/// <summary>
/// Opening, inspecting, undoing and saving asset files in the main window.
/// </summary>
public class ExplorerTests
{
    static string[] Texts(TreeNodeCollection oNodes)
    {
        // Returns only the direct children's texts, in tree order.
        return oNodes.Cast<TreeNode>().Select(oNode => oNode.Text).ToArray();
    }

    [Fact]
    public void OpenShowsTheSetWithChildrenNestedUnderTheirParents()
    {
        global::XmlExplorer.XmlExplorer oWindow = TestSupport.OpenWindow();

        Assert.Equal("XML Explorer", oWindow.Text);
        TreeNode oSetNode = oWindow.treeViewXml.Nodes[0];
        Assert.Equal("menu.xml", oSetNode.Text);
        // Assets that name a parent hang under it; the rest stay at the top level in file order,
        // which is why SCREEN_MAIN's children are absent here.
        Assert.Equal(new[] { "ATLAS_TEST_ASSET", "PIC_RED", "PIC_YELLOW", "PIC_UNUSED", "PIC_NOATLAS", "FONT_MAIN", "SND_CLICK", "button_style_A", "SCREEN_MAIN" }, Texts(oSetNode.Nodes));
        TreeNode oScreen = TestSupport.FindNode(oSetNode.Nodes, "SCREEN_MAIN");
        Assert.Equal(new[] { "PI_RED", "BTN_STYLE", "LBL_TITLE", "CONT_BOX" }, Texts(oScreen.Nodes));
        Assert.Equal(new[] { "PI_IN_BOX" }, Texts(TestSupport.FindNode(oScreen.Nodes, "CONT_BOX").Nodes));
        oWindow.Close();
    }

    [Fact]
    public void ReadingJoinsVectorAndColourPartsAndResolvesPathsAgainstTheFile()
    {
        TestSupport.Reset();
        string sFileName = TestSupport.MakeSet();
        AssetSet oAssetSet = AssetManager.getInstance().LoadAssetSet(sFileName);

        Asset oPicture = AssetManager.getInstance().FindAsset("PI_RED");
        Assert.Same(oAssetSet, oPicture.oAssetSet);
        // The file stores X="0.1" and Y="0.6", and reading joins the parts with " ; ".
        Assert.Equal("0.1 ; 0.6", oPicture.GetParameter("picture_position").sValue);
        Assert.Equal(new float[] { 0.1f, 0.6f }, oPicture.GetParameter("picture_position").ToVector());
        Assert.Equal("0 ; 0 ; 0 ; 1", AssetManager.getInstance().FindAsset("LBL_TITLE").GetParameter("label_color").sValue);
        // The type declared in the file is kept as written.
        Assert.Equal("int32", AssetManager.getInstance().FindAsset("ATLAS_TEST_ASSET").GetParameter("pool_allocator_group").sType);
        // Relative file names resolve against the folder of the loaded XML file.
        Assert.Equal(Path.Combine(Path.GetDirectoryName(sFileName), "atlas.png"), FileSystem.Instance.GetFileName("atlas.png"));

        // under a culture that reads ',' as a thousands separator the values keep their fractions
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
        // The vector must still read as 0.1 and 0.6 once the culture has changed.
        Assert.Equal(new float[] { 0.1f, 0.6f }, oPicture.GetParameter("picture_position").ToVector());
        // 127.5 gives 127, so the fraction is cut off. A vector3 has no fourth part, and alpha
        // comes out as 255.
        Assert.Equal(Color.FromArgb(255, 127, 0, 255), new AssetParameter("c", "127.5 ; 0 ; 255", "vector3").ToColor());
        // PIC_RED's width and height of 0.5 on the 256 x 256 atlas give a 128 x 128 texture.
        Assert.Equal(new Size(128, 128), oPicture.GetTexture("PIC_RED").Size);
        // Puts fr-FR back so later tests do not run under en-US.
        TestSupport.Reset();
    }

    [Fact]
    public void SelectingAnAssetShowsItsParametersVerdictAndSizes()
    {
        global::XmlExplorer.XmlExplorer oWindow = TestSupport.OpenWindow();
        Label oVerdict = TestSupport.Find<Label>(oWindow, "lblErrorValue");

        TestSupport.Select(oWindow, "ATLAS_TEST_ASSET");
        Assert.Equal("ATLAS_TEST_ASSET", TestSupport.Find<TextBox>(oWindow, "txtAssetName").Text);
        Assert.Equal("TextureAsset", TestSupport.Find<TextBox>(oWindow, "txtAssetType").Text);
        Assert.Equal(3, TestSupport.Find<ListView>(oWindow, "lvParameters").Items.Count);
        Assert.Equal(Color.Green, oVerdict.ForeColor);
        // Disk size is integer-divided by 1000. The memory figure matches 256 x 256 x 4 = 262144
        // bytes, which gives 262 after the same division.
        long iDiskSize = new FileInfo(FileSystem.Instance.GetFileName("atlas.png")).Length / 1000;
        Assert.Equal("On Disk: " + iDiskSize + " ko  In Memory: 262 ko", TestSupport.Find<TextBox>(oWindow, "txtMemory").Text);

        TestSupport.Select(oWindow, "PIC_UNUSED");
        // PIC_UNUSED has no users and gets the orange warning. PIC_NOATLAS points at a texture_id
        // with no atlas and gets red.
        Assert.Equal(Color.Orange, oVerdict.ForeColor);
        Assert.Equal("Asset not used in xml. Please check in code if it is used.", oVerdict.Text);

        TestSupport.Select(oWindow, "PIC_NOATLAS");
        Assert.Equal(Color.Red, oVerdict.ForeColor);
        Assert.Equal("Picture asset not using atlas", oVerdict.Text);
        oWindow.Close();
    }

    [Fact]
    public void UndoPutsBackTheOldValueAndReselectsTheAsset()
    {
        global::XmlExplorer.XmlExplorer oWindow = TestSupport.OpenWindow();
        Asset oPicture = TestSupport.Select(oWindow, "PI_RED");
        Control oEditor = TestSupport.Find<ListView>(oWindow, "lvParameters").Parent.Parent;
        Assert.False(oWindow.undoToolStripMenuItem.Enabled);

        TestSupport.EditValue(oEditor, "picture_position", "0.3 ; 0.6", '\r');
        Assert.Equal("0.3 ; 0.6", oPicture.GetParameter("picture_position").sValue);
        Assert.True(oWindow.undoToolStripMenuItem.Enabled);

        // Selecting another asset first shows that undo returns to the edited asset and selects it
        // again.
        TestSupport.Select(oWindow, "PIC_RED");
        oWindow.undoToolStripMenuItem.PerformClick();
        Assert.Equal("0.1 ; 0.6", oPicture.GetParameter("picture_position").sValue);
        Assert.Same(oPicture, oWindow.treeViewXml.SelectedNode.Tag);
        Assert.Contains("0.1 ; 0.6", TestSupport.Find<ListView>(oWindow, "lvParameters").Items.Cast<ListViewItem>().Select(oItem => oItem.SubItems[1].Text));
        // One edit followed by one undo leaves nothing to undo, so the item is disabled again.
        Assert.False(oWindow.undoToolStripMenuItem.Enabled);
        oWindow.Close();
    }

    [Fact]
    public void SaveWritesWhatOpenReadsBackToTheSameAssets()
    {
        global::XmlExplorer.XmlExplorer oWindow = TestSupport.OpenWindow();
        TestSupport.Select(oWindow, "LBL_TITLE");
        List<Asset> oBefore = AssetManager.getInstance().GetAssetSets()[0].GetAssets();
        string sFileName = AssetManager.getInstance().GetAssetSets()[0].sFileName;
        // The file is deleted so the reload can only pass on what the save writes.
        File.Delete(sFileName);

        TestSupport.Call(oWindow, "saveToolStripMenuItem_Click", oWindow, EventArgs.Empty);
        List<Asset> oAfter = AssetManager.getInstance().LoadAssetSet(sFileName).GetAssets();

        // Reduces each asset to its type, name and every parameter's name, type and value. The
        // lists are compared in order.
        Func<Asset, string> oDescribe = oAsset => oAsset.sType + " " + oAsset.sName + ": " + string.Join(", ", oAsset.GetParameters().Select(oParam => oParam.sName + " " + oParam.sType + " " + oParam.sValue));
        Assert.Equal(oBefore.Select(oDescribe), oAfter.Select(oDescribe));
        // The parent link survives the round trip, so PI_IN_BOX is still CONT_BOX's child.
        Assert.Equal(new[] { "PI_IN_BOX" }, oAfter.First(oAsset => oAsset.sName == "CONT_BOX").GetChildren().Select(oAsset => oAsset.sName));
        oWindow.Close();
    }

    [Fact]
    public void ExportBinaryWritesTagVersionThenEachAssetAndItsValues()
    {
        TestSupport.Reset();
        AssetSet oAssetSet = new AssetSet();
        oAssetSet.AddAsset(Asset.CreateTextureAsset("ATLAS_A", "ATLAS", "a.png", 2));
        Asset oAsset = new Asset();
        oAsset.sType = "T";
        oAsset.sName = "N";
        oAsset.AddParameter(new AssetParameter("a", "7", "uint8"));
        oAsset.AddParameter(new AssetParameter("b", "-2", "int16"));
        // Under fr-FR from Reset, "1,5" parses as 1.5 and is written as a 4-byte float.
        oAsset.AddParameter(new AssetParameter("c", "1,5", "float32"));
        oAsset.AddParameter(new AssetParameter("d", "TRUE", "bool"));
        oAsset.AddParameter(new AssetParameter("e", "0.5 ; 2", "vector2"));
        oAsset.AddParameter(new AssetParameter("f", "1 ; 0 ; 0.5 ; 1", "color"));
        oAsset.AddParameter(new AssetParameter("g", "9", "uint32"));
        oAssetSet.AddAsset(oAsset);
        string sFileName = Path.GetTempFileName();

        new BinaryExporter().Export(oAssetSet, sFileName);

        MemoryStream oExpected = new MemoryStream();
        BinaryWriter oWriter = new BinaryWriter(oExpected);
        // Each string is written as its length as a 4-byte int, followed by its ASCII bytes.
        Action<string> oString = sText => { oWriter.Write(sText.Length); oWriter.Write(Encoding.ASCII.GetBytes(sText)); };
        // The header is "assets" and then two shorts, 1 and 0. Each asset follows as type, name,
        // an int 0, then its values in parameter order.
        oString("assets"); oWriter.Write((short)1); oWriter.Write((short)0);
        oString("TextureAsset"); oString("ATLAS_A"); oWriter.Write(0); oString("ATLAS"); oString("a.png"); oWriter.Write(2);
        oString("T"); oString("N"); oWriter.Write(0);
        // "TRUE" becomes a one-byte true, and the vector2 becomes two floats.
        oWriter.Write((byte)7); oWriter.Write((short)-2); oWriter.Write(1.5f); oWriter.Write(true); oWriter.Write(0.5f); oWriter.Write(2f);
        // The colour 1 ; 0 ; 0.5 ; 1 becomes four bytes on a 0-255 scale: 0.5 x 255 = 127.5 is cut
        // to 127.
        oWriter.Write(new byte[] { 255, 0, 127, 255 }); oWriter.Write(9u);
        Assert.Equal(oExpected.ToArray(), File.ReadAllBytes(sFileName));
    }

    [Fact]
    public void XmlExporterWritesVectorPartsWithPointsAndColoursAsRgba()
    {
        AssetSet oAssetSet = new AssetSet();
        Asset oAsset = new Asset();
        oAsset.sType = "T";
        oAsset.sName = "N";
        oAsset.AddParameter(new AssetParameter("p", "1,5; 2", "vector2"));
        oAsset.AddParameter(new AssetParameter("c", "1 ; 0 ; 0,5 ; 1", "color"));
        oAssetSet.AddAsset(oAsset);
        string sFileName = Path.GetTempFileName();

        new XmlExporter().Export(oAssetSet, sFileName);

        string sXml = File.ReadAllText(sFileName);
        // Parts are written with '.' as the decimal point, so "1,5" becomes 1.5, and "; " without
        // a leading space still splits.
        Assert.Contains("<parameter name=\"p\" type=\"vector2\" X=\"1.5\" Y=\"2\" />", sXml);
        Assert.Contains("<parameter name=\"c\" type=\"color\" R=\"1\" G=\"0\" B=\"0.5\" A=\"1\" />", sXml);
        // The asset never set an object_id, yet one with value 0 is written.
        Assert.Contains("<parameter name=\"object_id\" type=\"uint32\" value=\"0\" />", sXml);
    }

    [Fact]
    public void FindDependenciesFindsUsersByNameAndTexturesByTextureId()
    {
        TestSupport.Reset();
        AssetManager.getInstance().LoadAssetSet(TestSupport.MakeSet());
        // Maps an asset name to the names of the assets FindDependencies returns, keeping their
        // order.
        Func<string, string[]> oUsers = sName => AssetManager.getInstance().FindDependencies(AssetManager.getInstance().FindAsset(sName)).Select(oAsset => oAsset.sName).ToArray();

        Assert.Equal(new[] { "PI_RED", "PI_IN_BOX" }, oUsers("PIC_RED"));
        // The atlas's users are the pictures whose texture_id is ATLAS_TEST. PIC_NOATLAS uses
        // another id and is left out.
        Assert.Equal(new[] { "PIC_RED", "PIC_YELLOW", "PIC_UNUSED" }, oUsers("ATLAS_TEST_ASSET"));
        Assert.Equal(new[] { "BTN_STYLE" }, oUsers("button_style_A"));
        Assert.Empty(oUsers("PIC_UNUSED"));
    }

    /// <summary>
    /// Parameters arrive as alternating name and value, all typed string. The asset goes into set 0
    /// so that IsOk can see it beside the others.
    /// </summary>
    static Asset Make(string sType, string sName, params string[] sParameters)
    {
        Asset oAsset = new Asset();
        oAsset.sType = sType;
        oAsset.sName = sName;
        for (int i = 0; i < sParameters.Length; i += 2)
            oAsset.AddParameter(new AssetParameter(sParameters[i], sParameters[i + 1], "string"));
        AssetManager.getInstance().GetAssetSets()[0].AddAsset(oAsset);
        return oAsset;
    }

    [Fact]
    public void IsOkReportsEachBrokenRuleWithItsLevel()
    {
        TestSupport.Reset();
        // Make adds to set 0, so one empty set is created first.
        AssetManager.getInstance().GetAssetSets().Add(new AssetSet());

        Asset oTexture = Make("TextureAsset", "TEXTURE_MENU", "texture_id", "MENU");
        Assert.False(oTexture.IsOk());
        Assert.Equal("Textures should be in atlases", oTexture.GetError());
        // A bare texture outside an atlas is a severe error.
        Assert.Equal(AssetParameter.eErrorLevel.E_SEVERE, oTexture.GetErrorLevel());

        Asset oFont = Make("FontAsset", "FONT", "font_id", "F1");
        Assert.False(oFont.IsOk());
        // A font that nothing uses is only a warning. The button added next refers to F1 through
        // button_text_font, which makes the font OK.
        Assert.Equal(AssetParameter.eErrorLevel.E_WARNING, oFont.GetErrorLevel());
        Make("EventSenderButton", "BUTTON", "button_text_font", "F1", "text_from_excel", "1", "button_text", "Go");
        Assert.True(oFont.IsOk());

        Asset oSound = Make("SoundAsset", "SND");
        Assert.False(oSound.IsOk());
        Assert.Equal(AssetParameter.eErrorLevel.E_WARNING, oSound.GetErrorLevel());

        // The label refers to SND through its sound parameter, which clears the sound's warning.
        // The label's own string_1 fails while text_from_excel is 0, until it is emptied.
        Asset oLabel = Make("TextLabelInstance", "LABEL", "text_from_excel", "0", "string_1", "Hello", "sound", "SND");
        Assert.False(oLabel.IsOk());
        Assert.Equal("All texts should be translated. To remove error, set an empty string.", oLabel.GetError());
        Assert.True(oSound.IsOk());
        oLabel.GetParameter("string_1").sValue = "";
        Assert.True(oLabel.IsOk());
    }
}

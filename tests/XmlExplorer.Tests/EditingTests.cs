/*
 * Drives the asset editor, in the main window and in its dialogs, by calling the editor's private
 * handlers. Values go through the in-place combo box. TestSupport.Answer answers any dialogs, and
 * the saved file is read as text to check what reached disk. The window tests each start from
 * OpenWindow, which resets the shared AssetManager and opens a fresh folder. The last two tests
 * build an AssetEditor alone after Reset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using XmlExplorer;
using XmlExplorer.asset;

/// <summary>
/// Editing values, new and deleted assets, and the dependencies window.
/// </summary>
public class EditingTests
{
    static Control Editor(Control oParent)
    {
        // The editor is the grandparent of its parameter list, found by control name anywhere
        // under the given window or dialog.
        return TestSupport.Find<ListView>(oParent, "lvParameters").Parent.Parent;
    }

    static string ListedValue(Control oParent, string sParamName)
    {
        // Reads column 1 (the value) of the row whose first column is the parameter name. First
        // throws if no such row exists.
        return TestSupport.Find<ListView>(oParent, "lvParameters").Items.Cast<ListViewItem>().First(oItem => oItem.Text == sParamName).SubItems[1].Text;
    }

    static string SavedXml(global::XmlExplorer.XmlExplorer oWindow)
    {
        // Saves through the menu handler, then reads the first loaded set's file, so the text
        // reflects what the window holds at that moment.
        TestSupport.Call(oWindow, "saveToolStripMenuItem_Click", oWindow, EventArgs.Empty);
        return File.ReadAllText(AssetManager.getInstance().GetAssetSets()[0].sFileName);
    }

    [Fact]
    public void AnEditedValueIsKeptAndSavedWhileRefusedOrEscapedOnesChangeNothing()
    {
        global::XmlExplorer.XmlExplorer oWindow = TestSupport.OpenWindow();
        Asset oPicture = TestSupport.Select(oWindow, "PI_RED");
        Control oEditor = Editor(oWindow);

        // Enter commits the edit. The asset, the listed row and the saved file all change, and the
        // file stores the vector as X and Y attributes.
        TestSupport.EditValue(oEditor, "picture_position", "0.3 ; 0.6", '\r');
        Assert.Equal("0.3 ; 0.6", oPicture.GetParameter("picture_position").sValue);
        Assert.Equal("0.3 ; 0.6", ListedValue(oWindow, "picture_position"));
        Assert.Contains("name=\"picture_position\" type=\"vector2\" X=\"0.3\" Y=\"0.6\"", SavedXml(oWindow));

        // An empty value raises exactly one message box, and the list keeps the value from the
        // previous edit.
        List<string> oMessages = TestSupport.Answer(() => TestSupport.EditValue(oEditor, "picture_position", "", '\r'));
        Assert.Equal(new[] { "You have to set a value" }, oMessages);
        Assert.Equal("0.3 ; 0.6", ListedValue(oWindow, "picture_position"));

        // Escape drops the typed text, and three parts are not accepted for a vector2, so the
        // value from the first edit survives both attempts.
        TestSupport.EditValue(oEditor, "picture_position", "0.9 ; 0.9", (char)Keys.Escape);
        TestSupport.EditValue(oEditor, "picture_position", "1 ; 2 ; 3", '\r');
        Assert.Equal("0.3 ; 0.6", oPicture.GetParameter("picture_position").sValue);
        Assert.Equal("0.3 ; 0.6", ListedValue(oWindow, "picture_position"));
        oWindow.Close();
    }

    [Fact]
    public void TheComboOffersTheCurrentValueAndTheButtonStyles()
    {
        global::XmlExplorer.XmlExplorer oWindow = TestSupport.OpenWindow();
        TestSupport.Select(oWindow, "BTN_STYLE");
        Control oEditor = Editor(oWindow);
        // The combo is a public field of the editor, read by reflection because its declared type
        // is only known as Control here.
        ComboBox oCombo = (ComboBox)oEditor.GetType().GetField("m_oComboEdit").GetValue(oEditor);

        // After the combo opens on the style row, it holds the current value followed by the
        // button styles. The set has only button_style_A, so that name appears twice.
        TestSupport.EditValue(oEditor, "style", "button_style_A", (char)Keys.Escape);
        Assert.Equal(new[] { "button_style_A", "button_style_A" }, oCombo.Items.Cast<string>());
        oWindow.Close();
    }

    [Fact]
    public void NewAssetIsRefusedWithoutAFreeNameThenAddedToTheTreeAndSaved()
    {
        global::XmlExplorer.XmlExplorer oWindow = TestSupport.OpenWindow();
        TestSupport.Select(oWindow, "PI_RED");

        // Three OK clicks answer the new-asset dialog in turn: with no name, with the taken name
        // PI_RED, then with PI_NEW and a parent screen. Each refusal shows a message box, which
        // Answer closes and records, and the next step then acts on whichever dialog is on top.
        List<string> oMessages = TestSupport.Answer(() => TestSupport.Call(oWindow, "newAssetToolStripMenuItem_Click", oWindow, EventArgs.Empty),
            oForm => TestSupport.Find<Button>(oForm, "btnOk").PerformClick(),
            oForm => { TestSupport.Find<TextBox>(oForm, "txtAssetName").Text = "PI_RED"; TestSupport.Find<Button>(oForm, "btnOk").PerformClick(); },
            oForm =>
            {
                TestSupport.Find<TextBox>(oForm, "txtAssetName").Text = "PI_NEW";
                // The editor inside the dialog is located the same way as in the main window.
                TestSupport.EditValue(Editor(oForm), "parent_screen_id", "SCREEN_MAIN", '\r');
                TestSupport.Find<Button>(oForm, "btnOk").PerformClick();
            });

        Assert.Equal(new[] { "You have to set a name", "This name already exist !" }, oMessages);
        TreeNode oNode = TestSupport.FindNode(oWindow.treeViewXml.Nodes, "PI_NEW");
        // The new asset is nested under the screen named in its parent_screen_id, and adding it
        // leaves undo disabled.
        Assert.Equal("SCREEN_MAIN", oNode.Parent.Text);
        Assert.Equal("PictureInstance", ((Asset)oNode.Tag).sType);
        Assert.False(oWindow.undoToolStripMenuItem.Enabled);
        Assert.Contains("value=\"PI_NEW\"", SavedXml(oWindow));
        oWindow.Close();
    }

    [Fact]
    public void DeletedAssetLeavesTheTreeAndTheSavedFile()
    {
        global::XmlExplorer.XmlExplorer oWindow = TestSupport.OpenWindow();
        TestSupport.Select(oWindow, "PI_RED");

        // After the delete, the selection moves to the removed node's parent, SCREEN_MAIN.
        TestSupport.Call(oWindow, "deleteAssetToolStripMenuItem_Click", oWindow, EventArgs.Empty);

        Assert.Null(TestSupport.FindNode(oWindow.treeViewXml.Nodes, "PI_RED"));
        Assert.Equal("SCREEN_MAIN", oWindow.treeViewXml.SelectedNode.Text);
        // The closing quote keeps only an attribute value ending in PI_RED from matching, so names
        // like PI_RED_X do not count.
        Assert.DoesNotContain("PI_RED\"", SavedXml(oWindow));
        oWindow.Close();
    }

    [Fact]
    public void DependenciesListTheUsersShowTheSelectedOneAndOpenItsOwn()
    {
        global::XmlExplorer.XmlExplorer oWindow = TestSupport.OpenWindow();
        TestSupport.Select(oWindow, "ATLAS_TEST_ASSET");
        List<string> oSeen = new List<string>();

        // The first step reads the user list and the name shown for the first row, then opens that
        // row's own dependencies from the context menu before closing. The second step records the
        // nested dialog's title and list, then closes it.
        TestSupport.Answer(() => TestSupport.Call(oWindow, "viewDependenciesToolStripMenuItem_Click", oWindow, EventArgs.Empty),
            oForm =>
            {
                ListBox oList = TestSupport.Find<ListBox>(oForm, "lstAssets");
                oSeen.Add(string.Join(",", oList.Items.Cast<string>()));
                oList.SelectedIndex = 0;
                oSeen.Add(TestSupport.Find<TextBox>(oForm, "txtAssetName").Text);
                oList.ContextMenuStrip.Items[0].PerformClick();
                oForm.Close();
            },
            oForm =>
            {
                oSeen.Add(oForm.Text + ": " + string.Join(",", TestSupport.Find<ListBox>(oForm, "lstAssets").Items.Cast<string>()));
                oForm.Close();
            });

        // The atlas is used by the pictures that share its texture_id, and PIC_RED in turn is used
        // by the two picture instances.
        Assert.Equal(new[] { "PIC_RED,PIC_YELLOW,PIC_UNUSED", "PIC_RED", "Dependencies: PI_RED,PI_IN_BOX" }, oSeen);
        oWindow.Close();
    }

    [Fact]
    public void CheckValueRefusesAnEmptyValueOrAWrongNumberOfParts()
    {
        TestSupport.Reset();
        AssetEditor oEditor = new AssetEditor(true);
        // checkValue returns true when it refuses a value. A vector needs exactly its number of
        // semicolon-separated parts, and a colour needs four.
        Func<string, AssetParameter.eParamType, bool> oRefused = (sValue, eType) => (bool)TestSupport.Call(oEditor, "checkValue", sValue, eType);

        // Only the empty value opens a message box. The other calls run outside Answer, so a box
        // from any of them would block the test.
        Assert.Equal(new[] { "You have to set a value" }, TestSupport.Answer(() => Assert.True(oRefused("", AssetParameter.eParamType.E_SIMPLE_VALUE))));
        Assert.False(oRefused("x", AssetParameter.eParamType.E_SIMPLE_VALUE));
        Assert.False(oRefused("1;2", AssetParameter.eParamType.E_VECTOR2));
        Assert.True(oRefused("1;2", AssetParameter.eParamType.E_VECTOR3));
        Assert.False(oRefused("1;2;3", AssetParameter.eParamType.E_VECTOR3));
        Assert.True(oRefused("1;2;3", AssetParameter.eParamType.E_VECTOR4));
        Assert.True(oRefused("1;2;3", AssetParameter.eParamType.E_COLOR));
        Assert.False(oRefused("1;0;0;1", AssetParameter.eParamType.E_COLOR));
    }

    [Fact]
    public void ContainsErrorsStopsAtTheFirstMissingNameTypeOrMalformedValue()
    {
        TestSupport.Reset();
        AssetManager.getInstance().LoadAssetSet(TestSupport.MakeSet());
        AssetEditor oEditor = new AssetEditor(true);
        Asset oAsset = Asset.CreateAssetFromType("ChoiceButtonStyle");
        oAsset.sName = "STYLE_NEW";
        oAsset.AddParameter(new AssetParameter("texture_position_1", "0 ; 0", "vector2"));
        oAsset.AddParameter(new AssetParameter("tint", "1 ; 1 ; 1 ; 1", "color"));
        oEditor.SetAsset(oAsset);
        // Gathers the message boxes that containsErrors opens, joined by '|'. An empty string
        // means it found nothing.
        Func<string> oMessage = () => string.Join("|", TestSupport.Answer(() => oEditor.containsErrors()));

        Assert.Equal("", oMessage());
        // The empty type is reported alone, before any parameter is looked at.
        oAsset.sType = "";
        Assert.Equal("You have to set a type", oMessage());
        oAsset.sType = "ChoiceButtonStyle";
        oAsset.GetParameter("tint").sValue = "1 ; 1 ; 1";
        // Once texture_position_1 is broken as well, only its message appears, so the check ends
        // at the first bad parameter in order and never reaches the tint.
        Assert.Equal("Invalid value !\nFormat of type 'E_COLOR' is '0 ; 0 ; 0 ; 0' !", oMessage());
        oAsset.GetParameter("texture_position_1").sValue = "0 ; 0 ; 0";
        Assert.Equal("Invalid value !\nFormat of type 'E_VECTOR2' is '0.00000 ; 0.00000' !", oMessage());
    }
}

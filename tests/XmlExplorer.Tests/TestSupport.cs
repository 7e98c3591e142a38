/*
 * Shared helpers for the tests. They write on disk the asset folder and menu.xml the program
 * opens, and they reset the AssetManager singleton and the culture between tests. WinForms
 * controls are driven by calling their non-public handlers through reflection. Answer lets a test
 * get past modal dialogs: a WinForms timer keeps ticking inside the modal loop, closes message
 * boxes and hands every other dialog to the next scripted step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using XmlExplorer;
using XmlExplorer.asset;

// The asset manager and the main window are single instances shared by every test.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds a folder of assets as the game keeps them and drives the program's windows.
/// </summary>
static class TestSupport
{
    /// <summary>
    /// Clears the shared state and sets the culture the program starts with.
    /// </summary>
    public static void Reset()
    {
        // fr-FR reads ',' as the decimal separator. A test that switches culture calls Reset again
        // to return to it.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
        AssetManager.getInstance().GetAssetSets().Clear();
    }

    /// <summary>
    /// Vectors and colours are split on ';' into one attribute per part, keyed by position from
    /// XYZW or RGBA. For example, "0.1;0.6" as vector2 gives X="0.1" Y="0.6". Any other type keeps
    /// a single value attribute. At most four parts fit the key strings.
    /// </summary>
    public static string ParameterXml(string sName, string sType, string sValue)
    {
        string[] sParts = sValue.Split(';');
        string sAttributes = "value=\"" + sValue + "\"";
        if (sType.StartsWith("vector") || sType == "color")
        {
            string sKeys = sType == "color" ? "RGBA" : "XYZW";
            sAttributes = string.Join(" ", sParts.Select((sPart, i) => sKeys[i] + "=\"" + sPart + "\""));
        }
        return "<parameter name=\"" + sName + "\" type=\"" + sType + "\" " + sAttributes + "/>";
    }

    public static string AssetXml(string sType, string sName, params string[] sParameters)
    {
        // Produces the layout the program reads: the type in type_infos, the name and an object_id
        // of 0 in object_infos, then the given parameter XML concatenated in order.
        return "<asset><type_infos>" + ParameterXml("type", "string", sType) + "</type_infos><object_infos>" + ParameterXml("object_name", "string", sName)
            + ParameterXml("object_id", "uint32", "0") + "</object_infos><parameters>" + string.Concat(sParameters) + "</parameters></asset>\n";
    }

    public static Bitmap Filled(int iWidth, int iHeight, Color oColor)
    {
        // Only the Graphics is disposed here; the caller owns the returned bitmap.
        Bitmap oBitmap = new Bitmap(iWidth, iHeight);
        using (Graphics oGraphics = Graphics.FromImage(oBitmap))
            oGraphics.Clear(oColor);
        return oBitmap;
    }

    /// <summary>
    /// A new folder holding a 256 x 256 atlas (red, green / blue, yellow quarters), a font sheet,
    /// a WAV file and menu.xml, with a screen, its children and a container with its own child.
    /// </summary>
    public static string MakeSet()
    {
        // A GUID folder per call gives each test its own files.
        string sFolder = Path.Combine(Path.GetTempPath(), "xmlexplorer-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(sFolder);
        Bitmap oAtlas = Filled(256, 256, Color.Red);
        using (Graphics oGraphics = Graphics.FromImage(oAtlas))
        {
            // The whole bitmap is red first, and three quarters are painted over, leaving red only
            // at the top left.
            oGraphics.FillRectangle(Brushes.Lime, 128, 0, 128, 128);
            oGraphics.FillRectangle(Brushes.Blue, 0, 128, 128, 128);
            oGraphics.FillRectangle(Brushes.Yellow, 128, 128, 128, 128);
        }
        oAtlas.Save(Path.Combine(sFolder, "atlas.png"));
        Filled(64, 32, Color.White).Save(Path.Combine(sFolder, "font.png"));

        // 8 kHz 8-bit mono PCM, a tenth of a second
        using (BinaryWriter oWriter = new BinaryWriter(File.Create(Path.Combine(sFolder, "click.wav"))))
        {
            // The RIFF size counts the 36 header bytes after it plus the 800 data bytes.
            oWriter.Write(Encoding.ASCII.GetBytes("RIFF")); oWriter.Write(36 + 800); oWriter.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            // The fmt chunk is 16 bytes: format 1, one channel, then the byte rate, which equals
            // the sample rate because each sample is one byte. Block align is 1 and samples are 8
            // bits.
            oWriter.Write(16); oWriter.Write((short)1); oWriter.Write((short)1); oWriter.Write(8000); oWriter.Write(8000); oWriter.Write((short)1); oWriter.Write((short)8);
            oWriter.Write(Encoding.ASCII.GetBytes("data")); oWriter.Write(800);
            // 800 one-byte samples at 8000 per second last the tenth of a second. The values
            // repeat a 16-step ramp 0, 16, ..., 240.
            for (int i = 0; i < 800; ++i) oWriter.Write((byte)(i % 16 * 16));
        }

        // The same parent link is reused by every direct child of the screen.
        string sScreen = ParameterXml("parent_screen_id", "string", "SCREEN_MAIN");
        // Each child comes after the parent it names, and PI_IN_BOX names CONT_BOX through
        // parent_id instead of a screen. Vector and colour values use ';' with no spaces, and
        // reading joins them as " ; ".
        File.WriteAllText(Path.Combine(sFolder, "menu.xml"), "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\n<assets><version major=\"1\" minor=\"0\"/>\n"
            + AssetXml("TextureAsset", "ATLAS_TEST_ASSET", ParameterXml("texture_id", "string", "ATLAS_TEST"), ParameterXml("file", "string", "atlas.png"), ParameterXml("pool_allocator_group", "int32", "2"))
            + AssetXml("PictureAsset", "PIC_RED", ParameterXml("texture_id", "string", "ATLAS_TEST"), ParameterXml("u", "float32", "0"), ParameterXml("v", "float32", "0.5"), ParameterXml("width", "float32", "0.5"), ParameterXml("height", "float32", "0.5"))
            + AssetXml("PictureAsset", "PIC_YELLOW", ParameterXml("texture_id", "string", "ATLAS_TEST"), ParameterXml("u", "float32", "0.5"), ParameterXml("v", "float32", "0"), ParameterXml("width", "float32", "0.5"), ParameterXml("height", "float32", "0.5"))
            + AssetXml("PictureAsset", "PIC_UNUSED", ParameterXml("texture_id", "string", "ATLAS_TEST"), ParameterXml("u", "float32", "0.5"), ParameterXml("v", "float32", "0.5"), ParameterXml("width", "float32", "0.5"), ParameterXml("height", "float32", "0.5"))
            + AssetXml("PictureAsset", "PIC_NOATLAS", ParameterXml("texture_id", "string", "TEX_OTHER"), ParameterXml("u", "float32", "0"), ParameterXml("v", "float32", "0"), ParameterXml("width", "float32", "1"), ParameterXml("height", "float32", "1"))
            + AssetXml("FontAsset", "FONT_MAIN", ParameterXml("font_id", "string", "FONT_MAIN_ID"), ParameterXml("font_png", "string", "font.png"))
            + AssetXml("SoundAsset", "SND_CLICK", ParameterXml("filename", "string", "click.wav"))
            + AssetXml("ButtonStyle", "button_style_A", ParameterXml("texture_up", "string", "PIC_YELLOW"), ParameterXml("texture_stretch", "string", "STRETCHED"))
            + AssetXml("MenuScreen", "SCREEN_MAIN")
            + AssetXml("PictureInstance", "PI_RED", sScreen, ParameterXml("picture_id", "string", "PIC_RED"), ParameterXml("picture_position", "vector2", "0.1;0.6"), ParameterXml("picture_size", "vector2", "0.2;0.2"), ParameterXml("picture_style", "string", "STRETCHED"))
            + AssetXml("ButtonInstance", "BTN_STYLE", sScreen, ParameterXml("position", "vector2", "0.7;0.6"), ParameterXml("size", "vector2", "0.25;0.1"), ParameterXml("text", "string", "Play"), ParameterXml("style", "string", "button_style_A"))
            + AssetXml("TextLabelInstance", "LBL_TITLE", sScreen, ParameterXml("label_position", "vector2", "0.3;0.85"), ParameterXml("label_size", "vector2", "0.4;0.1"), ParameterXml("string_count", "int32", "1"),
                ParameterXml("string_1", "string", "Main menu"), ParameterXml("alignment", "string", "center"), ParameterXml("label_color", "color", "0;0;0;1"), ParameterXml("label_font", "string", "FONT_MAIN_ID"), ParameterXml("text_from_excel", "bool", "1"))
            + AssetXml("ContainerInstance", "CONT_BOX", sScreen, ParameterXml("container_position", "vector2", "0.5;0.5"), ParameterXml("container_size", "vector2", "0.5;0.5"))
            + AssetXml("PictureInstance", "PI_IN_BOX", ParameterXml("parent_id", "string", "CONT_BOX"), ParameterXml("picture_id", "string", "PIC_RED"), ParameterXml("picture_position", "vector2", "0.1;0.1"), ParameterXml("picture_size", "vector2", "0.5;0.5"), ParameterXml("picture_style", "string", "STRETCHED"))
            + "</assets>\n");
        return Path.Combine(sFolder, "menu.xml");
    }

    /// <summary>
    /// A shown main window with menu.xml of a new folder opened in it.
    /// </summary>
    public static global::XmlExplorer.XmlExplorer OpenWindow()
    {
        // Reset comes first, so the opened set is the only one loaded and GetAssetSets()[0] in the
        // tests refers to it.
        Reset();
        global::XmlExplorer.XmlExplorer oWindow = new global::XmlExplorer.XmlExplorer();
        // The window is shown before the file opens so its controls have handles and raise their
        // events as they would on screen.
        oWindow.Show();
        oWindow.OpenFiles(new string[] { MakeSet() });
        return oWindow;
    }

    /// <summary>
    /// Depth-first in pre-order: a node is checked before its children, the first match wins, and
    /// null means no match.
    /// </summary>
    public static TreeNode FindNode(TreeNodeCollection oNodes, string sText)
    {
        foreach (TreeNode oNode in oNodes)
        {
            if (oNode.Text == sText)
                return oNode;
            TreeNode oChild = FindNode(oNode.Nodes, sText);
            if (oChild != null)
                return oChild;
        }
        return null;
    }

    public static Asset Select(global::XmlExplorer.XmlExplorer oWindow, string sName)
    {
        // If the name is absent, SelectedNode becomes null and the Tag read throws. DoEvents lets
        // the selection handlers fill the editor before the asset is returned.
        oWindow.treeViewXml.SelectedNode = FindNode(oWindow.treeViewXml.Nodes, sName);
        Application.DoEvents();
        return (Asset)oWindow.treeViewXml.SelectedNode.Tag;
    }

    public static T Find<T>(Control oParent, string sName) where T : Control
    {
        // Searches all descendants. It throws when nothing matches and takes the first when
        // several controls share the name.
        return (T)oParent.Controls.Find(sName, true)[0];
    }

    public static object Call(object oTarget, string sMethod, params object[] oArgs)
    {
        // Only instance methods, public or not, are found. Overloads sharing the name make
        // GetMethod throw, a missing name leaves null, and the method's own exceptions come
        // wrapped in TargetInvocationException.
        return oTarget.GetType().GetMethod(sMethod, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(oTarget, oArgs);
    }

    /// <summary>
    /// Double-clicks the Value cell of a parameter in the editor, types the text and ends with the
    /// key ('\r' or Escape), as a user does.
    /// </summary>
    public static void EditValue(Control oEditor, string sParamName, string sText, char cKey)
    {
        ListView oList = Find<ListView>(oEditor, "lvParameters");
        ListViewItem oItem = oList.Items.Cast<ListViewItem>().First(oCandidate => oCandidate.Text == sParamName);
        // The mouse-down comes first so the editor knows the row under the point, just inside that
        // row's top edge, before the double-click opens the combo.
        Call(oEditor, "lvParameters_MouseDown", oList, new MouseEventArgs(MouseButtons.Left, 2, 200, oItem.Bounds.Y + 2, 0));
        Call(oEditor, "lvParameters_DoubleClick", oList, EventArgs.Empty);
        ComboBox oCombo = (ComboBox)oEditor.GetType().GetField("m_oComboEdit").GetValue(oEditor);
        // The text is set directly rather than typed, and only the closing key goes through the
        // key handler.
        oCombo.Text = sText;
        Call(oEditor, "ComboEdit_KeyPress", oCombo, new KeyPressEventArgs(cKey));
        // DoEvents lets work the handler triggers reach the list before the caller reads it.
        Application.DoEvents();
    }

    /// <summary>
    /// Runs the action while a timer answers the modal windows it opens: each message box is
    /// closed and its text kept, each other window gets the next step. Returns the texts.
    /// </summary>
    public static List<string> Answer(Action oAction, params Action<Form>[] oSteps)
    {
        List<string> oMessages = new List<string>();
        Queue<Action<Form>> oQueue = new Queue<Action<Form>>(oSteps);
        bool bPending = false;
        System.Windows.Forms.Timer oTimer = new System.Windows.Forms.Timer();
        // A WinForms timer ticks on the UI thread, including inside the loop ShowDialog runs,
        // which is how it reaches dialogs that oAction opens.
        oTimer.Interval = 50;
        oTimer.Tick += delegate
        {
            // The last open modal form is the innermost dialog, the one waiting for an answer.
            Form oTop = Application.OpenForms.Cast<Form>().LastOrDefault(oForm => oForm.Modal);
            if (oTop == null)
                return;
            // Forms with a non-public msgbox_text field are treated as message boxes: their text
            // is kept and they are closed. Other forms get a step.
            FieldInfo oText = oTop.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (oText != null)
            {
                oMessages.Add((string)oText.GetValue(oTop));
                oTop.Close();
            }
            else if (!bPending)
            {
                // Posted, so that the timer goes on ticking in the modal loops the step opens.
                bPending = true;
                // While a step is posted but not yet run, later ticks skip the dialog so it gets
                // only one step. Once the steps run out, any further dialog is closed, so an
                // unexpected one cannot hang the test.
                Action<Form> oStep = oQueue.Count > 0 ? oQueue.Dequeue() : (oForm => oForm.Close());
                // The flag is cleared before the step runs, because a step that opens a modal
                // dialog does not return until that dialog closes.
                oTop.BeginInvoke((Action)(() => { bPending = false; oStep(oTop); }));
            }
        };
        oTimer.Start();
        try
        {
            oAction();
        }
        finally
        {
            // Stopping in finally keeps a failing action from leaving a timer ticking into later
            // tests.
            oTimer.Stop();
        }
        // Messages come back in the order the boxes appeared.
        return oMessages;
    }
}

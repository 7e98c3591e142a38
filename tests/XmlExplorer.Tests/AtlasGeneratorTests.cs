/*
 * Tests the atlas generator from outside. Each test writes solid-colour PNGs into a fresh
 * temporary folder, then either calls the program's entry point through reflection or drives
 * Atlaser directly. It then reads back the atlas images and the asset list. The end-to-end test
 * also sets the shared FileSystem root and reloads the written XML through the shared
 * AssetManager, so it calls Reset first to start from an empty manager.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;
using AtlasGenerator;
using XmlExplorer;
using XmlExplorer.asset;

/// <summary>
/// The atlas generator: its start and Atlaser.
/// </summary>
public class AtlasGeneratorTests
{
    /// <summary>
    /// Takes alternating Size and Color arguments. Each pair becomes a filled PNG in a textures
    /// subfolder, named img plus the argument index of its Size, so the files are img0, img2, img4
    /// and so on. A new GUID per call keeps each test's folder apart.
    /// </summary>
    static string MakeFolder(params object[] oImages)
    {
        string sFolder = Path.Combine(Path.GetTempPath(), "atlas-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(sFolder, "textures"));
        for (int i = 0; i < oImages.Length; i += 2)
        {
            Size oSize = (Size)oImages[i];
            TestSupport.Filled(oSize.Width, oSize.Height, (Color)oImages[i + 1]).Save(Path.Combine(sFolder, "textures", "img" + i + ".png"));
        }
        return sFolder;
    }

    static int Run(params string[] sArguments)
    {
        // Main is static and non-public, so it is reached by reflection. Its int return is the
        // exit code the tests compare.
        return (int)typeof(AtlasGenerator.Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { sArguments });
    }

    [Fact]
    public void TheGeneratorPacksEveryPngIntoOneAtlasAndWritesItsAssets()
    {
        TestSupport.Reset();
        Color[] oColors = { Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Magenta, Color.Cyan };
        Size[] oSizes = { new Size(200, 100), new Size(64, 64), new Size(128, 32), new Size(50, 150), new Size(90, 90), new Size(30, 200) };
        // Zip pairs each size with its colour and SelectMany flattens the pairs into the
        // alternating list that MakeFolder expects.
        string sFolder = MakeFolder(oSizes.Zip(oColors, (oSize, oColor) => new object[] { oSize, oColor }).SelectMany(oPair => oPair).ToArray());
        FileSystem.Instance.sRootFolder = sFolder;

        // The three arguments are relative paths, given after the root folder has been set above.
        Assert.Equal(0, Run("textures/", "ATLAS_GAME.png", "assets.xml"));

        List<Asset> oAssets = AssetManager.getInstance().LoadAssetSet(Path.Combine(sFolder, "assets.xml")).GetAssets();
        Assert.Equal(new[] { "ATLAS_GAME_00", "textures/ATLAS_GAME_00.png", "2" }, oAssets[0].GetParameters().Select(oParam => oParam.sValue));
        // Seven assets: the single atlas texture first, then one picture for each of the six
        // images.
        Assert.Equal(7, oAssets.Count);
        PictureViewer oViewer = new PictureViewer();
        for (int i = 0; i < 6; ++i)
        {
            // Picture names follow the upper-cased file names, so index i looks for IMG0, IMG2 up
            // to IMG10.
            Asset oPicture = AssetManager.getInstance().FindAsset("IMG" + 2 * i);
            Assert.Equal("PictureAsset", oPicture.sType);
            Bitmap oCrop = oViewer.GetTexture(oPicture.sName);
            Assert.Equal(oSizes[i], oCrop.Size);
            // Every pixel of the crop must equal its source colour, which catches an offset
            // placement or colour bleeding in from a neighbour.
            for (int x = 0; x < oCrop.Width; ++x)
                for (int y = 0; y < oCrop.Height; ++y)
                    Assert.Equal(oColors[i].ToArgb(), oCrop.GetPixel(x, y).ToArgb());
        }
    }

    [Fact]
    public void TheGeneratorWithoutItsArgumentsPrintsItsUsageAndFails()
    {
        // With only two of the three arguments the run must return exit code 1.
        Assert.Equal(1, Run("textures/", "ATLAS_GAME.png"));
    }

    [Fact]
    public void WhatDoesNotFitOneAtlasOverflowsIntoTheNext()
    {
        // The test expects 800 x 700 and 700 x 800 not to share one atlas, so the second image
        // must spill into ATLAS_GAME_01.
        string sFolder = MakeFolder(new Size(800, 700), Color.Red, new Size(700, 800), Color.Blue) + "/textures/";
        Atlaser oAtlaser = new Atlaser();
        oAtlaser.LoadTextures(sFolder);

        oAtlaser.Create(sFolder, "ATLAS_GAME.png");

        // The list interleaves each atlas texture with the pictures it holds: atlas 00, IMG0,
        // atlas 01, IMG2.
        Assert.Equal(new[] { "ATLAS_GAME_00_ASSET", "IMG0", "ATLAS_GAME_01_ASSET", "IMG2" }, oAtlaser.GetAssetList().Select(oAsset => oAsset.sName));
        Assert.Equal("ATLAS_GAME_01", oAtlaser.GetAssetList()[3].GetParameter("texture_id").sValue);
        // Pixel 0,0 of the second atlas is blue, so the 700 x 800 image starts at that atlas's
        // top-left corner.
        Assert.Equal(Color.Blue.ToArgb(), new Bitmap(sFolder + "ATLAS_GAME_01.png").GetPixel(0, 0).ToArgb());
    }

    [Fact]
    public void ImagesKeepAOnePixelBorderUnlessASideIsOnePixelOverTheMaximum()
    {
        // Each 63 x 63 image plus a one-pixel border takes 64 columns, so two fit across 128.
        // Column 63 stays transparent and the second image begins at column 64.
        string sFolder = MakeFolder(new Size(63, 63), Color.Red, new Size(63, 63), Color.Blue) + "/textures/";
        Atlaser oAtlaser = new Atlaser();
        oAtlaser.LoadTextures(sFolder);
        oAtlaser.Create(sFolder, "ATLAS_A.png");
        Bitmap oAtlas = new Bitmap(sFolder + "ATLAS_A_00.png");
        Assert.Equal(new Size(128, 128), oAtlas.Size);
        Assert.Equal(0, oAtlas.GetPixel(63, 0).A);
        Assert.Equal(255, oAtlas.GetPixel(64, 0).A);

        // A 1024-wide image leaves no room for a border, and the atlas comes out exactly 1024
        // wide.
        sFolder = MakeFolder(new Size(1024, 8), Color.Red) + "/textures/";
        oAtlaser = new Atlaser();
        oAtlaser.LoadTextures(sFolder);
        oAtlaser.Create(sFolder, "ATLAS_B.png");
        Assert.Equal(1024, new Bitmap(sFolder + "ATLAS_B_00.png").Width);
        // Asset 1 is the only picture. Its width reads 1 because it spans the full atlas width.
        Assert.Equal("1", oAtlaser.GetAssetList()[1].GetParameter("width").sValue);
    }
}

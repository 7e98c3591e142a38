/*
 * Packs a directory's PNG images into one or more atlas bitmaps and records, for each image, a
 * picture asset with its position and scale in its atlas. LoadTextures must run first: it fills
 * the shared texture list, sorted largest area first, which Create then consumes. Create tries
 * candidate sizes from small to large, using CanPackAll as a dry run, and writes the first size
 * that fits with CreateAtlas. When even the largest size cannot hold everything, CreateAtlas fills
 * one largest atlas and removes the placed textures, and CreateAllAtlas recurses with the next
 * atlas number for the rest.
 */
using XmlExplorer;
using XmlExplorer.asset;
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using Nuclex.Game.Packing;

namespace AtlasGenerator
{
    class Atlaser
    {
        /// <summary>
        /// The constructor doubles from m_iMinSize while the value stays at or below m_iMaxSize,
        /// giving 128, 256, 512 and 1024; the border rule also compares against m_iMaxSize.
        /// </summary>
        int m_iMinSize = 128;
        int m_iMaxSize = 1024;
        /// <summary>
        /// Added to each packed width and height, which leaves an unwritten column and row to the
        /// right of and below each image.
        /// </summary>
        int m_iBorderWidth = 1;

        List<int> m_oTextureSizes = new List<int>();
        /// <summary>
        /// Textures still waiting for an atlas, sorted largest area first; only an overflow atlas
        /// removes entries from it.
        /// </summary>
        List<Texture> m_oTextureList = new List<Texture>();
        /// <summary>
        /// Collects the assets of every Create call until Clear; GetAssetList hands out this same
        /// list.
        /// </summary>
        List<Asset> m_oAssetList = new List<Asset>();

        /// <summary>
        /// The bitmap stays open until Clear, or until an overflow atlas places it; the width and
        /// height are read from it at load time.
        /// </summary>
        public class Texture
        {
            public Bitmap oBitmap;
            public int iWidth;
            public int iHeight;
            public string sFileName;
            public string sName; 
        }

        /// <summary>
        /// Orders by pixel area, descending: 64x64 (4096) comes before 32x100 (3200). Equal areas
        /// compare as 0, and List.Sort is unstable, so their order may vary.
        /// </summary>
        public class MyListSorter : IComparer<Texture>
        {
            public int Compare(Texture obj1, Texture obj2)
            {
                int iObj1Size = obj1.iHeight*obj1.iWidth;
                int iObj2Size = obj2.iHeight * obj2.iWidth;

                if(iObj1Size < iObj2Size)
                    return +1;

                if (iObj1Size > iObj2Size)
                    return -1;

                return 0;
            }
        }

        public Atlaser()
        {
            for(int iSize = m_iMinSize; iSize <= m_iMaxSize; iSize *= 2)
            {
                m_oTextureSizes.Add(iSize);
            }
        }

        public List<Asset> GetAssetList()
        {
            return m_oAssetList;
        }

        /// <summary>
        /// Adds the .png files found directly in the directory and re-sorts the whole list, so
        /// repeated calls accumulate textures. Each Bitmap built from a file keeps that file open
        /// until it is disposed.
        /// </summary>
        public void LoadTextures(string sDirectory)
        {
            DirectoryInfo oDirectory = new DirectoryInfo(FileSystem.Instance.GetFileName(sDirectory));
            FileInfo[] oFileInfoList = oDirectory.GetFiles("*.png");

            foreach(FileInfo oFileInfo in oFileInfoList)
            {
                Bitmap oBitmap = new Bitmap(oFileInfo.FullName);
                Texture oTexture = new Texture();
                oTexture.oBitmap = oBitmap;
                oTexture.iHeight = oBitmap.Height;
                oTexture.iWidth = oBitmap.Width;
                oTexture.sFileName = oFileInfo.FullName;
                oTexture.sName = oFileInfo.Name;

                m_oTextureList.Add(oTexture);
            }

            m_oTextureList.Sort(new MyListSorter());
        }

        /// <summary>
        /// Call this between runs: textures that fit in a single atlas stay in the list after
        /// Create.
        /// </summary>
        public void Clear()
        {
            foreach (Texture oTexture in m_oTextureList)
            {
                oTexture.oBitmap.Dispose();
            }
            m_oTextureList.Clear();
            m_oAssetList.Clear();
        }

        public void Create(string sDirectory, string sAtlasName)
        {
            CreateAllAtlas(sDirectory, sAtlasName, 0);
        }

        private void CreateAllAtlas(string sDirectory, string sAtlasName, int iAtlasNumber)
        {
            // 'ATLAS_GAME.png' with number 1 becomes 'ATLAS_GAME_01.png'; number 12 gives '_012',
            // because a '0' is always prefixed. The match is case sensitive.
            string sRealAtlasName = sAtlasName.Replace(".png", "_0" + iAtlasNumber.ToString() + ".png");

            // Ends the recursion once an overflow atlas has taken the last textures.
            if(m_oTextureList.Count == 0)
                return;

            // For side index i this tries i x i, then i x (i+1) and (i+1) x i, then i x (i+2) and
            // (i+2) x i. At i = 0 that is 128x128, 128x256, 256x128, 128x512 and 512x128, all
            // before 256x256.
            for (int iTestTextureSize = 0; iTestTextureSize < m_oTextureSizes.Count; ++iTestTextureSize)
            {
                int iPackWidth = m_oTextureSizes[iTestTextureSize];
                int iPackHeight = m_oTextureSizes[iTestTextureSize];
                if (CanPackAll(m_oTextureList, iPackWidth, iPackHeight))
                {
                    CreateAtlas(sDirectory, sRealAtlasName, iPackWidth, iPackHeight, false);
                    break;
                }

                if (iTestTextureSize < m_oTextureSizes.Count - 1)
                {
                    iPackWidth = m_oTextureSizes[iTestTextureSize];
                    iPackHeight = m_oTextureSizes[iTestTextureSize + 1];
                    if (CanPackAll(m_oTextureList, iPackWidth, iPackHeight))
                    {
                        CreateAtlas(sDirectory, sRealAtlasName, iPackWidth, iPackHeight, false);
                        break;
                    }

                    iPackWidth = m_oTextureSizes[iTestTextureSize + 1];
                    iPackHeight = m_oTextureSizes[iTestTextureSize];
                    if (CanPackAll(m_oTextureList, iPackWidth, iPackHeight))
                    {
                        CreateAtlas(sDirectory, sRealAtlasName, iPackWidth, iPackHeight, false);
                        break;
                    }
                }

                if (iTestTextureSize < m_oTextureSizes.Count - 2)
                {
                    iPackWidth = m_oTextureSizes[iTestTextureSize];
                    iPackHeight = m_oTextureSizes[iTestTextureSize + 2];
                    if (CanPackAll(m_oTextureList, iPackWidth, iPackHeight))
                    {
                        CreateAtlas(sDirectory, sRealAtlasName, iPackWidth, iPackHeight, false);
                        break;
                    }

                    iPackWidth = m_oTextureSizes[iTestTextureSize + 2];
                    iPackHeight = m_oTextureSizes[iTestTextureSize];
                    if (CanPackAll(m_oTextureList, iPackWidth, iPackHeight))
                    {
                        CreateAtlas(sDirectory, sRealAtlasName, iPackWidth, iPackHeight, false);
                        break;
                    }
                }

                // Reached only when no layout up to 1024x1024 fit. This fills one largest atlas
                // with what fits, in size order, and the recursive call packs the rest under the
                // next number; if nothing fits, CreateAtlas throws instead.
                if (iTestTextureSize == m_oTextureSizes.Count - 1)
                {
                    int iTexturesBefore = m_oTextureList.Count;
                    CreateAtlas(sDirectory, sRealAtlasName, m_oTextureSizes[m_oTextureSizes.Count - 1], m_oTextureSizes[m_oTextureSizes.Count - 1], true);

                    //try to pack remaining in a new atlas
                    if (m_oTextureList.Count < iTexturesBefore)
                        CreateAllAtlas(sDirectory, sAtlasName, iAtlasNumber + 1);
                }
            }
        }

        /// <summary>
        /// Uses case-sensitive substring tests in this order on the name as passed, not uppercased;
        /// a name that matches none of them gets 0.
        /// </summary>
        private static int GetAllocatorGroupFromAtlasName(string sAtlasName)
        {
            if (sAtlasName.Contains("ATLAS_SPLASH"))
                return 1;
            if (sAtlasName.Contains("ATLAS_GAME"))
                return 2;
            if (sAtlasName.Contains("ATLAS_INGAME"))
                return 3;
            if (sAtlasName.Contains("ATLAS_LSRDATA"))
                return 0;

            return 0;
        }

        /// <summary>
        /// Registers the atlas's texture asset before the picture assets of the textures placed in
        /// it, then saves the bitmap over any existing file. With bPopTextures false, CanPackAll
        /// has already confirmed that every texture fits; with true, textures that were not placed
        /// stay for the next atlas.
        /// </summary>
        private void CreateAtlas(string sDirectory, string sAtlasName, int iWidth, int iHeight, bool bPopTextures)
        {
            Bitmap oBitmap = new Bitmap(iWidth, iHeight);

            // create a temp asset to assign the textures to
            string sTempAtlasName = sAtlasName.ToUpper().Replace(".PNG", "");
            // 'ATLAS_GAME_00.png' gives ATLAS_GAME_00 and ATLAS_GAME_00_ASSET; the path is
            // sDirectory and the name joined with no separator added.
            Asset oAtlasAsset = Asset.CreateTextureAsset(sTempAtlasName + "_ASSET", sTempAtlasName, sDirectory + sAtlasName, GetAllocatorGroupFromAtlasName(sAtlasName));
            m_oAssetList.Add(oAtlasAsset);

            CygonRectanglePacker oPacker = new CygonRectanglePacker(iWidth, iHeight);

            // Placed textures are removed after the loop, because removing them from
            // m_oTextureList while enumerating it would throw.
            List<Texture> oTexturesToPop = new List<Texture>();

            foreach (Texture oTexture in m_oTextureList)
            {
                int iPackableWidth = 0;
                // A side one pixel short of or one pixel over the max size with the border added
                // drops the border; e.g. width 1024 packs as 1024 while width 100 packs as 101.
                // CanPackAll uses the same rule, so its result matches what is packed here.
                if (Math.Abs((oTexture.iWidth + m_iBorderWidth) - m_iMaxSize) == m_iBorderWidth) //if it is just one pixel to large, remove all border
                {
                    iPackableWidth = oTexture.iWidth;
                }
                else
                {
                    iPackableWidth = oTexture.iWidth + m_iBorderWidth;
                }

                int iPackableHeight = 0;
                if (Math.Abs((oTexture.iHeight + m_iBorderWidth) - m_iMaxSize) == m_iBorderWidth) //if it is just one pixel to large, remove all border
                {
                    iPackableHeight = oTexture.iHeight;
                }
                else
                {
                    iPackableHeight = oTexture.iHeight + m_iBorderWidth;
                }

                Point oPackedPoint;
                bool bCouldBePacked = oPacker.TryPack(iPackableWidth, iPackableHeight, out oPackedPoint);
                if (bCouldBePacked)
                {
                    // Copies only the image's own pixels, so the reserved border stays as the new
                    // bitmap left it.
                    for (int x = 0; x < oTexture.iWidth; ++x)
                    {
                        for (int y = 0; y < oTexture.iHeight; ++y)
                        {
                            Color oColor = oTexture.oBitmap.GetPixel(x, y);
                            oBitmap.SetPixel(oPackedPoint.X + x, oPackedPoint.Y + y, oColor);
                        }

                    }

                    // Y is flipped to a bottom-left origin. A 100x50 image at (200, 300) in
                    // 1024x1024 gets X about 0.195, width scale about 0.098, height scale about
                    // 0.049, and Y = 1 - 0.049 - 0.293, about 0.658.
                    float fWidthScale = (float)oTexture.iWidth / iWidth;
                    float fHeightScale = (float)oTexture.iHeight / iHeight;
                    float fTexCoordX = (float)oPackedPoint.X / iWidth;
                    float fTexCoordY = 1.0f - fHeightScale - ((float)oPackedPoint.Y / iHeight);

                    Asset oAsset = Asset.CreatePictureAsset(oTexture.sName.ToUpper().Replace(".PNG", ""), sTempAtlasName, fTexCoordX, fTexCoordY, fWidthScale, fHeightScale);
                    m_oAssetList.Add(oAsset);

                    if (bPopTextures)
                    {
                        oTexturesToPop.Add(oTexture);
                    }
                }
            }

            // What is left fits not even an empty atlas of the largest size: fail rather than
            // write an empty atlas and leave those textures out.
            if (bPopTextures && oTexturesToPop.Count == 0)
            {
                oBitmap.Dispose();
                throw new OutOfSpaceException(m_oTextureList[0].sName + " is larger than a " + iWidth + " x " + iHeight + " atlas");
            }

            foreach (Texture oTexture in oTexturesToPop)
            {
                m_oTextureList.Remove(oTexture);
                oTexture.oBitmap.Dispose();
            }

            string sFileName = FileSystem.Instance.GetFileName(sDirectory + sAtlasName);

            if (File.Exists(sFileName))
            {
                // Runs pending finalizers so that unreferenced objects still holding the file can
                // release it before File.Delete.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                File.Delete(sFileName);
            }
            oBitmap.Save(sFileName);
            oBitmap.Dispose();
        }

        /// <summary>
        /// Uses the same list order and border rule as CreateAtlas, but only reports whether
        /// everything fits, stopping at the first texture that does not.
        /// </summary>
        private bool CanPackAll(List<Texture> oTextureList, int iWidth, int iHeight)
        {
            CygonRectanglePacker oPacker = new CygonRectanglePacker(iWidth, iHeight);

            foreach (Texture oTexture in oTextureList)
            {
                int iPackableWidth = 0;
                if (Math.Abs((oTexture.iWidth + m_iBorderWidth) - m_iMaxSize) == m_iBorderWidth) //if it is just one pixel to large, remove all border
                {
                    iPackableWidth = oTexture.iWidth;
                }
                else
                {
                    iPackableWidth = oTexture.iWidth + m_iBorderWidth;
                }

                int iPackableHeight = 0;
                if (Math.Abs((oTexture.iHeight + m_iBorderWidth) - m_iMaxSize) == m_iBorderWidth) //if it is just one pixel to large, remove all border
                {
                    iPackableHeight = oTexture.iHeight;
                }
                else
                {
                    iPackableHeight = oTexture.iHeight + m_iBorderWidth;
                }

                Point oPackedPoint;
                bool bCouldBePacked = oPacker.TryPack(iPackableWidth, iPackableHeight, out oPackedPoint);
                if (!bCouldBePacked)
                    return false;
            }

            return true;
        }
    }
}

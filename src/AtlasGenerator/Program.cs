using System;
using System.IO;
using Nuclex.Game.Packing;
using XmlExplorer;
using XmlExplorer.asset;

namespace AtlasGenerator
{
    static class Program
    {
        /// <summary>
        /// Packs every PNG of the texture folder into atlases named after the atlas name and
        /// writes their texture and picture assets into the XML file.
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("Usage: AtlasGenerator <texture folder/> <ATLAS_NAME.png> <assets.xml>");
                return 1;
            }

            Atlaser oAtlaser = new Atlaser();
            oAtlaser.LoadTextures(args[0]);
            try
            {
                oAtlaser.Create(args[0], args[1]);
            }
            catch (OutOfSpaceException oException)
            {
                Console.WriteLine(oException.Message);
                return 1;
            }

            AssetSet oAssetSet = new AssetSet();
            oAssetSet.sFileName = FileSystem.Instance.GetFileName(args[2]);
            oAssetSet.sName = Path.GetFileName(oAssetSet.sFileName);
            foreach (Asset oAsset in oAtlaser.GetAssetList())
            {
                oAssetSet.AddAsset(oAsset);
            }
            new XmlExporter().Export(oAssetSet, oAssetSet.sFileName);
            return 0;
        }
    }
}

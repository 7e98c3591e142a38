/*
 * Keeps the process-wide list of asset sets read from XML files and answers searches across all of
 * them. LoadAssetSet builds a set from one file, copying each asset's type, name and parameters,
 * then links every asset to its parent in a second pass once the whole set exists. Each lookup
 * walks the sets in load order and their assets in set order. Loading a file also moves
 * FileSystem's root folder to that file's folder, so the last file loaded decides how relative
 * asset paths resolve.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace XmlExplorer.asset
{
    /// <summary>
    /// Holds every asset set read from the XML files and searches the assets across all of them.
    /// </summary>
    public class AssetManager
    {
        private static AssetManager m_oInstance = null;

        private List<AssetSet> m_oAssetSets = new List<AssetSet>();

        /// <summary>
        /// Created lazily on first call; every caller shares this one instance and its list of
        /// sets.
        /// </summary>
        public static AssetManager getInstance()
        {
            if (m_oInstance == null)
            {
                m_oInstance = new AssetManager();
            }
            return m_oInstance;
        }

        public List<AssetSet> GetAssetSets()
        {
            return m_oAssetSets;
        }

        /// <summary>
        /// Reads one XML file as XmlExporter writes it into a new set, links each asset to the
        /// parent its parent_screen_id or parent_id names, and makes the file's folder the one
        /// asset paths resolve against.
        /// </summary>
        public AssetSet LoadAssetSet(string sFileName)
        {
            XmlDocument oDocument = new XmlDocument();
            oDocument.Load(sFileName);

            AssetSet oAssetSet = new AssetSet();
            oAssetSet.sName = Path.GetFileName(sFileName);
            oAssetSet.sFileName = sFileName;

            foreach (XmlElement oAssetNode in oDocument.SelectNodes("/assets/asset"))
            {
                Asset oAsset = new Asset();
                // The type and name come from the value attribute of the named parameter under
                // type_infos and object_infos.
                oAsset.sType = ((XmlElement)oAssetNode.SelectSingleNode("type_infos/parameter[@name='type']")).GetAttribute("value");
                oAsset.sName = ((XmlElement)oAssetNode.SelectSingleNode("object_infos/parameter[@name='object_name']")).GetAttribute("value");

                foreach (XmlElement oParamNode in oAssetNode.SelectNodes("parameters/parameter"))
                {
                    AssetParameter oParam = new AssetParameter(oParamNode.GetAttribute("name"), "", oParamNode.GetAttribute("type"));
                    if (oParam.eType == AssetParameter.eParamType.E_SIMPLE_VALUE)
                    {
                        oParam.sValue = oParamNode.GetAttribute("value");
                    }
                    else
                    {
                        // Vector and colour parts are joined with the separator GetDefaultValue uses.
                        string sAttributes = oParam.eType == AssetParameter.eParamType.E_COLOR ? "RGBA" : "XYZW";
                        // The number of parts in the default value decides how many attributes are
                        // read; with 3 parts, X, Y and Z are read and joined as "X ; Y ; Z".
                        int iCount = oParam.GetDefaultValue().Split(';').Length;
                        List<string> oParts = new List<string>();
                        for (int i = 0; i < iCount; ++i)
                        {
                            oParts.Add(oParamNode.GetAttribute(sAttributes[i].ToString()));
                        }
                        oParam.sValue = string.Join(" ; ", oParts);
                    }
                    oAsset.AddParameter(oParam);
                }
                oAssetSet.AddAsset(oAsset);
            }

            // Parents are linked only after every asset is added, so a child listed before its
            // parent in the file still finds it.
            foreach (Asset oAsset in oAssetSet.GetAssets())
            {
                LinkToParent(oAssetSet, oAsset);
            }

            m_oAssetSets.Add(oAssetSet);
            // Set for each file loaded, so after several files the last one's folder is the root.
            FileSystem.Instance.sRootFolder = Path.GetDirectoryName(Path.GetFullPath(sFileName));
            return oAssetSet;
        }

        /// <summary>
        /// Adds the asset to the children of the asset of its set that its parent name names.
        /// </summary>
        public void LinkToParent(AssetSet oAssetSet, Asset oAsset)
        {
            string sParentName = oAsset.GetParentName();
            // An asset with no parent name stays unlinked.
            if (sParentName == "")
                return;

            foreach (Asset oParent in oAssetSet.GetAssets())
            {
                // Only the set's own assets are searched, and the first one with that name becomes
                // the parent; when none matches, nothing is linked.
                if (oParent.sName == sParentName)
                {
                    oParent.AddChild(oAsset);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the first asset with exactly this name, following the load order of the sets, or
        /// null when none has it.
        /// </summary>
        public Asset FindAsset(string sName)
        {
            foreach (AssetSet oAssetSet in m_oAssetSets)
            {
                foreach (Asset oAsset in oAssetSet.GetAssets())
                {
                    if (oAsset.sName == sName)
                        return oAsset;
                }
            }
            return null;
        }

        public List<Asset> GetAssetFromType(string sType)
        {
            List<Asset> oAssets = new List<Asset>();
            foreach (AssetSet oAssetSet in m_oAssetSets)
            {
                foreach (Asset oAsset in oAssetSet.GetAssets())
                {
                    if (oAsset.sType == sType)
                        oAssets.Add(oAsset);
                }
            }
            return oAssets;
        }

        public List<Asset> FindAssetsContainingName(string sPart)
        {
            List<Asset> oAssets = new List<Asset>();
            foreach (AssetSet oAssetSet in m_oAssetSets)
            {
                foreach (Asset oAsset in oAssetSet.GetAssets())
                {
                    // A substring match that is case-sensitive; an empty part matches every asset.
                    if (oAsset.sName.Contains(sPart))
                        oAssets.Add(oAsset);
                }
            }
            return oAssets;
        }

        /// <summary>
        /// The other assets with a parameter whose value is this asset's name; for a texture also
        /// the assets that share its texture_id.
        /// </summary>
        public List<Asset> FindDependencies(Asset oDependency)
        {
            AssetParameter oTextureId = oDependency.sType == "TextureAsset" ? oDependency.GetParameter("texture_id") : null;
            List<Asset> oAssets = new List<Asset>();
            foreach (AssetSet oAssetSet in m_oAssetSets)
            {
                foreach (Asset oAsset in oAssetSet.GetAssets())
                {
                    // The asset itself is skipped even when one of its own parameters holds its
                    // name.
                    if (oAsset == oDependency)
                        continue;

                    foreach (AssetParameter oParam in oAsset.GetParameters())
                    {
                        if (oParam.sValue == oDependency.sName || (oTextureId != null && oParam.sName == "texture_id" && oParam.sValue == oTextureId.sValue))
                        {
                            oAssets.Add(oAsset);
                            // Stops at the first matching parameter so each dependent asset is
                            // listed once.
                            break;
                        }
                    }
                }
            }
            return oAssets;
        }
    }
}

/*
 * Keeps assets in a flat list, links each added asset back to this set, and derives the root
 * assets and index lookups from that list.
 */
using System.Collections.Generic;

namespace XmlExplorer.asset
{
    public class AssetSet
    {
        List<Asset> m_oAssets = new List<Asset>();

        public string sName;
        public string sFileName;

        public void AddAsset(Asset oAsset)
        {
            oAsset.oAssetSet = this;
            m_oAssets.Add(oAsset);
        }

        /// <summary>
        /// Detaches the asset from its parent before dropping it from the list.
        /// </summary>
        public void RemoveAsset(Asset oAsset)
        {
            if (oAsset.oParent != null)
            {
                oAsset.oParent.RemoveChild(oAsset);
            }

            m_oAssets.Remove(oAsset);
        }

        public List<Asset> GetAssets()
        {
            return m_oAssets;
        }

        /// <summary>
        /// Builds a new list on each call, in insertion order, of the assets whose GetParentName
        /// returns an empty string.
        /// </summary>
        public List<Asset> GetRootAssets()
        {
            List<Asset> oRootAssets = new List<Asset>();

            foreach(Asset oAsset in m_oAssets)
            {
                if( oAsset.GetParentName() == "")
                {
                    oRootAssets.Add(oAsset);
                }
            }

            return oRootAssets;
        }

        /// <summary>
        /// Returns the position of the first exact name match, or 0 when none matches, which is the
        /// same as a match at the first position. For names A, B, C, 'C' gives 2 and 'Z' gives 0.
        /// </summary>
        public int FindIndex(string sAssetName)
        {
            int iIndex = 0;
            int iListIndex = 0;

            foreach (Asset oAsset in m_oAssets)
            {
                if(oAsset.sName == sAssetName)
                {
                    iIndex = iListIndex;
                    break;
                }
                ++iListIndex;
            }

            return iIndex;
        }
    }
}

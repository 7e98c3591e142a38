/*
 * Writes one asset set to an XML file, with a version element followed by one asset element per
 * asset. Each asset gets a type_infos group holding its type, an object_infos group holding its
 * name and an object_id, and a parameters group. The parameters are written by AddParam according
 * to their kind. The two fixed groups are written by AddGenericParam as string and uint32 values.
 */
using System;
using System.Xml;

namespace XmlExplorer.asset
{
    class XmlExporter
    {
        public void Export(AssetSet oAssetSet, String sFileName)
        {
            XmlDocument doc = new XmlDocument();
            // The declaration names ISO-8859-1, and XmlDocument.Save writes the file in the
            // encoding its declaration names.
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null);
            doc.AppendChild(xmldecl);
            XmlElement rootNode = doc.CreateElement("assets");
            doc.AppendChild(rootNode);
            XmlElement versionNode = doc.CreateElement("version");
            versionNode.SetAttribute("major","1");
            versionNode.SetAttribute("minor", "0");
            rootNode.AppendChild(versionNode);
            foreach (Asset oAsset in oAssetSet.GetAssets())
            {
                XmlElement assetElement = doc.CreateElement("asset");
                XmlElement typeNode = doc.CreateElement("type_infos");
                assetElement.AppendChild(typeNode);
                AddGenericParam("type","string",oAsset.sType,typeNode,doc);
                XmlElement objectInfosNode = doc.CreateElement("object_infos");
                assetElement.AppendChild(objectInfosNode);
                AddGenericParam("object_name","string",oAsset.sName, objectInfosNode, doc);
                // object_id is written as "0" for every asset; no id is taken from the asset.
                AddGenericParam("object_id", "uint32", "0", objectInfosNode, doc);
                XmlElement parametersNode = doc.CreateElement("parameters");
                assetElement.AppendChild(parametersNode);
                foreach (AssetParameter param in oAsset.GetParameters())
                {
                    AddParam(param, parametersNode, doc);
                }
                rootNode.AppendChild(assetElement);
            }
            doc.Save(sFileName);
        }

        /// <summary>
        /// Simple values go into a single value attribute, while vector and color values become one
        /// attribute per component. Any other kind gets only its name and type attributes.
        /// </summary>
        private void AddParam(AssetParameter param, XmlElement parent, XmlDocument doc)
        {
            XmlElement el = doc.CreateElement("parameter");
            el.SetAttribute("name", param.sName);
            el.SetAttribute("type", param.sType);
            if (param.eType == AssetParameter.eParamType.E_SIMPLE_VALUE)
            {
                el.SetAttribute("value", param.sValue);
            }
            else if (param.eType == AssetParameter.eParamType.E_VECTOR2)
            {
                // Components are separated by ';', and each one has its spaces removed and its
                // decimal comma turned into a point: "1,5; 2" gives X="1.5" and Y="2". A value
                // with fewer parts than the type needs makes the indexing throw.
                String[] sVals = param.sValue.Split(";".ToCharArray());
                el.SetAttribute("X", sVals[0].Replace(" ","").Replace(",","."));
                el.SetAttribute("Y", sVals[1].Replace(" ", "").Replace(",", "."));
            }
            else if (param.eType == AssetParameter.eParamType.E_VECTOR3) {
                String[] sVals = param.sValue.Split(";".ToCharArray());
                el.SetAttribute("X", sVals[0].Replace(" ", "").Replace(",", "."));
                el.SetAttribute("Y", sVals[1].Replace(" ", "").Replace(",", "."));
                el.SetAttribute("Z", sVals[2].Replace(" ", "").Replace(",", "."));
            }
            else if (param.eType == AssetParameter.eParamType.E_VECTOR4) {
                String[] sVals = param.sValue.Split(";".ToCharArray());
                el.SetAttribute("X", sVals[0].Replace(" ", "").Replace(",", "."));
                el.SetAttribute("Y", sVals[1].Replace(" ", "").Replace(",", "."));
                el.SetAttribute("Z", sVals[2].Replace(" ", "").Replace(",", "."));
                el.SetAttribute("W", sVals[3].Replace(" ", "").Replace(",", "."));
            }
            else if (param.eType == AssetParameter.eParamType.E_COLOR) {
                String[] sVals = param.sValue.Split(";".ToCharArray());
                // Color components are kept in R, G, B, A order as they appear in the stored
                // value.
                el.SetAttribute("R", sVals[0].Replace(" ", "").Replace(",", "."));
                el.SetAttribute("G", sVals[1].Replace(" ", "").Replace(",", "."));
                el.SetAttribute("B", sVals[2].Replace(" ", "").Replace(",", "."));
                el.SetAttribute("A", sVals[3].Replace(" ", "").Replace(",", "."));
            }
            parent.AppendChild(el);
        }

        /// <summary>
        /// Writes one parameter element with a plain name, type and value.
        /// </summary>
        private void AddGenericParam(String sName, String sType, String sValue, XmlElement parent, XmlDocument doc)
        {
            XmlElement el = doc.CreateElement("parameter");
            el.SetAttribute("name", sName);
            el.SetAttribute("type", sType);
            el.SetAttribute("value", sValue);
            parent.AppendChild(el);
        }
    }
}

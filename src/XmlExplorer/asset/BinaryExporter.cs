/*
 * Writes an AssetSet to a binary file: a header, then for each asset its type and name as
 * length-prefixed strings, a zero integer, and the raw values of its parameters with no tag or
 * name per parameter. Each parameter's sType decides how its text sValue is parsed and how many
 * bytes it takes, so a reader must know the parameter types in advance to decode the data. The
 * private helpers write primitives through fresh BinaryWriters over the one shared stream.
 */
using System;
using System.Globalization;
using System.Text;

using System.IO;

using XmlExplorer;

namespace XmlExplorer.asset
{
    class BinaryExporter
    {
        public void Export(AssetSet oAssetSet, string sFileName)
        {
            if (File.Exists(sFileName)) {
                File.Delete(sFileName);
            }

            Stream oStream = File.Open(sFileName, FileMode.Create);
            try
            {
                // The header is the string "assets" (a 4-byte length of 6, then 6 bytes), followed
                // by two 16-bit values, 1 and 0.
                WriteString("assets", oStream);

                new BinaryWriter(oStream).Write((short)1);

                new BinaryWriter(oStream).Write((short)0);

                foreach (Asset oAsset in oAssetSet.GetAssets())
                {
                    WriteString(oAsset.sType, oStream);
                    WriteString(oAsset.sName, oStream);

                    // A zero 32-bit integer follows each asset's name, before its parameter
                    // values.
                    WriteInteger(0, oStream);

                    foreach (AssetParameter oParameter in oAsset.GetParameters())
                    {
                        BinaryWriter writer = new BinaryWriter(oStream);

                        // Integer types go through that type's Parse, which throws on non-numeric
                        // or out-of-range text (byte.Parse("300") overflows); the exception leaves
                        // the loop, and the finally block still closes the partly written file.
                        if (oParameter.sType == "uint8")
                        {
                            writer.Write(byte.Parse(oParameter.sValue));

                            continue;
                        }

                        if (oParameter.sType == "uint32")
                        {
                            writer.Write(uint.Parse(oParameter.sValue));

                            continue;
                        }

                        if (oParameter.sType == "int32")
                        {
                            writer.Write(int.Parse(oParameter.sValue));

                            continue;
                        }

                        if (oParameter.sType == "int16")
                        {
                            writer.Write(short.Parse(oParameter.sValue));

                            continue;
                        }

                        if (oParameter.sType == "float32")
                        {
                            // Commas become dots and the text is parsed with the invariant
                            // culture, so both "1,5" and "1.5" give 1.5f, written as 4 bytes.
                            writer.Write(float.Parse(oParameter.sValue.Replace(",", "."), CultureInfo.InvariantCulture));

                            continue;
                        }

                        if (oParameter.sType == "bool")
                        {
                            // Only "1" or any casing of "true" counts as true; every other text
                            // writes false as a single byte.
                            if (oParameter.sValue == "1" || oParameter.sValue.ToUpper() == "TRUE")
                            {
                                writer.Write(true);
                            }
                            else
                            {
                                writer.Write(false);
                            }

                            continue;
                        }

                        if (oParameter.sType == "string")
                        {
                            // Same layout as WriteString: a 4-byte character count followed by one
                            // byte per character from Encoding.Default.
                            int stringLength = oParameter.sValue.Length;
                            writer.Write(stringLength);

                            for (int i = 0; i < stringLength; i++)
                            {
                                writer.Write(System.Text.Encoding.Default.GetBytes(oParameter.sValue)[i]);
                            }

                            continue;
                        }

                        if (oParameter.sType == "vector2")
                        {
                            // Components are written in index order, with ToVector called again
                            // for each element.
                            writer.Write(oParameter.ToVector()[0]);
                            writer.Write(oParameter.ToVector()[1]);

                            continue;
                        }

                        if (oParameter.sType == "vector3")
                        {
                            writer.Write(oParameter.ToVector()[0]);
                            writer.Write(oParameter.ToVector()[1]);
                            writer.Write(oParameter.ToVector()[2]);

                            continue;
                        }

                        if (oParameter.sType == "vector4")
                        {
                            writer.Write(oParameter.ToVector()[0]);
                            writer.Write(oParameter.ToVector()[1]);
                            writer.Write(oParameter.ToVector()[2]);
                            writer.Write(oParameter.ToVector()[3]);

                            continue;
                        }

                        if (oParameter.sType == "color")
                        {

                            // Channels go out in R, G, B, A order; a parameter whose sType matches
                            // none of these branches writes nothing.
                            writer.Write(oParameter.ToColor().R);
                            writer.Write(oParameter.ToColor().G);
                            writer.Write(oParameter.ToColor().B);
                            writer.Write(oParameter.ToColor().A);

                            continue;
                        }
                    }
                }
            }
            finally
            {
                // Runs after success or failure, so the file handle is released even when a Parse
                // call throws.
                oStream.Close();
            }
        }

        private static void CopyStream(Stream input, Stream output)
        {
            // Copies in 32 KB chunks until Read returns zero or less, which marks the end of
            // input.
            byte[] b = new byte[32768];

            while (true)
            {
                int r = input.Read(b, 0, b.Length);
                if (r <= 0) return;
                output.Write(b, 0, r);
            }
        }

        private static int WriteString(string oString, Stream oStream)
        {
            new BinaryWriter(oStream).Write(oString.Length);

            for (int i = 0; i < oString.Length; i++)
            {
                new BinaryWriter(oStream).Write(System.Text.Encoding.Default.GetBytes(oString)[i]);
            }

            // The returned size counts the 4-byte length plus one byte per character; for "assets"
            // that is 4 + 6 = 10.
            return 4 + oString.Length;
        }

        private static int WriteFixedSizeString(string oString, Stream oStream)
        {
            // Writes the characters with BinaryWriter's default UTF-8 encoding and no length
            // prefix, so the returned count equals the byte count only for ASCII text.
            new BinaryWriter(oStream).Write(oString.ToCharArray());
            return oString.Length;
        }

        private static int WriteInteger(int oInteger, Stream oStream)
        {
            new BinaryWriter(oStream).Write(oInteger);
            return 4;
        }

        private static int WriteBoolean(bool bBoolean, Stream oStream)
        {
            // A boolean is stored as one byte, 1 or 0, which matches the returned size.
            new BinaryWriter(oStream).Write(bBoolean ? (byte)1 : (byte)0);
            return 1;
        }
    }
}

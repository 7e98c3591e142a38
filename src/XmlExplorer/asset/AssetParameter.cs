/*
 * Holds one named asset parameter as strings, a value and a type name, with eType derived from the
 * type name so the value can be read back as numbers. Vector and colour values are ';'-separated
 * lists whose numbers use '.' as the decimal separator, and each part is parsed with fr-FR after
 * swapping '.' for ',', whatever the current culture. GetDefaultValue gives the zero value that
 * new parameters of each kind start with.
 */
using System;
using System.Linq;
using System.Drawing;

namespace XmlExplorer.asset
{
	public class AssetParameter
	{
		public enum eParamType
		{
			E_SIMPLE_VALUE,
			E_VECTOR2,
			E_VECTOR3,
			E_VECTOR4,
			E_COLOR
		}

		/// <summary>
		/// Level of a broken rule, as Asset.IsOk records it: 0 is severe, 1 a warning.
		/// </summary>
		public enum eErrorLevel
		{
			E_SEVERE,
			E_WARNING
		}

		public string		sName = "";
		public string		sValue = "";
		public string		sType = "";
		public eParamType	eType = eParamType.E_SIMPLE_VALUE;

		public AssetParameter()
		{
		}

		/// <summary>
		/// Type names are matched exactly and case-sensitively; any other name, such as int32 or
		/// float32, becomes E_SIMPLE_VALUE. The parameterless constructor leaves eType at
		/// E_SIMPLE_VALUE, so callers using it set eType themselves.
		/// </summary>
		public AssetParameter(string sInName, string sInValue, string sInType)
		{
			sName = sInName;
			sValue = sInValue;
			sType = sInType;
			if (sType == "vector2")
			{
				eType = eParamType.E_VECTOR2;
			}
			else if (sType == "vector3")
			{
				eType = eParamType.E_VECTOR3;
			}
			else if (sType == "vector4")
			{
				eType = eParamType.E_VECTOR4;
			}
			else if (sType == "color")
			{
				eType = eParamType.E_COLOR;
			}
			else
			{
				eType = eParamType.E_SIMPLE_VALUE;
			}
		}

		/// <summary>
		/// Zero values use the same ' ; ' form that ToVector and ToColor split; simple values
		/// default to an empty string on both paths.
		/// </summary>
		public string		GetDefaultValue()
		{
			switch (eType)
			{
				case eParamType.E_VECTOR2:
					return ("0.00000 ; 0.00000");
				case eParamType.E_VECTOR3:
					return ("0.00000 ; 0.00000 ; 0.00000");
				case eParamType.E_VECTOR4:
					return ("0.00000 ; 0.00000 ; 0.00000 ; 0.00000");
				case eParamType.E_COLOR:
					return ("0 ; 0 ; 0 ; 0");
				default:
					if (sName.ToLower().Contains("style")) return ("");
					return ("");
			}
		}

		/// <summary>
		/// Parts are read according to eType, and their count must equal the vector size or null is
		/// returned: '1.5 ; 2' as a vector2 gives {1.5, 2}. float.Parse accepts the spaces around
		/// each part.
		/// </summary>
		public float[]		ToVector()
		{
			string[] xyzw = sValue.Split(';');
			if (eType == eParamType.E_VECTOR2 && xyzw.Length == 2)
			{
				float[] vector = new float[2];
				vector[0] = float.Parse(xyzw[0].Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
				vector[1] = float.Parse(xyzw[1].Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
				return vector;
			}
			else if (eType == eParamType.E_VECTOR3 && xyzw.Length == 3)
			{
				float[] vector = new float[3];
				vector[0] = float.Parse(xyzw[0].Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
				vector[1] = float.Parse(xyzw[1].Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
				vector[2] = float.Parse(xyzw[2].Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
				return vector;
			}
			else if (eType == eParamType.E_VECTOR4 && xyzw.Length == 4)
			{
				float[] vector = new float[4];
				vector[0] = float.Parse(xyzw[0].Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
				vector[1] = float.Parse(xyzw[1].Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
				vector[2] = float.Parse(xyzw[2].Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
				vector[3] = float.Parse(xyzw[3].Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
				return vector;
			}
			return null;
		}

		/// <summary>
		/// Branches on the sType string rather than eType. A color value holds fractions scaled by
		/// 255 and truncated, so 0.5 becomes 127; vector3 and vector4 hold 0 to 255 directly, and
		/// vector3 gets alpha 255. Results outside 0 to 255 make Color.FromArgb throw.
		/// </summary>
		public Color		ToColor()
		{
			string[] xyzw = sValue.Split(';');
			if (sType == "color" && xyzw.Length == 4)
			{
				float[] rgba = new float[4];
				rgba[0] = float.Parse(xyzw[0].Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
				rgba[1] = float.Parse(xyzw[1].Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
				rgba[2] = float.Parse(xyzw[2].Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
				rgba[3] = float.Parse(xyzw[3].Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
				int R = (int)(rgba[0] * 255);
				int G = (int)(rgba[1] * 255);
				int B = (int)(rgba[2] * 255);
				int A = (int)(rgba[3] * 255);
				System.Diagnostics.Debug.WriteLine("Color [" + sName + "] : " + A + " " + R + " " + G + " " + B);
				return (Color.FromArgb(A, R, G, B));
			}
			else if (sType == "vector3" && xyzw.Length == 3)
			{
				float[] vector = new float[3];
				vector[0] = float.Parse(xyzw[0].Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
				vector[1] = float.Parse(xyzw[1].Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
				vector[2] = float.Parse(xyzw[2].Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
				int R = (int)(vector[0]);
				int G = (int)(vector[1]);
				int B = (int)(vector[2]);
				System.Diagnostics.Debug.WriteLine("Color [" + sName + "] : " + 255 + " " + R + " " + G + " " + B);
				return (Color.FromArgb(255, R, G, B));	
			}
			else if (sType == "vector4" && xyzw.Length == 4)
			{
				float[] vector = new float[4];
				vector[0] = float.Parse(xyzw[0].Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
				vector[1] = float.Parse(xyzw[1].Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
				vector[2] = float.Parse(xyzw[2].Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
				vector[3] = float.Parse(xyzw[3].Replace(".", ","), new System.Globalization.CultureInfo("fr-FR").NumberFormat);
				int R = (int)(vector[0]);
				int G = (int)(vector[1]);
				int B = (int)(vector[2]);
				int A = (int)(vector[3]);
				System.Diagnostics.Debug.WriteLine("Color [" + sName + "] : " + A + " " + R + " " + G + " " + B);
				return (Color.FromArgb(A, R, G, B));
			}
			// Any other type, or a wrong part count, shows an error box and returns black.
			System.Windows.Forms.MessageBox.Show("Le parametre '" + sName + "' de type '" + sType + "' possède la valeur '" + sValue + "' qui n'est pas valide !", "Error");
			return (Color.Black);
		}
	}
}

using System;

namespace CWOutlookShare
{
	/// <summary>
	/// Conversions shared by the program.
	/// </summary>
	public class StaticSystem
	{
		/// <summary>
		/// Reads a yes/no option as kept in Data.DataValue; a missing value reads as false.
		/// </summary>
		public static bool StrToBool(string strValue)
		{
			return strValue == BoolToStr(true);
		}

		/// <summary>
		/// The text kept in Data.DataValue for a yes/no option.
		/// </summary>
		public static string BoolToStr(bool blnValue)
		{
			return blnValue ? "True" : "False";
		}
	}
}

/*
 * Static helpers: one reads a string stored as a uint16 character count followed by the
 * characters, and one packs a date into a yyyymmdd integer.
 */
using System;
using System.IO;
using CLRScheme;

namespace TaxControls
{
	public class Util
	{
		public Util()
		{
		}

		public static string GetString(BinaryReader b) {
			string str;
			ushort slen = b.ReadUInt16();
			if (slen == 0) {
				return string.Empty;
			}

			str = new string(b.ReadChars(slen));

			return (str);
		}

		/// <summary>
		/// Later dates give larger numbers.
		/// </summary>
		public static int Date2Int(DateTime d) {
			return d.Year * 10000 + d.Month * 100 + d.Day;
		}
   }

}

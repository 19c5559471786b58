using System;
using System.Security.Cryptography;

namespace OFPHANCAGLMHOFIHONKCFGEKFOLEGPBCBDHB
{
	/// <summary>
	///     The obfuscator's string table (Resources/StringTable.txt, built by Resources/StringTable.py): at each offset
	///     that the program asks for, a pointer to the string's entry.
	/// </summary>
	internal partial class ACAGKODPNDMKBMAAHOGHNMCHKFKAFDFKHBOL
	{
		internal static byte[] yYwg3wtUN = new byte[0];

		internal static void ADNNHCJPDFAJKNJINDMDHMNEHOMBFKMINPGM()
		{
			BNFDDIGPFHJGBAEHJKLDKHADHAAIDMJFKKOF(0);
		}

		/// <summary>
		///     Whether the table holds the string at that offset.
		/// </summary>
		internal static bool HBJFKINCBHHMHFBCEHNPDEHGNIIMOFGLNGBK(int b)
		{
			return GCDOKJJDMEILBBLJGIDIIJCFDCHPINBPHLHB(b) != "";
		}

		internal static string GCDOKJJDMEILBBLJGIDIIJCFDCHPINBPHLHB(int b)
		{
			if (yYwg3wtUN.Length == 0)
				ADNNHCJPDFAJKNJINDMDHMNEHOMBFKMINPGM();
			return BNFDDIGPFHJGBAEHJKLDKHADHAAIDMJFKKOF(BitConverter.ToInt32(yYwg3wtUN, b));
		}

		private static SymmetricAlgorithm HBOJAEGEGCBKADDCJKEHBAEKOMPHICMJEPIC()
		{
			return Rijndael.Create();
		}
	}
}

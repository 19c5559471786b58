using System;
using System.Security.Cryptography;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace OFPHANCAGLMHOFIHONKCFGEKFOLEGPBCBDHB
{
	internal partial class ACAGKODPNDMKBMAAHOGHNMCHKFKAFDFKHBOL
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string BNFDDIGPFHJGBAEHJKLDKHADHAAIDMJFKKOF(int b)
		{
			if (yYwg3wtUN.Length == 0)
			{
				Assembly assembly = typeof(ACAGKODPNDMKBMAAHOGHNMCHKFKAFDFKHBOL).Assembly;
				BinaryReader reader = new BinaryReader(assembly.GetManifestResourceStream("63e3e067-5f39-40c2-aa28-67f031001719"));
				reader.BaseStream.Position = 0L;
				byte[] data = reader.ReadBytes((int)reader.BaseStream.Length);

				// placeholder key material
				byte[] key = new byte[32];
				byte[] iv = new byte[16];

				byte[] token = assembly.GetName().GetPublicKeyToken();
				if (token != null && token.Length > 0)
				{
					iv[1] = token[0];
					iv[3] = token[1];
					iv[5] = token[2];
					iv[7] = token[3];
					iv[9] = token[4];
					iv[11] = token[5];
					iv[13] = token[6];
					iv[15] = token[7];
				}

				for (int t = 0; t < iv.Length; t++)
				{
					key[t] = (byte)(key[t] ^ iv[t]);
				}

				if (b == -1)
				{
					SymmetricAlgorithm algorithm = HBOJAEGEGCBKADDCJKEHBAEKOMPHICMJEPIC();
					algorithm.Mode = CipherMode.CBC;
					ICryptoTransform decryptor = algorithm.CreateDecryptor(key, iv);
					MemoryStream memory = new MemoryStream();
					CryptoStream crypto = new CryptoStream(memory, decryptor, CryptoStreamMode.Write);
					crypto.Write(data, 0, data.Length);
					crypto.FlushFinalBlock();
					yYwg3wtUN = memory.ToArray();
					memory.Close();
					crypto.Close();
					reader.Close();
					data = yYwg3wtUN;
				}

				yYwg3wtUN = DecodeStringTable(data, key);
			}

			int length = BitConverter.ToInt32(yYwg3wtUN, b);
			try
			{
				byte[] array = new byte[length];
				Array.Copy(yYwg3wtUN, b + 4, array, 0, length);
				return Encoding.Unicode.GetString(array, 0, array.Length);
			}
			catch
			{
			}
			return "";
		}

		private static byte[] DecodeStringTable(byte[] data, byte[] key)
		{
			int remainder = data.Length % 4;
			int blockCount = data.Length / 4;
			byte[] output = new byte[data.Length];
			int keyWords = key.Length / 4;
			uint state = 0u;

			if (remainder > 0)
			{
				blockCount++;
			}

			for (int block = 0; block < blockCount; block++)
			{
				int offset = block * 4;
				uint keyIndex = (uint)(block % keyWords * 4);
				uint keyWord = (uint)key[keyIndex + 3u] << 24 | (uint)key[keyIndex + 2u] << 16 | (uint)key[keyIndex + 1u] << 8 | key[keyIndex];
				bool partial = block == blockCount - 1 && remainder > 0;
				uint dataWord = 0u;

				state += keyWord;
				if (partial)
				{
					for (int k = 0; k < remainder; k++)
					{
						if (k > 0)
						{
							dataWord <<= 8;
						}
						dataWord |= data[data.Length - (1 + k)];
					}
				}
				else
				{
					uint index = (uint)offset;
					dataWord = (uint)data[index + 3u] << 24 | (uint)data[index + 2u] << 16 | (uint)data[index + 1u] << 8 | data[index];
				}

				state = MixWord(state);
				uint value = state ^ dataWord;

				if (partial)
				{
					uint mask = 255u;
					int shift = 0;
					for (int k = 0; k < remainder; k++)
					{
						if (k > 0)
						{
							mask <<= 8;
							shift += 8;
						}
						output[offset + k] = (byte)((value & mask) >> shift);
					}
				}
				else
				{
					output[offset] = (byte)(value & 255u);
					output[offset + 1] = (byte)((value & 65280u) >> 8);
					output[offset + 2] = (byte)((value & 16711680u) >> 16);
					output[offset + 3] = (byte)((value & 4278190080u) >> 24);
				}
			}

			return output;
		}

		private static uint MixWord(uint seed)
		{
			uint mixed = seed;
			uint square = 1701054753u;
			uint salt = 817071656u;
			uint divisor = 1329794759u;
			uint high = salt ^ 915829646u ^ 18644825u;
			uint low = 1098132017u ^ salt + 761600102u;
			ulong modulus = 1485649124ul;
			if (modulus == 0ul)
			{
				modulus--;
			}
			square = (uint)(square * square % modulus);
			low = 896426u * (low & 4095u) - (low >> 12);
			high = 140336u * (high & 4095u) - (high >> 12);
			high = 34592u * high + low;
			if (divisor == 0d)
			{
				divisor--;
			}
			uint quotient = (uint)((double)high / (double)divisor + divisor);
			if (quotient == 0u)
			{
				quotient--;
			}
			divisor = (uint)((uint)(9971d - high) / quotient + 9971ul);
			mixed ^= mixed >> 4;
			mixed += square;
			mixed ^= mixed << 5;
			mixed += salt;
			mixed ^= mixed >> 15;
			mixed += divisor;
			mixed = ((high << 9) + high ^ square) - mixed;
			return seed + mixed;
		}
	}
}

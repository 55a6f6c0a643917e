using System;

namespace Melvato.Core.Common.Helpers.ByteArray
{
	/// <summary>
	/// Searching and cutting of received byte data. Texts are searched as their 8-bit wire bytes
	/// (CustomEncoding.melvatoEncoding). The arrays passed by ref are not changed: Remove and
	/// Subarray return new arrays. A negative start searches only the last -start bytes.
	/// </summary>
	public static class ArrayOperation
	{
		#region IndexOf

		/// <summary>
		/// Index of the first occurrence of pattern in data at or after start, looking at no more
		/// than count bytes from start (count is cut at the end of data); -1 when not found.
		/// </summary>
		public static int IndexOf(ref byte[] data, byte[] pattern, int start, int count)
		{
			if (data == null || pattern == null || pattern.Length == 0)
			{
				return -1;
			}
			if (start < 0)
			{
				start = Math.Max(0, data.Length + start);
			}
			int end = Math.Min(data.Length, start + Math.Max(0, count));
			for (int index = start; index <= end - pattern.Length; index++)
			{
				int position = 0;
				while (position < pattern.Length && data[index + position] == pattern[position])
				{
					position++;
				}
				if (position == pattern.Length)
				{
					return index;
				}
			}
			return -1;
		}

		public static int IndexOf(ref byte[] data, byte[] pattern, int start)
		{
			return IndexOf(ref data, pattern, start, int.MaxValue / 2);
		}

		public static int IndexOf(ref byte[] data, byte[] pattern)
		{
			return IndexOf(ref data, pattern, 0);
		}

		public static int IndexOf(ref byte[] data, string pattern, int start)
		{
			return IndexOf(ref data, Bytes(pattern), start);
		}

		public static int IndexOf(ref byte[] data, string pattern)
		{
			return IndexOf(ref data, Bytes(pattern), 0);
		}

		public static int IndexOf(ref byte[] data, byte value)
		{
			return data == null ? -1 : Array.IndexOf(data, value);
		}

		/// <summary>
		/// Index of the last occurrence of value; -1 when not found.
		/// </summary>
		public static int LastIndexOf(ref byte[] data, byte value)
		{
			return data == null ? -1 : Array.LastIndexOf(data, value);
		}

		#endregion

		#region Contains

		public static bool Contains(byte[] data, byte[] pattern)
		{
			return IndexOf(ref data, pattern) > -1;
		}

		public static bool Contains(byte[] data, string pattern)
		{
			return IndexOf(ref data, pattern) > -1;
		}

		#endregion

		#region Cut and join

		/// <summary>
		/// data without the count bytes from start.
		/// </summary>
		public static byte[] Remove(ref byte[] data, int start, int count)
		{
			byte[] result = new byte[data.Length - count];
			Array.Copy(data, 0, result, 0, start);
			Array.Copy(data, start + count, result, start, data.Length - start - count);
			return result;
		}

		/// <summary>
		/// data without everything from start on, i.e. its first start bytes.
		/// </summary>
		public static byte[] Remove(ref byte[] data, int start)
		{
			return Subarray(ref data, 0, start);
		}

		/// <summary>
		/// The length bytes of data from start.
		/// </summary>
		public static byte[] Subarray(ref byte[] data, int start, int length)
		{
			byte[] result = new byte[length];
			Array.Copy(data, start, result, 0, length);
			return result;
		}

		/// <summary>
		/// The bytes of data from start to the end.
		/// </summary>
		public static byte[] Subarray(ref byte[] data, int start)
		{
			return Subarray(ref data, start, data.Length - start);
		}

		/// <summary>
		/// first followed by second; a null part counts as empty.
		/// </summary>
		public static byte[] Merge(this byte[] first, byte[] second)
		{
			first = first ?? new byte[0];
			second = second ?? new byte[0];
			byte[] result = new byte[first.Length + second.Length];
			Buffer.BlockCopy(first, 0, result, 0, first.Length);
			Buffer.BlockCopy(second, 0, result, first.Length, second.Length);
			return result;
		}

		#endregion

		private static byte[] Bytes(string text)
		{
			return string.IsNullOrEmpty(text) ? null : CustomEncoding.CustomEncoding.melvatoEncoding.GetBytes(text);
		}
	}
}

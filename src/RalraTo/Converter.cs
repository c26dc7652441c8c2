/*
 * Converts integers and floating values between host byte order and a fixed big- or little-endian
 * order, swapping only when the host order differs from the target. Each public overload checks
 * BitConverter.IsLittleEndian and hands the value to the private swapByteOrder for its type. The
 * float version goes through the int swap on its raw bits.
 */
using System;

namespace RalraTo
{
	public class Converter
	{

		public Converter ()
		{
						
		}
		
		public static int GetBigEndian(int value)
		{
			// On a little-endian host 0x12345678 becomes 0x78563412.
			if (BitConverter.IsLittleEndian) {
				return swapByteOrder(value);
			}
			return value;
		}
		
		public static UInt16 GetBigEndian (UInt16 value)
		{
			if (BitConverter.IsLittleEndian) {
				return swapByteOrder(value);
			}
			return value;
		}
		public static UInt32 GetBigEndian(UInt32 value)
		{
			if (BitConverter.IsLittleEndian) {
				return swapByteOrder(value);
			}
			return value;
		}

		public static Int64 GetBigEndian(Int64 value)
		{
			if (BitConverter.IsLittleEndian) {
				return swapByteOrder(value);
			}
			return value;
		}

		public static double GetBigEndian(double value)
		{
			if (BitConverter.IsLittleEndian) {
				return swapByteOrder(value);
			}
			return value;
		}

		public static float GetBigEndian(float value)
		{
			if (BitConverter.IsLittleEndian)
			{
				// The float's 32 raw bits are swapped as an int, so the result only means
				// something once it is swapped back or read as bytes.
				return BitConverter.Int32BitsToSingle(swapByteOrder(BitConverter.SingleToInt32Bits(value)));
			}
			return value;
		}

		public static int GetLittleEndian (int value)
		{
			if (BitConverter.IsLittleEndian) {
				return value;
			}
			return swapByteOrder (value);
		}
		public static UInt32 GetLittleEndian (UInt32 value)
		{
			if (BitConverter.IsLittleEndian) {
				return value;
			}
			return swapByteOrder (value);
		}
		public static UInt16 GetLittleEndian(UInt16 value)
		{
			if (BitConverter.IsLittleEndian) {
				return value;
			}
			return swapByteOrder (value);
		}

		public static double GetLittleEndian (double value)
		{
			if (BitConverter.IsLittleEndian) {
				return value;
			}
			return swapByteOrder (value);
		}
		
		private static int swapByteOrder (int value)
		{
			// Each byte is masked after shifting, which cuts off sign extension from negative
			// input: 0x80000001 becomes 0x01000080.
			int result = (int)(((0xff & (value >> (0 * 8))) << (3 * 8)) |
				((0xff & (value >> (1 * 8))) << (2 * 8)) |
				((0xff & (value >> (2 * 8))) << (1 * 8)) |
				((0xff & (value >> (3 * 8))) << (0 * 8)));
			return result;
		}
		private static Int64 swapByteOrder (Int64 value)
		{
						ulong x = (ulong)value;
						
						ulong o;
			
						// Moves each byte to its mirrored place, so 0x0102030405060708 becomes
						// 0x0807060504030201; the ulong cast keeps sign bits out of the right
						// shifts.
						o = 0x00000000000000FFUL & (x >> 56)
								| 0x000000000000FF00UL & (x >> 40)
								| 0x0000000000FF0000UL & (x >> 24)
								| 0x00000000FF000000UL & (x >> 8)
								| 0x000000FF00000000UL & (x << 8)
								| 0x0000FF0000000000UL & (x << 24)
								| 0x00FF000000000000UL & (x << 40)
								| 0xFF00000000000000UL & (x << 56);
						
						return (Int64)o;
		}
		
		private static UInt16 swapByteOrder (UInt16 value)
		{
			// 0x1234 becomes 0x3412.
			return (UInt16)(((0xff & (value >> (0 * 8))) << (1 * 8)) |
							((0xff & (value >> (1 * 8))) << (0 * 8)));
		}
		private static UInt32 swapByteOrder (UInt32 value)
		{
			UInt32 result = (UInt32)(((0xff & (value >> (0 * 8))) << (3 * 8)) |
				((0xff & (value >> (1 * 8))) << (2 * 8)) |
				((0xff & (value >> (2 * 8))) << (1 * 8)) |
				((0xff & (value >> (3 * 8))) << (0 * 8)));
			return result;
		}
		private static double swapByteOrder(double value)
		{
			// Reverses all eight bytes of the double's representation.
			byte[] d = BitConverter.GetBytes(value);
			Array.Reverse(d, 0, d.Length);
			return BitConverter.ToDouble(d, 0);
		}
	}
}

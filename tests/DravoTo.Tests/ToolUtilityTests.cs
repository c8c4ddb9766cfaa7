using DravoTo.Models;
using System;
using System.Linq;
using System.Text;
using Xunit;

namespace DravoTo.Tests
{
	/// <summary>
	/// The version, CRC, byte order and shortcut rules the keyboard and file code rests on.
	/// </summary>
	public class ToolUtilityTests
	{
		/// <summary>
		/// A version read from the keyboard (8 ASCII bytes, zero padded) against a firmware
		/// file's "12.34" form, as the firmup page and the old-firmware checks compare them.
		/// </summary>
		[Theory]
		[InlineData("12.34", "12.34", 0)]
		[InlineData("12.35", "12.34", 1)]
		[InlineData("01.99", "02.00", -1)]
		[InlineData("10.00", "09.99", 1)]
		[InlineData("2.10", "2.09", 1)]
		public void CompareFirmVersion_OrdersKeyboardVersionAgainstFileVersion(string keyboardVersion, string fileVersion, int expectedSign)
		{
			byte[] versionBytes = new byte[8];
			Encoding.ASCII.GetBytes(keyboardVersion).CopyTo(versionBytes, 0);

			string parsed = ToolUtility.ParseVersion(versionBytes);

			Assert.Equal(keyboardVersion, parsed);
			Assert.Equal(expectedSign, Math.Sign(ToolUtility.CompareFirmVersion(parsed, fileVersion)));
			Assert.Equal(-expectedSign, Math.Sign(ToolUtility.CompareFirmVersion(fileVersion, parsed)));
		}

		[Theory]
		[InlineData("1.2.10", "1.2.9", 1)]
		[InlineData("1.10", "1.9", 1)]
		[InlineData("1.2", "1.2.0", 0)]
		[InlineData("1.0.0", "2.0", -1)]
		public void CompareVersion_OrdersDottedVersionsByNumber(string version1, string version2, int expectedSign)
		{
			Assert.Equal(expectedSign, Math.Sign(ToolUtility.CompareVersion(version1, version2)));
		}

		/// <summary>
		/// CRC-16/CCITT-FALSE of "123456789" is 0x29B1, stored MSB first at the head of a .hfb file.
		/// </summary>
		[Fact]
		public void CheckCRC_AcceptsMatchingCrcAndRejectsChangedDataOrCrc()
		{
			var toolUtility = new ToolUtility();
			byte[] data = Encoding.ASCII.GetBytes("123456789");
			byte[] changedData = data.ToArray();
			changedData[4] ^= 0x01;

			Assert.True(toolUtility.CheckCRC(data, new byte[] { 0x29, 0xB1 }));
			Assert.False(toolUtility.CheckCRC(changedData, new byte[] { 0x29, 0xB1 }));
			Assert.False(toolUtility.CheckCRC(data, new byte[] { 0xB1, 0x29 }));
		}

		[Fact]
		public void ByteConversions_PutTheMostSignificantByteFirst()
		{
			var toolUtility = new ToolUtility();

			Assert.Equal(new byte[] { 0x12, 0x34, 0x56, 0x78 }, toolUtility.ConvertUintToBytes(0x12345678));
			Assert.Equal(new byte[] { 0x12, 0x34 }, toolUtility.ConvertUshortToBytes(0x1234));
			Assert.Equal((ushort)0x1234, ToolUtility.ConvertBytesToUshort(new byte[] { 0x12, 0x34 }));
		}

		/// <summary>
		/// The high byte holds the modifier bits (left Ctrl 1 ... right GUI 128); the caller adds
		/// the key's name after the returned text.
		/// </summary>
		[Theory]
		[InlineData(0x0104, "Control+")]
		[InlineData(0x4204, "Shift+Alt/Opt R+")]
		[InlineData(0xFF04, "Control+Shift+Alt/Opt+Win⌘+Control R+Shift R+Alt/Opt R+Win⌘ R+")]
		[InlineData(0x0004, "")]
		public void ShortCutTooltipResult_NamesTheModifiersOfTheHighByte(int code, string expected)
		{
			Assert.Equal(expected, ToolUtility.ShortCutTooltipResult(code));
		}
	}
}

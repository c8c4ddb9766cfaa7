// Stand-in for a SYROVO keyboard on USB (used by the tests in place of the device): it holds a
// keyboard's state and answers KeyboardDriver's 64-byte reports from that state.
using DravoTo.Models;
using DravoTo.Models.Definitions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DravoTo.Stubs
{
	/// <summary>
	/// A keyboard seen through IUSBDriver. Requests start with 0xAA 0xAA and the command byte; every
	/// reply starts with 0x55 0x55, the command, 0, a packet marker and the payload length.
	/// </summary>
	public class KeyboardStandIn : IUSBDriver
	{
		public bool IsPluggedIn = true;
		public string TypeNumber = "";
		public string Revision = "";
		public string Serial = "";
		public string AppFirmVersion = "";
		public string BootFirmVersion = "";
		public RunningFirmwareState RunningFirmware = RunningFirmwareState.AppFirmware;
		public bool[] DipSwitch = new bool[ConstDefinition.NumberOfDipsw];
		public KeyboardMode Mode;
		public int SleepMinutes;
		public ApplicationState ApplicationState = ApplicationState.Close;

		/// <summary>
		/// Keymap tables [mode, layer (KeymapFnKey), key]: the low byte of each key code and the
		/// high byte (table number mode + 16 on the wire).
		/// </summary>
		public readonly byte[,,] LowBytes = new byte[4, 2, 128];
		public readonly byte[,,] HighBytes = new byte[4, 2, 128];

		/// <summary>
		/// The installed application firmware: an image file without its two CRC bytes.
		/// </summary>
		public byte[] Firmware = new byte[0];

		private readonly Queue<byte[]> replies = new Queue<byte[]>();
		private readonly List<Action> unconfirmedKeys = new List<Action>();
		private byte[,,] keymapTable;
		private int keymapMode;
		private int keymapLayer;
		private int keymapIndex;
		private byte[] announcedSizeAndCrc;
		private readonly List<byte> receivedImage = new List<byte>();
		private readonly ToolUtility toolUtility = new ToolUtility();

		public bool IsConnected { get; private set; }

		public short ConnectedProductId { get; private set; } = -1;

		public bool Connect(int vendorId, int[] productIds, string pattern)
		{
			this.replies.Clear();
			this.IsConnected = this.IsPluggedIn;
			this.ConnectedProductId = this.IsConnected ? (short)productIds[0] : (short)-1;
			return this.IsConnected;
		}

		public void Disconnect()
		{
			this.replies.Clear();
			this.unconfirmedKeys.Clear();
			this.IsConnected = false;
			this.ConnectedProductId = -1;
		}

		public byte[] Receive(int timeout)
		{
			if (this.replies.Count == 0)
			{
				throw new TimeoutException();
			}
			return this.replies.Dequeue();
		}

		public int Send(byte[] sendData, int timeout)
		{
			if (!this.IsConnected)
			{
				return -1;
			}
			var command = sendData[2];
			switch (command)
			{
				case 0x01:
					this.ApplicationState = (ApplicationState)sendData[5];
					this.Reply(command, 0);
					break;
				case 0x02:
					this.Reply(command, 0, Ascii(this.TypeNumber, 20).Concat(Ascii(this.Revision, 4)).Concat(Ascii(this.Serial, 16))
						.Concat(Ascii(this.AppFirmVersion, 8)).Concat(Ascii(this.BootFirmVersion, 8))
						.Concat(new[] { (byte)this.RunningFirmware }).ToArray());
					break;
				case 0x03:
					var factory = new KeyboardLibrary().GetDefaultKeymapData(this.TypeNumber, this.DipSwitch, this.AppFirmVersion, false);
					for (int i = 0; i < 128; i++)
					{
						this.LowBytes[(int)this.Mode, 0, i] = (byte)factory.Normal[i];
						this.HighBytes[(int)this.Mode, 0, i] = (byte)(factory.Normal[i] >> 8);
						this.LowBytes[(int)this.Mode, 1, i] = (byte)factory.WithFn[i];
						this.HighBytes[(int)this.Mode, 1, i] = (byte)(factory.WithFn[i] >> 8);
					}
					this.Reply(command, 0);
					break;
				case 0x04:
					this.unconfirmedKeys.ForEach(set => set());
					this.unconfirmedKeys.Clear();
					this.Reply(command, 0);
					break;
				case 0x05:
					// The switches are the first six bytes of a 12-byte payload.
					this.Reply(command, 0, this.DipSwitch.Select(on => on ? (byte)1 : (byte)0).Concat(new byte[6]).ToArray());
					break;
				case 0x06:
					this.Reply(command, 0, (byte)this.Mode);
					break;
				case 0x07:
					this.Mode = (KeyboardMode)sendData[5];
					this.Reply(command, 0);
					break;
				case 0x08:
					this.SleepMinutes = sendData[5];
					this.Reply(command, 0);
					break;
				case 0x09:
					this.Reply(command, 0, (byte)this.SleepMinutes);
					break;
				case 0x86:
					// Three packets (markers 65, 130, 195) of 57, 59 and 12 keys; the first one also
					// names the table (mode, or mode + 16 for the high bytes) and the layer.
					var start = 5;
					if (sendData[3] == 65)
					{
						this.keymapTable = sendData[5] >= 16 ? this.HighBytes : this.LowBytes;
						this.keymapMode = sendData[5] % 16;
						this.keymapLayer = sendData[6];
						this.keymapIndex = 0;
						start = 7;
					}
					for (int i = start; i < 5 + sendData[4]; i++)
					{
						this.unconfirmedKeys.Add(this.KeySetter(this.keymapTable, this.keymapMode, this.keymapLayer, this.keymapIndex++, sendData[i]));
					}
					this.Reply(command, 0);
					break;
				case 0x87:
					var table = sendData[5] >= 16 ? this.HighBytes : this.LowBytes;
					var keys = Enumerable.Range(0, 128).Select(i => table[sendData[5] % 16, sendData[6], i]).ToArray();
					this.Reply(command, 65, keys.Take(58).ToArray());
					this.Reply(command, 130, keys.Skip(58).Take(58).ToArray());
					this.Reply(command, 195, keys.Skip(116).ToArray());
					break;
				case 0xD0:
					// Frames carry a 2-byte frame number and up to 56 bytes; a shorter frame ends the dump.
					for (int offset = 0, frame = 0; ; offset += 56, frame++)
					{
						var data = this.Firmware.Skip(offset).Take(56).ToArray();
						this.Reply(command, 0, this.toolUtility.ConvertUshortToBytes((ushort)frame).Concat(data).ToArray());
						if (data.Length < 56)
						{
							break;
						}
					}
					break;
				case 0xE0:
					this.RunningFirmware = RunningFirmwareState.BootFirmware;
					this.Reply(command, 0);
					break;
				case 0xE4:
					this.Reply(command, 0);
					break;
				case 0xE1:
				case 0xE5:
					// Image size (4 bytes, the CRC included) and CRC (2 bytes) of the image to come.
					this.announcedSizeAndCrc = sendData.Skip(5).Take(6).ToArray();
					this.receivedImage.Clear();
					this.Reply(command, 0);
					break;
				case 0xE2:
				case 0xE6:
					// A 2-byte packet number, echoed, then the data.
					this.receivedImage.AddRange(sendData.Skip(7).Take(sendData[4] - 2));
					this.Reply(command, 0, sendData[5], sendData[6]);
					break;
				case 0xE3:
				case 0xE7:
					var image = this.receivedImage.ToArray();
					var crc = this.announcedSizeAndCrc.Skip(4).ToArray();
					// A wrong size or CRC is not answered.
					if (!this.toolUtility.ConvertUintToBytes((uint)image.Length + 2).SequenceEqual(this.announcedSizeAndCrc.Take(4)) ||
						!this.toolUtility.CheckCRC(image, crc))
					{
						break;
					}
					if (command == 0xE3)
					{
						this.Firmware = image;
						this.AppFirmVersion = ImageVersion(image);
						this.RunningFirmware = RunningFirmwareState.AppFirmware;
					}
					else
					{
						this.BootFirmVersion = ImageVersion(image);
					}
					this.Reply(command, 0);
					break;
			}
			return sendData.Length;
		}

		/// <summary>
		/// A key written by 0x86 takes effect when 0x04 confirms the keymap.
		/// </summary>
		private Action KeySetter(byte[,,] table, int mode, int layer, int key, byte value)
		{
			return () => table[mode, layer, key] = value;
		}

		private void Reply(byte command, byte marker, params byte[] payload)
		{
			var reply = new byte[ConstDefinition.BufferSizeUSB];
			reply[0] = 0x55;
			reply[1] = 0x55;
			reply[2] = command;
			reply[4] = marker;
			reply[5] = (byte)payload.Length;
			payload.CopyTo(reply, 6);
			this.replies.Enqueue(reply);
		}

		private static byte[] Ascii(string text, int length)
		{
			var bytes = new byte[length];
			Encoding.ASCII.GetBytes(text).Take(length).ToArray().CopyTo(bytes, 0);
			return bytes;
		}

		/// <summary>
		/// The version in an image: the low digit of the 4 bytes 10 bytes from its end ("12.34"), where
		/// FileManager.LoadFirmware reads it in a file (the 2 CRC bytes at the start change no distance from the end).
		/// </summary>
		private static string ImageVersion(byte[] image)
		{
			var digits = image.Skip(image.Length - 10).Take(4).Select(b => (b & 0x0F).ToString("X")).ToArray();
			return digits[0] + digits[1] + "." + digits[2] + digits[3];
		}
	}
}

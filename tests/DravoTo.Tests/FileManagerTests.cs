using DravoTo.Models;
using DravoTo.Models.Definitions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Xunit;

namespace DravoTo.Tests
{
	/// <summary>
	/// Keymap files, .hfb firmware files and AppConfig.json through FileManager as the program
	/// builds it, on files written to a temporary folder.
	/// </summary>
	public class FileManagerTests : IDisposable
	{
		private const string English = "SY-CL01E";
		private const string Japanese = "SY-HB02J";
		private const string NewFirmware = "02.00";

		private static readonly Logger logger = new Logger();
		private readonly KeyboardLibrary keyboardLibrary = new KeyboardLibrary();
		private readonly ToolUtility toolUtility = new ToolUtility();
		private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public FileManagerTests()
		{
			Directory.CreateDirectory(this.folder);
		}

		public void Dispose()
		{
			Directory.Delete(this.folder, true);
		}

		/// <param name="dipSwitchOn">number of the one switch that is on (0: none)</param>
		private KeyboardData Keyboard(string typeNumber, int dipSwitchOn = 0)
		{
			// KeyboardData cannot be constructed under Mono (its PropertyData holds a WPF Visibility).
			var keyboard = (KeyboardData)FormatterServices.GetUninitializedObject(typeof(KeyboardData));
			keyboard.TypeNumber = typeNumber;
			keyboard.DipSwitch = Enumerable.Range(1, ConstDefinition.NumberOfDipsw).Select(x => x == dipSwitchOn).ToArray();
			keyboard.FirmVersion = NewFirmware;
			keyboard.RunningFirmware = RunningFirmwareState.AppFirmware;
			keyboard.Keymap = this.keyboardLibrary.GetDefaultKeymapData(typeNumber, keyboard.DipSwitch, NewFirmware, false);
			return keyboard;
		}

		private FileManager FileManager(KeyboardData keyboard, AppConfigData appConfig = null)
		{
			return new FileManager(logger, appConfig ?? new AppConfigData(), this.toolUtility, keyboard, this.keyboardLibrary, new IOManager());
		}

		/// <summary>
		/// Saves the keyboard's keymap with WriteKeymap, then edits the saved file.
		/// </summary>
		private string Save(KeyboardData keyboard, Action<ConfigData> edit = null)
		{
			string path = Path.Combine(this.folder, "keymap.json");
			this.FileManager(keyboard).WriteKeymap(new WriteToKeyboardData(keyboard.Keymap, SleepSetting.NoPowerSaving), path);
			ConfigData configData = JsonConvert.DeserializeObject<ConfigData>(File.ReadAllText(path));
			edit?.Invoke(configData);
			File.WriteAllText(path, JsonConvert.SerializeObject(configData));
			return path;
		}

		/// <summary>
		/// A .hfb file: CRC, two bytes after which the CRC is 0, zeros, and the 16-byte trailer
		/// (applicable keyboard, version bytes 00 02 01 05, six spare bytes). The zeros keep the CRC
		/// at 0, so ToolUtility.CheckCRC finds the file's CRC on those two bytes and the trailer.
		/// </summary>
		private byte[] Firmware(int size, string appliableKeyboard)
		{
			byte[] trailer = Encoding.ASCII.GetBytes(appliableKeyboard).Concat(new byte[] { 0x00, 0x02, 0x01, 0x05 }).Concat(new byte[6]).ToArray();
			byte[] Search(Func<byte[], bool> fits) => Enumerable.Range(0, 0x10000).Select(x => new byte[] { (byte)(x >> 8), (byte)x }).First(fits);
			byte[] lead = Search(x => this.toolUtility.CheckCRC(x, new byte[2]));
			byte[] leadAndTrailer = lead.Concat(trailer).ToArray();
			byte[] crc = Search(x => this.toolUtility.CheckCRC(leadAndTrailer, x));
			return crc.Concat(lead).Concat(new byte[size - 20]).Concat(trailer).ToArray();
		}

		[Theory]
		[InlineData(English)]
		[InlineData(Japanese)]
		public void WriteKeymapThenLoadKeymapGivesSameKeymapAndSleepSetting(string typeNumber)
		{
			KeyboardData keyboard = this.Keyboard(typeNumber);
			var keymap = new KeymapData(keyboard.Keymap);
			int keyA = Array.IndexOf(keymap.Normal, 0x04);
			keymap.Normal[keyA] = 0x05;
			keymap.WithFn[keyA] = 0x0104;   // Control + A
			string path = Path.Combine(this.folder, "keymap.json");

			this.FileManager(keyboard).WriteKeymap(new WriteToKeyboardData(keymap, SleepSetting.FiftyMinutes), path);
			ConfigData opened = this.FileManager(keyboard).LoadKeymap(path, keyboard);

			Assert.Equal(keymap.Normal, opened.Keymap.Normal);
			Assert.Equal(keymap.WithFn, opened.Keymap.WithFn);
			Assert.Equal(SleepSetting.FiftyMinutes, opened.SleepSetting);
		}

		[Fact]
		public void LoadKeymapRefusesFileOfKeyboardWithOtherLayoutOrDipSwitches()
		{
			KeyboardData keyboard = this.Keyboard(English);

			string japaneseFile = this.Save(this.Keyboard(Japanese));
			Assert.True(Assert.Throws<MismatchKeyboardException>(() => this.FileManager(keyboard).LoadKeymap(japaneseFile, keyboard)).IsMismatchKeyboardLayout);
			string dipSwitch6File = this.Save(this.Keyboard(English, 6));
			Assert.False(Assert.Throws<MismatchKeyboardException>(() => this.FileManager(keyboard).LoadKeymap(dipSwitch6File, keyboard)).IsMismatchKeyboardLayout);
		}

		[Theory]
		[InlineData("newer SettingFileVersion", typeof(NewerVersionException))]
		[InlineData("fixed Fn key moved", typeof(InvalidConfigFileException))]
		[InlineData("usage id out of range", typeof(InvalidConfigFileException))]
		[InlineData("127 keys", typeof(InvalidConfigFileException))]
		public void LoadKeymapRefusesEditedFile(string edit, Type expected)
		{
			KeyboardData keyboard = this.Keyboard(English);
			int fn = ConstDefinition.KeyNumber_EnglishLayout_Fn;
			string path = this.Save(keyboard, configData =>
			{
				int[] normal = configData.Keymap.Normal;
				switch (edit)
				{
					case "newer SettingFileVersion": configData.SettingFileVersion = ConstDefinition.SettingFileVersion + ".1"; break;
					case "fixed Fn key moved": (normal[fn], normal[fn + 2]) = (normal[fn + 2], normal[fn]); break;
					case "usage id out of range": configData.Keymap.WithFn[30] = ConstDefinition.MaximumUsagePageID + 1; break;
					case "127 keys": configData.Keymap.Normal = normal.Take(127).ToArray(); break;
				}
			});

			Assert.Throws(expected, () => this.FileManager(keyboard).LoadKeymap(path, keyboard));
		}

		[Fact]
		public void LoadKeymapRefusesTextThatIsNotJson()
		{
			KeyboardData keyboard = this.Keyboard(English);
			string path = Path.Combine(this.folder, "keymap.json");
			File.WriteAllText(path, "Normal: 41, 30, 31");

			Assert.Throws<FormatException>(() => this.FileManager(keyboard).LoadKeymap(path, keyboard));
		}

		/// <summary>
		/// Files holding Control on both layers of the left Fn key that DIP switch 2 makes a
		/// Control key open with an empty Fn layer there.
		/// </summary>
		[Fact]
		public void LoadKeymapEmptiesFnLayerOfJapaneseLeftFnKeyUnderDipSwitch2()
		{
			KeyboardData keyboard = this.Keyboard(Japanese, 2);
			int leftFn = ConstDefinition.KeyNumber_JapaneseLayout_LeftFn;
			string path = this.Save(keyboard, configData => configData.Keymap.WithFn[leftFn] = configData.Keymap.Normal[leftFn]);

			ConfigData opened = this.FileManager(keyboard).LoadKeymap(path, keyboard);

			Assert.Equal(0xE0, opened.Keymap.Normal[leftFn]);
			Assert.Equal(0, opened.Keymap.WithFn[leftFn]);
		}

		[Fact]
		public void LoadFirmwareReadsCrcSizeKeyboardAndVersion()
		{
			string path = Path.Combine(this.folder, "firmware.hfb");
			File.WriteAllBytes(path, this.Firmware(this.keyboardLibrary.GetFirmSize(English), "SY0401"));

			FirmData firmData = this.FileManager(this.Keyboard(English)).LoadFirmware(path);

			Assert.Equal(File.ReadAllBytes(path).Take(2), firmData.CRC);
			Assert.Equal((uint)this.keyboardLibrary.GetFirmSize(English), firmData.FirmSize);
			Assert.Equal("SY0401", firmData.AppliableKeyboard);
			Assert.Equal("02.15", firmData.FirmVersion);
		}

		[Theory]
		[InlineData("wrong size", typeof(FormatException))]
		[InlineData("wrong CRC", typeof(FormatException))]
		[InlineData("other keyboard", typeof(MismatchKeyboardException))]
		public void LoadFirmwareRefusesFileNotForTheKeyboard(string fault, Type expected)
		{
			int size = this.keyboardLibrary.GetFirmSize(English);
			byte[] file = fault == "wrong size" ? this.Firmware(this.keyboardLibrary.GetFirmSize(Japanese), "SY0401") : this.Firmware(size, fault == "other keyboard" ? "SY0402" : "SY0401");
			if (fault == "wrong CRC")
			{
				file[size / 2] = 1;
			}
			string path = Path.Combine(this.folder, "firmware.hfb");
			File.WriteAllBytes(path, file);

			Assert.Throws(expected, () => this.FileManager(this.Keyboard(English)).LoadFirmware(path));
		}

		[Fact]
		public void LoadAppConfigFillsMissingKeysWithDefaultsAndKeepsTheOthers()
		{
			// Mono puts CommonApplicationData at /usr/share whatever the environment says; tests run as root.
			string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/TELDANEX/SYROVO";
			string path = folder + "/AppConfig.json";
			bool hadMakerFolder = Directory.Exists(Path.GetDirectoryName(folder));
			string before = File.Exists(path) ? File.ReadAllText(path) : null;
			Directory.CreateDirectory(folder);
			File.WriteAllText(path, "{ \"isCheckingFirmData\": false, \"typeNumber\": \"" + Japanese + "\" }");
			try
			{
				var appConfig = new AppConfigData();
				this.FileManager(this.Keyboard(English), appConfig).LoadAppConfig();

				JObject file = JObject.Parse(File.ReadAllText(path));
				foreach (JProperty property in JObject.FromObject(new AppConfigData()).Properties().Where(x => x.Name != "isCheckingFirmData" && x.Name != "typeNumber"))
				{
					Assert.True(JToken.DeepEquals(property.Value, file[property.Name]), property.Name);
				}
				Assert.False((bool)file["isCheckingFirmData"]);
				Assert.Equal(Japanese, (string)file["typeNumber"]);
				Assert.False(appConfig.isCheckingFirmData);
				Assert.Equal(Japanese, appConfig.typeNumber);
			}
			finally
			{
				if (!hadMakerFolder)
				{
					Directory.Delete(Path.GetDirectoryName(folder), true);
				}
				else if (before == null)
				{
					File.Delete(path);
				}
				else
				{
					File.WriteAllText(path, before);
				}
			}
		}
	}
}

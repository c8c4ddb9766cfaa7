/*
 * Each test builds a KeyboardData without running its constructor, wraps it in a FileManager and
 * works on files in a fresh temporary folder. The constructor creates that folder and Dispose
 * deletes it; xUnit makes a new instance of the class for each test. A keymap file is produced by
 * WriteKeymap, can be altered through Save's edit callback, and is checked by Open, which reaches
 * the private CheckConfigFileFormat by reflection. Each refused file is expected to raise the
 * exception type named by the test. The AppConfig test instead works on the machine-wide
 * application-data path and restores what it found there.
 */
using DravoTo.Models;
using DravoTo.Models.Definitions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization;
using Xunit;

namespace DravoTo.Tests
{
	/// <summary>
	/// Keymap files and AppConfig.json through FileManager as the program builds it, on files
	/// written to a temporary folder. No IIOManager can be loaded under Mono (its
	/// LoadResrouceFileAsBitmapImage returns a WPF BitmapImage), so LoadKeymap and LoadFirmware,
	/// which read through it, are not called: a keymap file is read here as LoadKeymap reads it
	/// and handed to FileManager's own checks (CheckConfigFileFormat).
	/// </summary>
	public class FileManagerTests : IDisposable
	{
		/// <summary>
		/// Type numbers of one English-layout and one Japanese-layout keyboard; the refusal test
		/// expects a file from one opened on the other to count as a layout mismatch.
		/// </summary>
		private const string English = "SY-CL01E";
		private const string Japanese = "SY-HB02J";
		/// <summary>
		/// The firmware version given to every test keyboard and passed to GetDefaultKeymapData, so
		/// each default keymap is the one for this version.
		/// </summary>
		private const string NewFirmware = "02.00";

		private static readonly Logger logger = new Logger();
		private readonly KeyboardLibrary keyboardLibrary = new KeyboardLibrary();
		private readonly ToolUtility toolUtility = new ToolUtility();
		/// <summary>
		/// A random name under the temp folder, so concurrent tests never share files.
		/// </summary>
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
			// Switches are numbered from 1: dipSwitchOn 6 gives an array with only index 5 true,
			// and 0 matches no switch, so all stay off.
			keyboard.DipSwitch = Enumerable.Range(1, ConstDefinition.NumberOfDipsw).Select(x => x == dipSwitchOn).ToArray();
			keyboard.FirmVersion = NewFirmware;
			keyboard.RunningFirmware = RunningFirmwareState.AppFirmware;
			// Built after DipSwitch is set, because the default keymap is chosen from the switch
			// setting as well as the type.
			keyboard.Keymap = this.keyboardLibrary.GetDefaultKeymapData(typeNumber, keyboard.DipSwitch, NewFirmware, false);
			return keyboard;
		}

		private FileManager FileManager(KeyboardData keyboard, AppConfigData appConfig = null)
		{
			return new FileManager(logger, appConfig ?? new AppConfigData(), this.toolUtility, keyboard, this.keyboardLibrary, null);
		}

		/// <summary>
		/// What LoadKeymap does after reading the file: deserialize, then CheckConfigFileFormat.
		/// </summary>
		private ConfigData Open(string path, KeyboardData keyboard)
		{
			ConfigData configData = JsonConvert.DeserializeObject<ConfigData>(File.ReadAllText(path));
			try
			{
				// The method is private, so it is found by name through reflection; a new
				// FileManager is built for the call, and the same keyboard goes both into it and
				// into the argument list.
				typeof(FileManager).GetMethod("CheckConfigFileFormat", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this.FileManager(keyboard), new object[] { configData, keyboard });
			}
			catch (TargetInvocationException e)
			{
				// Invoke wraps whatever the method throws in TargetInvocationException; rethrowing
				// the inner exception with its stack lets Assert.Throws see
				// MismatchKeyboardException and the others under their own types.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return configData;
		}

		/// <summary>
		/// Saves the keyboard's keymap with WriteKeymap, then edits the saved file.
		/// </summary>
		private string Save(KeyboardData keyboard, Action<ConfigData> edit = null)
		{
			// Always the same name, so a second Save in one test overwrites the first file.
			string path = Path.Combine(this.folder, "keymap.json");
			this.FileManager(keyboard).WriteKeymap(new WriteToKeyboardData(keyboard.Keymap, SleepSetting.NoPowerSaving), path);
			// The file is read back and rewritten even without an edit, so Open always reads
			// JsonConvert's default output for ConfigData rather than WriteKeymap's own text.
			ConfigData configData = JsonConvert.DeserializeObject<ConfigData>(File.ReadAllText(path));
			edit?.Invoke(configData);
			File.WriteAllText(path, JsonConvert.SerializeObject(configData));
			return path;
		}

		[Theory]
		[InlineData(English)]
		[InlineData(Japanese)]
		public void WriteKeymapThenOpenGivesSameKeymapAndSleepSetting(string typeNumber)
		{
			KeyboardData keyboard = this.Keyboard(typeNumber);
			var keymap = new KeymapData(keyboard.Keymap);
			// Finds the first key whose code is 0x04 (A on the HID keyboard page) and gives it
			// 0x05 (B); if the default keymap held no 0x04, IndexOf would give -1 and the next
			// line would throw.
			int keyA = Array.IndexOf(keymap.Normal, 0x04);
			keymap.Normal[keyA] = 0x05;
			keymap.WithFn[keyA] = 0x0104;   // Control + A
			string path = Path.Combine(this.folder, "keymap.json");

			// WriteKeymap is given the edited copy, not keyboard.Keymap, so the file differs from
			// the keyboard's default keymap while Open still checks it against this keyboard.
			this.FileManager(keyboard).WriteKeymap(new WriteToKeyboardData(keymap, SleepSetting.FiftyMinutes), path);
			ConfigData opened = this.Open(path, keyboard);

			Assert.Equal(keymap.Normal, opened.Keymap.Normal);
			Assert.Equal(keymap.WithFn, opened.Keymap.WithFn);
			Assert.Equal(SleepSetting.FiftyMinutes, opened.SleepSetting);
		}

		[Fact]
		public void OpenRefusesFileOfKeyboardWithOtherLayoutOrDipSwitches()
		{
			KeyboardData keyboard = this.Keyboard(English);

			string japaneseFile = this.Save(this.Keyboard(Japanese));
			Assert.True(Assert.Throws<MismatchKeyboardException>(() => this.Open(japaneseFile, keyboard)).IsMismatchKeyboardLayout);
			// This Save reuses keymap.json, so the Japanese file must be checked before it is
			// overwritten; a same-type file saved with switch 6 on is still refused, but not as a
			// layout mismatch.
			string dipSwitch6File = this.Save(this.Keyboard(English, 6));
			Assert.False(Assert.Throws<MismatchKeyboardException>(() => this.Open(dipSwitch6File, keyboard)).IsMismatchKeyboardLayout);
		}

		[Theory]
		[InlineData("newer SettingFileVersion", typeof(NewerVersionException))]
		[InlineData("fixed Fn key moved", typeof(InvalidConfigFileException))]
		[InlineData("usage id out of range", typeof(InvalidConfigFileException))]
		[InlineData("127 keys", typeof(InvalidConfigFileException))]
		public void OpenRefusesEditedFile(string edit, Type expected)
		{
			KeyboardData keyboard = this.Keyboard(English);
			int fn = ConstDefinition.KeyNumber_EnglishLayout_Fn;
			// Each case starts from a valid file saved for the English keyboard and changes
			// exactly one thing before Open.
			string path = this.Save(keyboard, configData =>
			{
				int[] normal = configData.Keymap.Normal;
				switch (edit)
				{
					// Appending ".1" gives a version string that CheckConfigFileFormat is expected
					// to treat as newer than the current SettingFileVersion.
					case "newer SettingFileVersion": configData.SettingFileVersion = ConstDefinition.SettingFileVersion + ".1"; break;
					// Swaps the code at the fixed Fn key position with the code two keys further
					// on, so the Fn code is no longer where the English layout requires it.
					case "fixed Fn key moved": (normal[fn], normal[fn + 2]) = (normal[fn + 2], normal[fn]); break;
					case "usage id out of range": configData.Keymap.WithFn[30] = ConstDefinition.MaximumUsagePageID + 1; break;
					// Keeps all but the last entry, one short of the full table.
					case "127 keys": configData.Keymap.Normal = normal.Take(127).ToArray(); break;
				}
			});

			Assert.Throws(expected, () => this.Open(path, keyboard));
		}

		[Fact]
		public void LoadAppConfigFillsMissingKeysWithDefaultsAndKeepsTheOthers()
		{
			// Mono puts CommonApplicationData at /usr/share whatever the environment says; tests run as root.
			string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/TELDANEX/SYROVO";
			// The file is written directly into the machine-wide application-data folder, under a
			// maker folder and a product folder, so this test cannot use the temporary folder.
			string path = folder + "/AppConfig.json";
			bool hadMakerFolder = Directory.Exists(Path.GetDirectoryName(folder));
			string before = File.Exists(path) ? File.ReadAllText(path) : null;
			Directory.CreateDirectory(folder);
			// Only two keys are given, so every other key has to come from the defaults.
			File.WriteAllText(path, "{ \"isCheckingFirmData\": false, \"typeNumber\": \"" + Japanese + "\" }");
			try
			{
				var appConfig = new AppConfigData();
				this.FileManager(this.Keyboard(English), appConfig).LoadAppConfig();

				JObject file = JObject.Parse(File.ReadAllText(path));
				// Each property of a default AppConfigData, serialized under its JSON name, except
				// the two given keys, must appear in the rewritten file with the same value. A
				// missing key yields null from file[...] and fails DeepEquals. The property name
				// is used as the failure message.
				foreach (JProperty property in JObject.FromObject(new AppConfigData()).Properties().Where(x => x.Name != "isCheckingFirmData" && x.Name != "typeNumber"))
				{
					Assert.True(JToken.DeepEquals(property.Value, file[property.Name]), property.Name);
				}
				// The two given keys must survive both in the file and in the AppConfigData object
				// handed to the FileManager.
				Assert.False((bool)file["isCheckingFirmData"]);
				Assert.Equal(Japanese, (string)file["typeNumber"]);
				Assert.False(appConfig.isCheckingFirmData);
				Assert.Equal(Japanese, appConfig.typeNumber);
			}
			finally
			{
				// Undoes as much as the test created: removes the maker folder entirely if it did
				// not exist before, otherwise deletes or restores only AppConfig.json.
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

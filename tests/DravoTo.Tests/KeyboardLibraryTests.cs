using DravoTo.Models;
using DravoTo.Models.Definitions;
using Newtonsoft.Json;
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
	/// The model table's rules the keymap, file and firmware code rests on: special keys and their
	/// fixed Fn partners, modes from DIP switches, the left Fn code, and factory keymaps that
	/// FileManager saves and accepts again.
	/// </summary>
	public class KeyboardLibraryTests : IDisposable
	{
		private const string OldFirmware = "01.00";
		private const string NewFirmware = "02.00";

		private static readonly Logger logger = new Logger();
		private readonly KeyboardLibrary keyboardLibrary = new KeyboardLibrary();
		private readonly string path = Path.GetTempFileName();

		public void Dispose()
		{
			File.Delete(this.path);
		}

		private static bool[] DipSwitch(bool sw1, bool sw2)
		{
			return new bool[] { sw1, sw2, false, false, false, false };
		}

		private static KeyboardData CreateKeyboardData(string typeNumber, bool[] dipSwitch, string firmVersion, KeymapData keymap)
		{
			// KeyboardData cannot be constructed under Mono (its PropertyData holds a WPF Visibility).
			var keyboardData = (KeyboardData)FormatterServices.GetUninitializedObject(typeof(KeyboardData));
			keyboardData.TypeNumber = typeNumber;
			keyboardData.DipSwitch = dipSwitch;
			keyboardData.FirmVersion = firmVersion;
			keyboardData.RunningFirmware = RunningFirmwareState.AppFirmware;
			keyboardData.Keymap = keymap;
			return keyboardData;
		}

		/// <summary>
		/// Saves keymap with FileManager.WriteKeymap from the keyboard described by keyboardData and
		/// runs the checks FileManager.LoadKeymap runs on the file. No IIOManager can be loaded under
		/// Mono (its LoadResrouceFileAsBitmapImage returns a WPF BitmapImage), so the file is read
		/// here, as LoadKeymap reads it, and handed to FileManager's CheckConfigFileFormat.
		/// </summary>
		private ConfigData SaveAndOpen(KeyboardData keyboardData, KeymapData keymap)
		{
			var fileManager = new FileManager(logger, new AppConfigData(), new ToolUtility(), keyboardData, this.keyboardLibrary, null);
			fileManager.WriteKeymap(new WriteToKeyboardData(keymap, SleepSetting.NoPowerSaving), this.path);
			ConfigData configData = JsonConvert.DeserializeObject<ConfigData>(File.ReadAllText(this.path));
			try
			{
				typeof(FileManager).GetMethod("CheckConfigFileFormat", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fileManager, new object[] { configData, keyboardData });
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return configData;
		}

		[Theory]
		[InlineData("SY-HB02E", false, 31, 0xE0, 0xE0)]   // Control keeps Control on the Fn layer
		[InlineData("SY-HB02E", false, 30, 0xE5, 0xE5)]   // on any key it is put on
		[InlineData("SY-HB02E", false, 30, 0x04, -1)]     // a letter has no fixed partner
		[InlineData("SY-HB02E", false, 6, 0x01, -1)]      // nor has Fn
		[InlineData("SY-HB02J", true, 13, 0xE0, 0)]       // DIP 2 on: the left Fn key's Control has an empty Fn layer
		[InlineData("SY-HB02J", false, 13, 0xE0, 0xE0)]   // DIP 2 off: an ordinary Control
		[InlineData("SY-HB02J", true, 12, 0xE0, 0xE0)]    // DIP 2 on, another key: an ordinary Control
		public void SpecialKeysHaveTheirFixedFnPartner(string typeNumber, bool dipSwitch2, int keyNumber, int usageId, int expectedWithFn)
		{
			bool[] dipSwitch = DipSwitch(false, dipSwitch2);

			Assert.Equal(expectedWithFn, this.keyboardLibrary.GetWithFnKeyForSpecialKey(usageId, keyNumber, typeNumber, dipSwitch));
			Assert.Equal(0 <= expectedWithFn, this.keyboardLibrary.IsSpecialKey(usageId, keyNumber, typeNumber, dipSwitch));
		}

		[Fact]
		public void UnknownTypeNumberIsUnknownSeriesAndNeitherKeymappableNorInstallable()
		{
			Assert.Equal(KeyboardSeries.Unknown, this.keyboardLibrary.GetKeyboardSeries("XX-0000"));
			Assert.False(this.keyboardLibrary.IsKeymapChangeableFor("XX-0000"));
			Assert.False(this.keyboardLibrary.IsInstallableKeyboard("XX-0000", ""));
			Assert.True(this.keyboardLibrary.IsInstallableKeyboard("SY-HS03J", "SY0820"));
			Assert.False(this.keyboardLibrary.IsInstallableKeyboard("SY-HS03J", "SY0800"));
		}

		[Theory]
		[InlineData("SY-CL01E", false, false, KeyboardMode.HHK_Mode)]
		[InlineData("SY-CL01E", true, false, KeyboardMode.Mac_Mode)]
		[InlineData("SY-CL01E", false, true, KeyboardMode.Lite_Mode)]
		[InlineData("SY-CL01E", true, true, KeyboardMode.Secret_Mode)]
		[InlineData("SY-CL01J", false, true, KeyboardMode.HHK_Mode)]   // switch 2 moves the Japanese Fn key, not the mode
		[InlineData("SY-CL01J", true, true, KeyboardMode.Mac_Mode)]
		public void ModeComesFromDipSwitchesOneAndTwo(string typeNumber, bool sw1, bool sw2, KeyboardMode expected)
		{
			Assert.Equal(expected, this.keyboardLibrary.GetKeyboardMode(typeNumber, DipSwitch(sw1, sw2)));
		}

		/// <summary>
		/// Old firmware gets the mappable-key check, new firmware the 0x02 left Fn code.
		/// </summary>
		[Theory]
		[InlineData("SY-CL01E", false, OldFirmware)]
		[InlineData("SY-HB02ES", false, NewFirmware)]
		[InlineData("SY-HB02J", false, OldFirmware)]
		[InlineData("SY-HB02J", false, NewFirmware)]
		[InlineData("SY-HS03JW", true, OldFirmware)]
		[InlineData("SY-HS03JW", true, NewFirmware)]
		[InlineData("SY-CS04JS", false, NewFirmware)]
		public void DefaultKeymapIsSavedAndOpenedByFileManager(string typeNumber, bool dipSwitch2, string firmVersion)
		{
			bool[] dipSwitch = DipSwitch(false, dipSwitch2);
			KeymapData defaultKeymap = this.keyboardLibrary.GetDefaultKeymapData(typeNumber, dipSwitch, firmVersion, false);
			KeyboardData keyboardData = CreateKeyboardData(typeNumber, dipSwitch, firmVersion, new KeymapData(defaultKeymap));

			ConfigData opened = this.SaveAndOpen(keyboardData, defaultKeymap);

			Assert.Equal(defaultKeymap.Normal, opened.Keymap.Normal);
			Assert.Equal(defaultKeymap.WithFn, opened.Keymap.WithFn);
		}

		[Theory]
		[InlineData(0x0206)]   // Shift + C: a shortcut needs the high-byte table
		[InlineData(0x80)]     // Volume Up: a key of new firmware only
		public void OldFirmwareRefusesKeysItCannotHold(int keyCode)
		{
			bool[] dipSwitch = DipSwitch(false, false);
			KeymapData keymap = this.keyboardLibrary.GetDefaultKeymapData("SY-HB02E", dipSwitch, OldFirmware, false);
			keymap.WithFn[30] = keyCode;

			Assert.Throws<OldFirmVersionException>(() => this.SaveAndOpen(CreateKeyboardData("SY-HB02E", dipSwitch, OldFirmware, new KeymapData(keymap)), keymap));
			Assert.Equal(keymap.WithFn, this.SaveAndOpen(CreateKeyboardData("SY-HB02E", dipSwitch, NewFirmware, new KeymapData(keymap)), keymap).Keymap.WithFn);
		}

		/// <summary>
		/// What the firmware page does after an update from old to new firmware: the left Fn key
		/// moves from 0x01 to 0x02 (both layers, as ChangeLeftFnKeyCode writes), giving the new
		/// factory keymap. The English layout and DIP switch 2 on have no such key.
		/// </summary>
		[Fact]
		public void LeftFnCodeChangesOnlyFromOldToNewFirmwareOnTheJapaneseLeftFnKey()
		{
			bool[] dipSwitch = DipSwitch(false, false);
			KeymapData keymap = this.keyboardLibrary.GetDefaultKeymapData("SY-HB02J", dipSwitch, OldFirmware, false);

			Assert.True(this.keyboardLibrary.IsNeedToChangeFirmForLeftFnKeyCode("SY-HB02J", dipSwitch, OldFirmware));
			Assert.True(this.keyboardLibrary.IsChangeableLeftFnKeyCode("SY-HB02J", dipSwitch, NewFirmware, keymap));
			Assert.False(this.keyboardLibrary.IsNeedToChangeFirmForLeftFnKeyCode("SY-HB02J", dipSwitch, NewFirmware));
			Assert.False(this.keyboardLibrary.IsNeedToChangeFirmForLeftFnKeyCode("SY-HB02J", DipSwitch(false, true), OldFirmware));
			Assert.False(this.keyboardLibrary.IsNeedToChangeFirmForLeftFnKeyCode("SY-HB02E", dipSwitch, OldFirmware));

			int leftFn = this.keyboardLibrary.GetLeftFnKeyNumber("SY-HB02J", dipSwitch);
			keymap.Normal[leftFn] = keymap.WithFn[leftFn] = 2;

			Assert.True(ToolUtility.IsSameKeymap(keymap, this.keyboardLibrary.GetDefaultKeymapData("SY-HB02J", dipSwitch, NewFirmware, false)));
			Assert.False(this.keyboardLibrary.IsChangeableLeftFnKeyCode("SY-HB02J", dipSwitch, NewFirmware, keymap));
		}

		/// <summary>
		/// KeymapPage has seven wrap panels for each sorted and shortcut template.
		/// </summary>
		[Fact]
		public void UsageIdListsFitTheKeymapPagePanels()
		{
			int[][][] lists = new int[][][]
			{
				this.keyboardLibrary.GetSortedEnglishUsageIdList(),
				this.keyboardLibrary.GetOldTypeSortedEnglishUsageIdList(),
				this.keyboardLibrary.GetSortedJapaneseUsageIdList(),
				this.keyboardLibrary.GetOldTypeSortedJapaneseUsageIdList(),
				this.keyboardLibrary.GetShortCutEnglishUsageIdList(),
				this.keyboardLibrary.GetShortCutJapaneseUsageIdList(),
			};

			Assert.All(lists, x => Assert.InRange(x.Length, 1, 7));
			Assert.DoesNotContain(2, this.keyboardLibrary.GetOldTypeSortedJapaneseUsageIdList().SelectMany(x => x));
		}
	}
}

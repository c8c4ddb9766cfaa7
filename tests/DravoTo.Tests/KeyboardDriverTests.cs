using DravoTo.Events;
using DravoTo.Models;
using DravoTo.Models.Definitions;
using DravoTo.Stubs;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace DravoTo.Tests
{
    /// <summary>
    /// KeyboardDriver's public calls with the keyboard stand-in as the device.
    /// </summary>
    public class KeyboardDriverTests
    {
        /// <summary>
        /// A Japanese keyboard with every DIP switch off: HHK mode, left Fn key at key 13.
        /// </summary>
        private readonly KeyboardStandIn keyboard = new KeyboardStandIn
        {
            TypeNumber = "SY-HB02J",
            Revision = "R1",
            Serial = "SN0001",
            AppFirmVersion = "12.00",
            BootFirmVersion = "01.00",
            SleepMinutes = 10
        };

        /// <summary>
        /// Passed to the driver; the firmware test subscribes to it for progress events.
        /// </summary>
        private readonly EventAggregator eventAggregator = new EventAggregator();

        private readonly KeyboardDriver driver;

        public KeyboardDriverTests()
        {
            // The driver never touches PropertyData (it holds a WPF Visibility, which Mono cannot create).
            this.driver = new KeyboardDriver(new AppConfigData(), this.keyboard, new ToolUtility(), new KeyboardLibrary(),
                new Logger(), new LiteralResourcesLoader(), this.eventAggregator, null);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task WriteAllKeymaps_WritesKeymapToTheKeyboard_AndSleepAndShortCutPartWhenAsked(bool withSleepAndShortCut)
        {
            var keyboardData = this.ReadKeyboardData();
            var keymap = new KeymapData();
            // Codes are wider than a byte: Normal[i] is i plus (i mod 4)×0x100 and WithFn[i] is
            // 127−i plus (i mod 8)×0x100. For example, i=5 gives 0x105 and 0x57A, so low and high
            // bytes vary from key to key and a swapped or shifted table would show.
            for (int i = 0; i < 128; i++)
            {
                keymap.Normal[i] = 0x100 * (i % 4) + i;
                keymap.WithFn[i] = 0x100 * (i % 8) + 127 - i;
            }

            // The same flag is passed for both trailing booleans, so the two runs cover writing
            // both extra parts and writing neither.
            var result = await this.driver.WriteAllKeymaps(new WriteToKeyboardData(keymap, SleepSetting.ThirtyMinutes), keyboardData,
                withSleepAndShortCut, withSleepAndShortCut);

            Assert.Equal(WriteToSYROVOResult.Success, result);
            // Low bytes go to the LowBytes table in HHK mode; for i=5 these are 0x05 on Normal and
            // 0x7A on WithFn.
            Assert.Equal(keymap.Normal.Select(code => (byte)code), this.Table(this.keyboard.LowBytes, KeymapFnKey.Normal));
            Assert.Equal(keymap.WithFn.Select(code => (byte)code), this.Table(this.keyboard.LowBytes, KeymapFnKey.WithFn));
            Assert.Equal(keymap.Normal.Select(code => withSleepAndShortCut ? (byte)(code >> 8) : (byte)0), this.Table(this.keyboard.HighBytes, KeymapFnKey.Normal));
            Assert.Equal(keymap.WithFn.Select(code => withSleepAndShortCut ? (byte)(code >> 8) : (byte)0), this.Table(this.keyboard.HighBytes, KeymapFnKey.WithFn));
            Assert.Equal(withSleepAndShortCut ? 30 : 10, this.keyboard.SleepMinutes);
            Assert.Equal(keymap.Normal, keyboardData.Keymap.Normal);
            Assert.Equal(ApplicationState.Close, this.keyboard.ApplicationState);
        }

        [Theory]
        [InlineData("other serial", WriteToSYROVOResult.KeyboardMismatchError)]
        [InlineData("other mode", WriteToSYROVOResult.ModeMismatchError)]
        [InlineData("no keyboard", WriteToSYROVOResult.CommunicationError)]
        public async Task WriteAllKeymaps_RefusesAnotherKeyboardOrMode_AndFailsWithoutKeyboard(string change, WriteToSYROVOResult expected)
        {
            var keyboardData = this.ReadKeyboardData();
            this.keyboard.Serial = change == "other serial" ? "SN0002" : this.keyboard.Serial;
            this.keyboard.Mode = change == "other mode" ? KeyboardMode.Mac_Mode : this.keyboard.Mode;
            this.keyboard.IsPluggedIn = change != "no keyboard";
            var keymap = new KeymapData();
            // A nonzero code, so any write would show at key 5 of the HHK Normal layer, which the
            // asserts require to stay 0, along with the sleep time of 10.
            keymap.Normal[5] = 0x04;

            var result = await this.driver.WriteAllKeymaps(new WriteToKeyboardData(keymap, SleepSetting.ThirtyMinutes), keyboardData, true, true);

            Assert.Equal(expected, result);
            Assert.Equal(0, this.keyboard.LowBytes[(int)KeyboardMode.HHK_Mode, (int)KeymapFnKey.Normal, 5]);
            Assert.Equal(10, this.keyboard.SleepMinutes);
        }

        [Fact]
        public async Task Firmup_InstallsTheImage_AndReportsProgress()
        {
            var progress = new List<int>();
            // Subscribers are held weakly, as in Prism, so the handler is kept alive to the end.
            Action<NortificateFirmupProgressEventEntity> onProgress = e => progress.Add(e.CompletedRate);
            // This Subscribe overload runs the handler on whichever thread publishes.
            this.eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Subscribe(onProgress);
            var firmData = this.FirmImage(0x01, 0x02, 0x05, 0x00);

            // The percentages expected below fit 10 + 80 × sent/120 for the packets: 57 bytes give
            // 48, 114 give 86 and all 120 give 90.
            var result = await this.driver.Firmup(firmData, this.ReadKeyboardData());

            Assert.Equal(WriteToSYROVOResult.Success, result);
            Assert.Equal(firmData.FirmRawData.Skip(2), this.keyboard.Firmware);
            Assert.Equal("12.50", this.keyboard.AppFirmVersion);
            Assert.Equal(RunningFirmwareState.AppFirmware, this.keyboard.RunningFirmware);
            // 0-9 while the keyboard restarts, 10-90 over the three packets (57, 114, 120 of 120 bytes), 90-99 afterwards.
            Assert.Equal(Enumerable.Range(0, 10).Concat(new[] { 48, 86, 90 }).Concat(Enumerable.Range(90, 10)), progress);
            GC.KeepAlive(onProgress);
        }

        [Fact]
        public async Task BootFirmup_InstallsTheBootImage()
        {
            // A marker image that a boot update must leave untouched.
            this.keyboard.Firmware = new byte[] { 1, 2, 3 };

            // Digits 0, 2, 1, 0 become boot version 02.10, while the application version must stay
            // 12.00.
            var result = await this.driver.BootFirmup(this.FirmImage(0x00, 0x02, 0x01, 0x00), this.ReadKeyboardData());

            Assert.Equal(WriteToSYROVOResult.Success, result);
            Assert.Equal("02.10", this.keyboard.BootFirmVersion);
            Assert.Equal("12.00", this.keyboard.AppFirmVersion);
            Assert.Equal(new byte[] { 1, 2, 3 }, this.keyboard.Firmware);
        }

        [Fact]
        public async Task GetFirmware_ReturnsTheInstalledImage()
        {
            // 150 bytes of i×7 cut to a byte (i=40 gives 280, stored as 24), so neighbouring bytes
            // differ and any reordering would show.
            this.keyboard.Firmware = Enumerable.Range(0, 150).Select(i => (byte)(i * 7)).ToArray();

            var dump = await this.driver.GetFirmware();

            // The frames are joined in order and must equal the image exactly, with no byte added
            // or lost in the last frame.
            Assert.Equal(this.keyboard.Firmware, dump.SelectMany(frame => frame));
        }

        [Fact]
        public void ChangeLeftFnKeyCode_WritesCode2ToTheLeftFnKeyOnBothLayers()
        {
            var keyboardData = this.ReadKeyboardData();
            // The left Fn key starts at 0x01 on both layers so the driver's change to 2 is
            // visible, and key 20 carries 0x2C to show what else gets written.
            keyboardData.Keymap.Normal[ConstDefinition.KeyNumber_JapaneseLayout_LeftFn] = 0x01;
            keyboardData.Keymap.WithFn[ConstDefinition.KeyNumber_JapaneseLayout_LeftFn] = 0x01;
            keyboardData.Keymap.Normal[20] = 0x2C;

            this.driver.ChangeLeftFnKeyCode(keyboardData, keyboardData.TypeNumber, keyboardData.DipSwitch);

            // ChangeLeftFnKeyCode is async void: wait until the write has come back to keyboardData.
            Assert.True(SpinWait.SpinUntil(() => keyboardData.Keymap.Normal[ConstDefinition.KeyNumber_JapaneseLayout_LeftFn] == 2, 5000));
            Assert.Equal(2, this.keyboard.LowBytes[(int)KeyboardMode.HHK_Mode, (int)KeymapFnKey.Normal, ConstDefinition.KeyNumber_JapaneseLayout_LeftFn]);
            Assert.Equal(2, this.keyboard.LowBytes[(int)KeyboardMode.HHK_Mode, (int)KeymapFnKey.WithFn, ConstDefinition.KeyNumber_JapaneseLayout_LeftFn]);
            // Key 20 holds the code taken from keyboardData, so the driver wrote the rest of the
            // keymap along with the Fn key.
            Assert.Equal(0x2C, this.keyboard.LowBytes[(int)KeyboardMode.HHK_Mode, (int)KeymapFnKey.Normal, 20]);
        }

        /// <summary>
        /// The keyboard's data as the start page reads it.
        /// </summary>
        private KeyboardData ReadKeyboardData()
        {
            // KeyboardData cannot be constructed under Mono (its PropertyData holds a WPF Visibility).
            var keyboardData = (KeyboardData)FormatterServices.GetUninitializedObject(typeof(KeyboardData));
            keyboardData.TypeNumber = this.keyboard.TypeNumber;
            keyboardData.Serial = this.keyboard.Serial;
            keyboardData.DipSwitch = (bool[])this.keyboard.DipSwitch.Clone();
            keyboardData.Mode = this.keyboard.Mode;
            // A fresh KeymapData; after a successful write the driver fills it, as the first test
            // checks.
            keyboardData.Keymap = new KeymapData();
            return keyboardData;
        }

        /// <summary>
        /// One layer of a keymap table of the stand-in in HHK mode.
        /// </summary>
        private byte[] Table(byte[,,] table, KeymapFnKey layer)
        {
            // Reads keys 0 to 127 of one layer at the HHK mode index of a [mode, layer, key]
            // table.
            return Enumerable.Range(0, 128).Select(i => table[(int)KeyboardMode.HHK_Mode, (int)layer, i]).ToArray();
        }

        /// <summary>
        /// A 122-byte .hfb image as FileManager.LoadFirmware reads it: CRC, then 120 bytes ending with
        /// the 6-character firmware type (16 bytes from the end), the four version digits (10 from the end) and 6 more bytes.
        /// </summary>
        private FirmData FirmImage(params byte[] versionDigits)
        {
            // 104 counting bytes, then the 6-byte type string at offset 104 (16 from the end), the
            // four version digits at 110 (10 from the end) and six zeros, 120 bytes in all.
            var body = Enumerable.Range(0, 104).Select(i => (byte)i).Concat(Encoding.ASCII.GetBytes("SY0820"))
                .Concat(versionDigits).Concat(new byte[6]).ToArray();
            var toolUtility = new ToolUtility();
            // The CRC that the tool's CRC check accepts for this body.
            var crc = Enumerable.Range(0, 0x10000).Select(v => new[] { (byte)(v >> 8), (byte)v }).First(c => toolUtility.CheckCRC(body, c));
            var raw = crc.Concat(body).ToArray();
            // The CRC also leads the raw data, so FirmSize is 122.
            return new FirmData { CRC = crc, FirmRawData = raw, FirmSize = (uint)raw.Length };
        }
    }
}

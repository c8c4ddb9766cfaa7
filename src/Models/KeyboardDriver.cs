using DravoTo.Events;
using DravoTo.Models.Definitions;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DravoTo.Models
{
    /// <summary>
    /// A class about SYROVO communication
    /// </summary>
    public class KeyboardDriver
    {
        /// <summary>
        /// A data of setting of application
        /// </summary>
        private Definitions.AppConfigData appConfigData;

        /// <summary>
        /// A driver of USB communication
        /// </summary>
        private IUSBDriver driver;

        /// <summary>
        /// A class about usefull tools
        /// </summary>
        private ToolUtility toolUtility;

        /// <summary>
        /// A class has some information about SYROVO
        /// </summary>
        private KeyboardLibrary keyboardLibrary;

        /// <summary>
        /// A log
        /// </summary>
        private ILogger logger;

        /// <summary>
        /// A class loading literal information from json file
        /// </summary>
        private LiteralResourcesLoader literalResources;

        /// <summary>
        /// An event aggregator
        /// </summary>
        private IEventAggregator eventAggregator;

        /// <summary>
        /// A data to save current status
        /// </summary>
        private PropertyData propertyData;

        /// <summary>
        /// The length of header of getting keyboard information command
        /// </summary>
        private const int GET_KEYBOARD_INFORMATION_HEADER_LENGTH = 6;
        /// <summary>
        /// The length of type number
        /// </summary>
        private const int GET_KEYBOARD_INFORMATION_TYPENUMBER_LENGTH = 20;
        /// <summary>
        /// The length of revision
        /// </summary>
        private const int GET_KEYBOARD_INFORMATION_REVISION_LENGTH = 4;
        /// <summary>
        /// The length of serial number
        /// </summary>
        private const int GET_KEYBOARD_INFORMATION_SERIAL_LENGTH = 16;
        /// <summary>
        /// The length of firmware version (application)
        /// </summary>
        private const int GET_KEYBOARD_INFORMATION_APP_FIRM_VERSION_LENGTH = 8;
        /// <summary>
        /// The length of firmware version (boot program)
        /// </summary>
        private const int GET_KEYBOARD_INFORMATION_BOOT_FIRM_VERSION_LENGTH = 8;
        /// <summary>
        /// The length of firmware state
        /// </summary>
        private const int GET_KEYBOARD_INFORMATION_RUNNING_FIRMWARE_STATE_LENGTH = 1;

        /// <summary>
        /// The length of frist pockage data to set keymap
        /// </summary>
        private const int SET_KEYMAP_SEND_LENGTH_FIRST = 57;
        /// <summary>
        /// the length of second package data to set keymap
        /// </summary>
        private const int SET_KEYMAP_SEND_LENGTH_SECOND = SET_KEYMAP_SEND_LENGTH_FIRST + 2;
        /// <summary>
        /// The length of third package data to set keymap
        /// </summary>
        private const int SET_KEYMAP_SEND_LENGTH_THIRD = 12;

        /// <summary>
        /// The length of frist pockage data to get keymap
        /// </summary>
        private const int GET_KEYMAP_SEND_LENGTH_FIRST = 58;
        /// <summary>
        /// the length of second package data to get keymap
        /// </summary>
        private const int GET_KEYMAP_SEND_LENGTH_SECOND = 58;
        /// <summary>
        /// The length of third package data to get keymap
        /// </summary>
        private const int GET_KEYMAP_SEND_LENGTH_THIRD = 12;

        /// <summary>
        /// The length of firmware dump data except for data
        /// </summary>
        private const int GET_FIRMWARE_LENGTH_HEADER = 5;
        /// <summary>
        /// A length of data length
        /// </summary>
        private const int GET_FIRMWARE_LENGTH_DATALENGTH = 1;
        /// <summary>
        /// A length of data number
        /// </summary>
        private const int GET_FIRMWARE_LENGTH_DATANUMBER = 2;
        /// <summary>
        /// The max length of firmware data about Get Firmware
        /// </summary>
        private const int GET_FIRMWARE_MAX_DATALENGTH = 58;

        /// <summary>
        /// The max length in USB communication buffer
        /// </summary>
        private const int FIRMUP_SEND_BUFFER_MAX_LENGTH = 57;

        /// <summary>
        /// A constructor
        /// </summary>
        /// <param name="appConfigData">appConfigData</param>
        public KeyboardDriver(Definitions.AppConfigData appConfigData, IUSBDriver driver,
            ToolUtility toolUtility, KeyboardLibrary keyboardLibrary, ILogger logger,
            LiteralResourcesLoader literalResources, IEventAggregator eventAggregator, PropertyData propertyData)
        {
            // Stores the collaborators as given without connecting or checking anything, so the
            // device is first touched by a public operation.
            this.appConfigData = appConfigData;
            this.driver = driver;
            this.toolUtility = toolUtility;
            this.keyboardLibrary = keyboardLibrary;
            this.logger = logger;
            this.literalResources = literalResources;
            this.eventAggregator = eventAggregator;
            this.propertyData = propertyData;
        }

        /// <summary>
        /// Check whether a keyboard is connected or not.
        /// </summary>
        /// <returns></returns>
        private bool Connect()
        {
            // Passes the vendor id, product id list and hardware id pattern from the literal
            // resources to the driver and returns its result unchanged as true or false.
            if (!driver.Connect(literalResources.VendorId, literalResources.ProductIds, literalResources.HardwareIdPattern))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Disconnect the keyboard.
        /// </summary>
        private void Disconnect()
        {
            // Wraps driver.Disconnect. The public operations call it, or driver.Disconnect
            // directly, in finally blocks so the connection is released on success, failure and
            // exception alike.
            driver.Disconnect();
        }

        /// <summary>
        /// Send data, timeout is specified.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        private bool Write(byte[] input, string id)
        {
            try
            {
                // A negative count from driver.Send counts as a failed send, while zero or
                // positive counts pass. The same timeout from the literal resources is used for
                // sending and receiving.
                var sendResult = driver.Send(input, literalResources.TimeoutTimeForUSBCommunication);
                if (sendResult < 0)
                {
                    // On a failed send the request bytes are logged in hex and the connection is
                    // closed here. The timeout path below leaves the connection open instead.
                    logger.Error($"Keyboard Communication Error {id} (send)");
                    logger.Error($"sendData = {BitConverter.ToString(input)}");
                    driver.Disconnect();
                    return false;
                }
            }
            catch (TimeoutException)
            {
                // A timeout is only logged and reported as false. The connection stays open, and
                // the callers' finally blocks close it.
                logger.Error($"Keyboard Communication Error {id} (timeout)");
                return false;
            }
            return true;
        }


        /// <summary>
        /// Write, timeout is specified.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private byte[] WriteReadCheck(byte[] input, byte[] prefix, string id)
        {
            // Sends one request and reads one reply. It returns the whole validated reply buffer,
            // or null when the send fails or the reply times out, is missing or fails
            // ValidateReceivedData. Callers either test only for null or read payload bytes from
            // index 6 onward.
            if (!Write(input, id))
            {
                return null;
            }
            return ReadCheck(prefix, id);
        }

        /// <summary>
        /// Check first data
        /// </summary>
        /// <param name="receivedData"></param>
        /// <param name="prefix"></param>
        /// <returns></returns>
        private bool ValidateReceivedData(byte[] receivedData, byte[] prefix)
        {
            // A reply is accepted only if it is exactly one USB buffer long, its leading bytes
            // equal every prefix byte except the last, and its byte at the last prefix position is
            // at least the last prefix byte. The prefix must therefore have at least one byte.
            if (receivedData.Length != ConstDefinition.BufferSizeUSB) { return false; }
            if (!receivedData.Take(prefix.Length - 1).SequenceEqual(prefix.Take(prefix.Length - 1))) { return false; }
            // For example, prefix {85, 85, 5, 0, 0, 12} needs exactly 85, 85, 5, 0, 0 and then 12
            // or more in byte 5. A last prefix byte of 0 accepts any value in that position.
            if (receivedData[prefix.Length - 1] < prefix[prefix.Length - 1]) { return false; }
            return true;
        }

        /// <summary>
        /// Read, timeout is specified.
        /// </summary>
        /// <returns></returns>
        private byte[] ReadCheck(byte[] prefix, string id)
        {
            // Logs three kinds of failure (timeout, no data, format error) but returns null for
            // all of them, so callers see only a buffer or null. GetKeymap and GetFirmwareCommand
            // call this directly to read further replies that follow a single request.
            byte[] receivedData = null;
            try
            {
                receivedData = driver.Receive(literalResources.TimeoutTimeForUSBCommunication);
            }
            catch (TimeoutException)
            {
                logger.Error($"Keyboard Communication Error {id} (timeout)");
                return null;
            }
            // A null buffer from driver.Receive that comes without an exception is treated as a
            // receive failure.
            if (receivedData == null)
            {
                logger.Error($"Keyboard Communication Error {id} (receive)");
                return null;
            }
            if (!ValidateReceivedData(receivedData, prefix))
            {
                // The rejected buffer is logged in hex so that the header that did not match can
                // be inspected.
                logger.Error($"Keyboard Communication Error {id} (format error)");
                logger.Error($"receiveData = {BitConverter.ToString(receivedData)}");
                return null;
            }
            return receivedData;
        }

        /// <summary>
        /// Check whether a keyboard which specified data is related or not.
        /// </summary>
        /// <param name="keyboardData"></param>
        /// <returns></returns>
        private WriteToSYROVOResult CheckSameKeyboard(KeyboardData keyboardData)
        {
            // Confirms that the connected device is the one described by keyboardData before
            // anything is written. It queries the information, DIP switches and mode and returns
            // CommunicationError if any query fails, then compares serial, mode and DIP switches
            // in that order; the first difference decides the result.
            logger.Info("KeyboardDriver.CheckSameKeyboard Start");

            var infomation = GetKeyboardInformation();
            if (infomation == null)
            {
                logger.Error("Can't get keyboard information.");
                return WriteToSYROVOResult.CommunicationError;
            }
            var dipSwitch = GetDipswInformation();
            if (dipSwitch == null)
            {
                logger.Error("Can't get the states of dipswtichs.");
                return WriteToSYROVOResult.CommunicationError;
            }
            var mode = GetKeyboardMode();
            if (mode == null)
            {
                logger.Error("Can't get the keyboard mode.");
                return WriteToSYROVOResult.CommunicationError;
            }

            // Serial and DIP switch differences both give KeyboardMismatchError, and only a mode
            // difference gives ModeMismatchError. Serials are compared as the trimmed ASCII
            // strings built by GetKeyboardInformation.
            if (keyboardData.Serial != infomation.Serial)
            {
                logger.Error($"Different Keyboard (Initial:{keyboardData.Serial}, Current:{infomation.Serial})");
                return WriteToSYROVOResult.KeyboardMismatchError;
            }
            // mode is known to be non-null at this point, so this compares the device-reported
            // mode with the stored one by value.
            if (keyboardData.Mode != mode)
            {
                logger.Error($"Different Mode (Initial:[{keyboardData.Mode.ToString()}], Current:[{mode.ToString()}])");
                return WriteToSYROVOResult.ModeMismatchError;
            }
            // Compares switch by switch in order, so arrays of different lengths also count as
            // different. Both arrays are written to the log as comma-separated lists.
            if (!keyboardData.DipSwitch.SequenceEqual(dipSwitch))
            {
                var initial = string.Join(", ", keyboardData.DipSwitch.Select(b => b.ToString()).ToArray());
                var current = string.Join(", ", dipSwitch.Select(b => b.ToString()).ToArray());
                logger.Error($"Different Dipswitch (Initial:[{initial}], Current:[{current}])");
                return WriteToSYROVOResult.KeyboardMismatchError;
            }
            return WriteToSYROVOResult.Success;
        }

        /// <summary>
        /// Notify application state of this app to SYROVO
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private bool NotifyApplicationState(ApplicationState state)
        {
            // Sends command 0x01 with bytes 3 and 4 set to 0 and 1 and the state enum value in
            // byte 5. The reply prefix ends in 0, so any reply byte 5 is accepted.
            // GetAllKeyboardInformation and WriteAllKeymaps send Open first and Close in their
            // finally blocks, ignoring the Close result.
            var input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0x01;
            input[3] = 0;
            input[4] = 1;
            input[5] = (byte)state;
            if (WriteReadCheck(input, new byte[] { 85, 85, 1, 0, 0, 0 }, "0x01") == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Get All information of specified keyboard.
        /// </summary>
        /// <returns></returns>
        private GetKeyboardInformationDataclass GetKeyboardInformation()
        {
            // Requests command 0x02. ValidateReceivedData requires the reply to carry 48 or more
            // in byte 5.
            var input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0x02;

            var prefix = new byte[] { 85, 85, 2, 0, 0, 48 };
            var response = WriteReadCheck(input, prefix, "0x02");
            if (response == null)
            {
                return null;
            }

            // The fields are packed back to back after the 6-byte header: type number at bytes 6
            // to 25, revision at 26 to 29, serial at 30 to 45, application version at 46 to 53,
            // boot version at 54 to 61 and running-firmware state at 62. parseStart moves forward
            // by each field length to reach the next offset.
            var parseStart = GET_KEYBOARD_INFORMATION_HEADER_LENGTH;

            var typeNumberAry = response.Skip(parseStart).Take(GET_KEYBOARD_INFORMATION_TYPENUMBER_LENGTH).ToArray();
            parseStart += GET_KEYBOARD_INFORMATION_TYPENUMBER_LENGTH;

            var revisionAry = response.Skip(parseStart).Take(GET_KEYBOARD_INFORMATION_REVISION_LENGTH).ToArray();
            parseStart += GET_KEYBOARD_INFORMATION_REVISION_LENGTH;

            var serialAry = response.Skip(parseStart).Take(GET_KEYBOARD_INFORMATION_SERIAL_LENGTH).ToArray();
            parseStart += GET_KEYBOARD_INFORMATION_SERIAL_LENGTH;

            var appFirmVersionAry = response.Skip(parseStart).Take(GET_KEYBOARD_INFORMATION_APP_FIRM_VERSION_LENGTH).ToArray();
            parseStart += GET_KEYBOARD_INFORMATION_APP_FIRM_VERSION_LENGTH;

            var bootFirmVersionAry = response.Skip(parseStart).Take(GET_KEYBOARD_INFORMATION_BOOT_FIRM_VERSION_LENGTH).ToArray();
            parseStart += GET_KEYBOARD_INFORMATION_BOOT_FIRM_VERSION_LENGTH;

            var runningFirmwareStateAry = response.Skip(parseStart).Take(GET_KEYBOARD_INFORMATION_RUNNING_FIRMWARE_STATE_LENGTH).ToArray();

            GetKeyboardInformationDataclass info = new GetKeyboardInformationDataclass();
            // Text fields are decoded as ASCII and trailing NUL padding is removed, so the bytes
            // 'A', 'B', 0, 0 become "AB". NULs inside the text are kept.
            info.TypeNumber = System.Text.Encoding.ASCII.GetString(typeNumberAry).TrimEnd('\0');
            info.Revision = System.Text.Encoding.ASCII.GetString(revisionAry).TrimEnd('\0');
            info.Serial = System.Text.Encoding.ASCII.GetString(serialAry).TrimEnd('\0');
            // Both version fields are parsed by ToolUtility.ParseVersion. The running-firmware
            // byte is cast directly to RunningFirmwareState.
            info.AppFirmVersion = ToolUtility.ParseVersion(appFirmVersionAry);
            info.BootFirmVersion = ToolUtility.ParseVersion(bootFirmVersionAry);
            info.RunningFirmware = (RunningFirmwareState)runningFirmwareStateAry[0];

            return info;
        }

        /// <summary>
        /// Reset keymaps of specified keyboard .
        /// </summary>
        /// <returns></returns>
        private bool ResetToFactoryDefault()
        {
            // Sends command 0x03 with no payload and succeeds on any reply that echoes that
            // command.
            var input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0x03;
            if (WriteReadCheck(input, new byte[] { 85, 85, 3, 0, 0, 0 }, "0x03") == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Confirm the keymaps.
        /// </summary>
        /// <returns></returns>
        private bool ConfirmKeymap()
        {
            // WriteAllKeymaps sends command 0x04 after all keymap packets and before ResetDIPSW. A
            // false result stops that write with CommunicationError.
            var input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0x04;

            if (WriteReadCheck(input, new byte[] { 85, 85, 4, 0, 0, 0 }, "0x04") == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Get the states of DIP switch.
        /// </summary>
        /// <returns></returns>
        private bool[] GetDipswInformation()
        {
            // Command 0x05. The reply's byte 5 must be at least 12.
            var input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0x05;

            var response = WriteReadCheck(input, new byte[] { 85, 85, 5, 0, 0, 12 }, "0x05");
            if (response == null)
            {
                return null;
            }
            // Reply bytes from index 6 map one to one onto the ConstDefinition.NumberOfDipsw
            // switches. Any non-zero byte means on, so 0x00 gives false and 0x01 or 0xFF give
            // true. GetAllKeyboardInformation reads index 5 of this array when deciding whether to
            // fetch the sleep setting.
            var dipSwitch = new bool[ConstDefinition.NumberOfDipsw];
            for (int i = 0; i < ConstDefinition.NumberOfDipsw; i++)
            {
                if (response[6 + i] == 0)
                {
                    dipSwitch[i] = false;
                }
                else
                {
                    dipSwitch[i] = true;
                }
            }
            return dipSwitch;
        }

        /// <summary>
        /// Set sleep time setting to SYROVO
        /// </summary>
        /// <param name="sleepTime"></param>
        /// <returns></returns>
        private bool SetSleepSettingInformation(SleepSetting sleepTime)
        {
            // Command 0x08 carries one payload byte (byte 4 = 1) holding the enum value times ten,
            // so an enum value of 3 is sent as 30. GetAllKeyboardInformation divides the value it
            // reads back by ten to recover the enum.
            var input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0x08;
            input[4] = 1;
            // The byte cast keeps only the low 8 bits of the product, so only enum values up to 25
            // (250) survive unchanged.
            input[5] = (byte)(((int)sleepTime) * 10);

            if (WriteReadCheck(input, new byte[] { 85, 85, 8, 0, 0, 0 }, "0x08") == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Get sleep time setting from SYROVO
        /// </summary>
        /// <returns></returns>
        private int GetSleepSettingInformation()
        {
            // Command 0x09 returns the single payload byte at index 6 unchanged. A failed exchange
            // returns 0, which callers cannot tell apart from a device that reports 0.
            var input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0x09;

            var response = WriteReadCheck(input, new byte[] { 85, 85, 9, 0, 0, 1 }, "0x09");
            if (response == null)
            {
                return 0;
            }
            var sleepTime = response[6];

            return sleepTime;
        }

        /// <summary>
        /// Get a keyboard mode.
        /// </summary>
        /// <returns></returns>
        private KeyboardMode? GetKeyboardMode()
        {
            // Command 0x06 asks the device for its current mode, whereas
            // keyboardLibrary.GetKeyboardMode derives a mode from the type number and DIP
            // switches. CheckSameKeyboard and the end of GetAllKeyboardInformation use this
            // device-reported value.
            var input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0x06;

            var response = WriteReadCheck(input, new byte[] { 85, 85, 6, 0, 0, 1 }, "0x06");
            if (response == null)
            {
                return null;
            }

            var mode = response[6];
            // Only bytes 0, 1 and 2 are mapped. Any other byte is logged with the whole reply and
            // returned as null, which both callers treat as a communication failure.
            switch (mode)
            {
                case 0:
                    return KeyboardMode.HHK_Mode;
                case 1:
                    return KeyboardMode.Mac_Mode;
                case 2:
                    return KeyboardMode.Lite_Mode;
                default:
                    logger.Error($"Keyboard Communication Error 0x06 (invalid mode number)");
                    logger.Error($"receiveData = {BitConverter.ToString(response)}");
                    return null;
            }
        }

        /// <summary>
        /// Reset the keyboard mode.
        /// </summary>
        /// <param name="keyboardMode"></param>
        /// <returns></returns>
        private bool ResetDIPSW(KeyboardMode keyboardMode)
        {
            // Command 0x07 with one payload byte holding the mode enum value. WriteAllKeymaps
            // passes the library-derived mode it used for writing the keymaps.
            var input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0x07;
            input[4] = 1;
            input[5] = (byte)keyboardMode;

            var response = WriteReadCheck(input, new byte[] { 85, 85, 7, 0, 0, 0 }, "0x07");
            if (response == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Set a keymaps.
        /// It is necessary to specified the keymap of  a keyboard mode and a fn key status.
        /// </summary>
        /// <param name="mode">Keyboard mode.</param>
        /// <param name="fnKey">Fn key status</param>
        /// <param name="keymapData">keymap data.</param>
        /// <returns></returns>
        private async Task<bool> SetKeymap(KeyboardMode mode, KeymapFnKey fnKey, int[] keymapData)
        {
            // output starts non-null and each exchange overwrites it, so the null test after each
            // await reflects only the exchange that just ran.
            byte[] output = new byte[1];

            // Splits a 128-entry keymap into three packets sent in order and tagged 65, 130 and
            // 195 in byte 3. The first carries mode, fn key and entries 0 to 56, the second
            // entries 57 to 115 and the third entries 116 to 127 (57 + 59 + 12 = 128), so
            // keymapData must have at least 128 entries. Each entry is cast to byte, so only its
            // low 8 bits are sent.
            var input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0x86;
            input[3] = 65;
            // Byte 4 is 59, 59 and 12 in the three packets, in each case equal to the number of
            // bytes placed after byte 4: 2 + 57, then 59, then 12.
            input[4] = (byte)SET_KEYMAP_SEND_LENGTH_SECOND;
            input[5] = (byte)mode;
            input[6] = (byte)fnKey;
            for (int i = 0; i < SET_KEYMAP_SEND_LENGTH_FIRST; i++)
            {
                input[7 + i] = (byte)(keymapData[i]);
            }
            // Each blocking exchange runs on a thread-pool thread through Task.Run and is awaited
            // before the next packet is built. Packets therefore go out strictly one after
            // another, and the calling thread is not blocked.
            await Task.Run(() =>
            {
                output = WriteReadCheck(input, new byte[] { 85, 85, 134, 0, 0, 0 }, "0x86-1");
            });
            if (output == null)
            {
                return false;
            }
            input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0x86;
            input[3] = 130;
            input[4] = (byte)SET_KEYMAP_SEND_LENGTH_SECOND;
            // Entries continue at keymapData[57]. The payload starts at byte 5 here because only
            // the first packet carries the mode and fn bytes.
            for (int i = 0; i < SET_KEYMAP_SEND_LENGTH_SECOND; i++)
            {
                input[5 + i] = (byte)(keymapData[SET_KEYMAP_SEND_LENGTH_FIRST + i]);
            }
            await Task.Run(() =>
            {
                output = WriteReadCheck(input, new byte[] { 85, 85, 134, 0, 0, 0 }, "0x86-2");
            });
            if (output == null)
            {
                return false;
            }
            input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0x86;
            input[3] = 195;
            input[4] = (byte)SET_KEYMAP_SEND_LENGTH_THIRD;
            for (int i = 0; i < SET_KEYMAP_SEND_LENGTH_THIRD; i++)
            {
                // The last 12 entries start at index 57 + 59 = 116.
                input[5 + i] = (byte)(keymapData[SET_KEYMAP_SEND_LENGTH_FIRST + SET_KEYMAP_SEND_LENGTH_SECOND + i]);
            }
            await Task.Run(() =>
            {
                output = WriteReadCheck(input, new byte[] { 85, 85, 134, 0, 0, 0 }, "0x86-3");
            });
            if (output == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends the high bytes of the same 128 entries in the same three-packet layout as
        /// SetKeymap, so SetKeymap's low bytes and these high bytes together carry 16-bit codes.
        /// For example, the entry 0x1234 is sent as 0x34 by SetKeymap and 0x12 here. Only the mode
        /// byte and the byte taken from each entry differ between the two methods.
        /// </summary>
        private async Task<bool> SetKeymapShortCutPart(KeyboardMode mode, KeymapFnKey fnKey, int[] keymapShortCutPartData)
        {
            byte[] output = new byte[1];

            var input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0x86;
            input[3] = 65;
            input[4] = (byte)SET_KEYMAP_SEND_LENGTH_SECOND;
            // The mode byte is the mode value plus GET_KEYBOARD_INFORMATION_SERIAL_LENGTH (16), so
            // mode 1 is sent as 17. GetKeymapShortCutPart adds the same offset when reading.
            input[5] = (byte)(((int)mode) + GET_KEYBOARD_INFORMATION_SERIAL_LENGTH);
            input[6] = (byte)fnKey;
            for (int i = 0; i < SET_KEYMAP_SEND_LENGTH_FIRST; i++)
            {
                // (value >> 8) & 255 keeps bits 8 to 15 only, and any bit above 15 is dropped.
                input[7 + i] = (byte)((keymapShortCutPartData[i] >> 8) & 255);
            }
            await Task.Run(() =>
            {
                output = WriteReadCheck(input, new byte[] { 85, 85, 134, 0, 0, 0 }, "0x86-1");
            });
            if (output == null)
            {
                return false;
            }
            input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0x86;
            input[3] = 130;
            input[4] = (byte)SET_KEYMAP_SEND_LENGTH_SECOND;
            for (int i = 0; i < SET_KEYMAP_SEND_LENGTH_SECOND; i++)
            {
                input[5 + i] = (byte)((keymapShortCutPartData[SET_KEYMAP_SEND_LENGTH_FIRST + i] >> 8) & 255);
            }
            await Task.Run(() =>
            {
                output = WriteReadCheck(input, new byte[] { 85, 85, 134, 0, 0, 0 }, "0x86-2");
            });
            if (output == null)
            {
                return false;
            }
            input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0x86;
            input[3] = 195;
            input[4] = (byte)SET_KEYMAP_SEND_LENGTH_THIRD;
            for (int i = 0; i < SET_KEYMAP_SEND_LENGTH_THIRD; i++)
            {
                input[5 + i] = (byte)((keymapShortCutPartData[SET_KEYMAP_SEND_LENGTH_FIRST + SET_KEYMAP_SEND_LENGTH_SECOND + i] >> 8) & 255);
            }
            await Task.Run(() =>
            {
                output = WriteReadCheck(input, new byte[] { 85, 85, 134, 0, 0, 0 }, "0x86-3");
            });
            if (output == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get a keymaps.
        /// It is necessary to specified the keymap of  a keyboard mode and a fn key status.
        /// </summary>
        /// <param name="mode">Keyboard mode.</param>
        /// <param name="fnKey">Fn key status</param>
        /// <returns></returns>
        private int[] GetKeymap(KeyboardMode mode, KeymapFnKey fnKey)
        {
            // Sends one request (command 0x87, byte 4 = 2, mode and fn key in bytes 5 and 6) and
            // then reads three replies in a row. Only the first goes through WriteReadCheck; the
            // other two are plain ReadCheck calls with no request between them.
            var input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0x87;
            input[4] = 2;
            input[5] = (byte)mode;
            input[6] = (byte)fnKey;

            // Reply byte 4 must equal 65, 130 and 195 for the three replies in turn, so a reply
            // that arrives out of order is rejected. Byte 5 must be at least 58, 58 and 12.
            var response = WriteReadCheck(input, new byte[] { 85, 85, 135, 0, 65, 58 }, "0x87-1");
            if (response == null)
            {
                return null;
            }
            // Entries 0 to 57 come from the first reply, 58 to 115 from the second and 116 to 127
            // from the third (58 + 58 + 12 = 128), each read from reply index 6. Values are single
            // bytes from 0 to 255; on the new-firmware path they are the low halves that
            // GetAllKeyboardInformation combines with the high halves.
            int[] keymap = new int[128];
            for (int i = 0; i < GET_KEYMAP_SEND_LENGTH_FIRST; i++)
            {
                keymap[i] = response[6 + i];
            }

            response = ReadCheck(new byte[] { 85, 85, 135, 0, 130, 58 }, "0x87-2");
            if (response == null)
            {
                return null;
            }
            for (int i = 0; i < GET_KEYMAP_SEND_LENGTH_SECOND; i++)
            {
                keymap[GET_KEYMAP_SEND_LENGTH_FIRST + i] = response[6 + i];
            }

            response = ReadCheck(new byte[] { 85, 85, 135, 0, 195, 12 }, "0x87-3");
            if (response == null)
            {
                return null;
            }
            for (int i = 0; i < GET_KEYMAP_SEND_LENGTH_THIRD; i++)
            {
                keymap[GET_KEYMAP_SEND_LENGTH_FIRST + GET_KEYMAP_SEND_LENGTH_SECOND + i] = response[6 + i];
            }

            return keymap;
        }

        /// <summary>
        /// Performs the same exchange as GetKeymap except that the mode byte is offset by 16,
        /// matching SetKeymapShortCutPart. The returned values are the high bytes of each entry,
        /// not yet shifted.
        /// </summary>
        private int[] GetKeymapShortCutPart(KeyboardMode mode, KeymapFnKey fnKey)
        {
            var input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0x87;
            input[4] = 2;
            input[5] = (byte)((int)mode + GET_KEYBOARD_INFORMATION_SERIAL_LENGTH);
            input[6] = (byte)fnKey;

            var response = WriteReadCheck(input, new byte[] { 85, 85, 135, 0, 65, 58 }, "0x87-1");
            if (response == null)
            {
                return null;
            }
            int[] keymap = new int[128];
            for (int i = 0; i < GET_KEYMAP_SEND_LENGTH_FIRST; i++)
            {
                keymap[i] = response[6 + i];
            }

            response = ReadCheck(new byte[] { 85, 85, 135, 0, 130, 58 }, "0x87-2");
            if (response == null)
            {
                return null;
            }
            for (int i = 0; i < GET_KEYMAP_SEND_LENGTH_SECOND; i++)
            {
                keymap[GET_KEYMAP_SEND_LENGTH_FIRST + i] = response[6 + i];
            }

            response = ReadCheck(new byte[] { 85, 85, 135, 0, 195, 12 }, "0x87-3");
            if (response == null)
            {
                return null;
            }
            for (int i = 0; i < GET_KEYMAP_SEND_LENGTH_THIRD; i++)
            {
                keymap[GET_KEYMAP_SEND_LENGTH_FIRST + GET_KEYMAP_SEND_LENGTH_SECOND + i] = response[6 + i];
            }

            return keymap;
        }

        /// <summary>
        /// Dump the firmware in keyboard.
        /// </summary>
        /// <returns></returns>
        private async Task<List<byte[]>> GetFirmwareCommand()
        {
            // Dumps the device firmware. One 0xD0 request is sent, then replies are read one by
            // one until a short chunk arrives, and each chunk's data bytes become one array in the
            // returned list in arrival order.
            List<byte[]> response = new List<byte[]>();

            var input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0xD0;
            input[3] = 0;
            input[4] = 0;
            // Plain Write is used because the loop below collects the replies instead of
            // WriteReadCheck.
            if (Write(input, "0xD0-1") == false)
            {
                logger.Error("Can't start dumping the firmware.");
                return null;
            }
            // The loop has no count limit. It ends only on a chunk shorter than the maximum or on
            // a failed read, and a failed read discards everything collected so far and returns
            // null.
            while (true)
            {
                byte[] output = null;
                await Task.Run(() =>
                {
                    // The prefix ends in 0, so validation places no limit on the length byte at
                    // index 5.
                    output = ReadCheck(new byte[] { 85, 85, 208, 0, 0, 0 }, "0xD0-2");
                });
                if (output == null)
                {
                    logger.Error("Can't read the dump data.");
                    return null;
                }

                // In each reply, byte 5 holds a length that counts the two chunk-number bytes at 6
                // and 7 plus the data from byte 8 on. A length of 58 therefore yields 56 data
                // bytes.
                var responseStart = GET_FIRMWARE_LENGTH_HEADER;
                var dataLangth = output.Skip(responseStart).First();
                responseStart += GET_FIRMWARE_LENGTH_DATALENGTH;
                var dataNumber = ToolUtility.ConvertBytesToUshort(output.Skip(responseStart).Take(GET_FIRMWARE_LENGTH_DATANUMBER).ToArray());
                responseStart += GET_FIRMWARE_LENGTH_DATANUMBER;
                // A length below 2 makes the count zero or negative, which Take treats as an empty
                // chunk.
                var data = output.Skip(responseStart).Take(dataLangth - GET_FIRMWARE_LENGTH_DATANUMBER).ToArray();

                response.Add(data);

                // A length of 58 (GET_FIRMWARE_MAX_DATALENGTH) or more means more chunks follow,
                // and anything smaller ends the dump. For example, a length of 20 ends it after
                // adding 18 bytes.
                if (dataLangth < GET_FIRMWARE_MAX_DATALENGTH)
                {
                    break;
                }
            }
            return response;
        }

        /// <summary>
        /// Change mode to firmup mode.
        /// </summary>
        /// <returns></returns>
        private bool FirmupModeChange()
        {
            // Command 0xE0. Firmup disconnects right after it succeeds and waits ten seconds
            // before connecting again to send the image.
            var input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0xE0;
            if (WriteReadCheck(input, new byte[] { 85, 85, 0xE0, 0, 0, 0 }, "0xE0") == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Send firmware data size, and CRC to start firmup.
        /// </summary>
        /// <param name="firmSize"></param>
        /// <param name="crc"></param>
        /// <returns></returns>
        private bool FirmupStart(uint firmSize, byte[] crc)
        {
            // After command 0xE1, bytes 3 and 4 hold 0 and 8, bytes 5 to 8 hold the size as
            // produced by toolUtility.ConvertUintToBytes, and bytes 9 and 10 hold the first two
            // CRC bytes, so crc needs at least two bytes. Firmup passes firmData.FirmSize, the
            // same value it later gives to FirmupSend.
            var input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0xE1;
            input[3] = 0; // MSB
            input[4] = 8; // LSB
            var firmSizeAry = toolUtility.ConvertUintToBytes(firmSize);
            for (int i = 0; i < 4; i++)
            {
                input[5 + i] = firmSizeAry[i];
            }
            input[9] = crc[0];
            input[10] = crc[1];

            if (WriteReadCheck(input, new byte[] { 85, 85, 0xE1, 0, 0, 0 }, "0xE1") == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Send firmware data.
        /// Data length of once is limited 
        /// </summary>
        /// <param name="dataNumber"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private async Task<bool> FirmupSend(uint dataNumber, byte[] data)
        {
            // Sends the image in chunks of at most 57 bytes, each tagged with its packet number
            // and acknowledged before the next one is built. The device must echo the packet
            // number, and progress is published after each acknowledged chunk.
            logger.Info("[FirmupSend] 1");

            // The first two bytes of the image are not sent: both the byte count and the data
            // shrink by two before chunking, so a FirmSize of 1002 sends 1000 bytes.
            dataNumber -= 2;
            data = data.Skip(2).ToArray();

            logger.Info("[FirmupSend] 3");

            // division number
            var numberOfPacket = (dataNumber + FIRMUP_SEND_BUFFER_MAX_LENGTH - 1) / FIRMUP_SEND_BUFFER_MAX_LENGTH;
            // numberOfPacket above is a ceiling division. For 1000 bytes it gives (1000 + 56) / 57
            // = 18 packets: seventeen of 57 bytes and a last one of 31.
            uint completedByteLength = 0;
            for (ushort packetNumber = 0; packetNumber < numberOfPacket; packetNumber++)
            {
                logger.Info($"[FirmupSend] 4 ({packetNumber}");

                // Each packet covers startPos up to but not including endPos, with endPos clamped
                // to the byte count for the last packet. With 1000 bytes, packet 17 spans 969 to
                // 1000, a length of 31.
                var startPos = packetNumber * (uint)FIRMUP_SEND_BUFFER_MAX_LENGTH;
                var endPos = (packetNumber + 1u) * (uint)FIRMUP_SEND_BUFFER_MAX_LENGTH;
                if (dataNumber <= endPos)
                {
                    endPos = dataNumber;
                }
                uint length = endPos - startPos;

                var input = new byte[ConstDefinition.BufferSizeUSB];
                input[0] = 0xAA;
                input[1] = 0xAA;
                input[2] = 0xE2;
                // Byte 4 is the chunk length plus the two packet-number bytes at 5 and 6. Data
                // starts at byte 7, so a full 57-byte chunk reaches byte 63.
                input[4] = (byte)(length + 2);
                var packetNumberByte = toolUtility.ConvertUshortToBytes(packetNumber);
                input[5] = packetNumberByte[0];
                input[6] = packetNumberByte[1];
                for (int i = 0; i < length; i++)
                {
                    input[7 + i] = data[startPos + i];
                }


                byte[] output = new byte[0];
                logger.Info($"[FirmupSend] 5 ({packetNumber}");

                await Task.Run(() =>
                {
                    // The reply must have 2 or more in byte 5. Its bytes 6 and 7 are then checked
                    // below against the packet number just sent.
                    output = WriteReadCheck(input, new byte[] { 85, 85, 226, 0, 0, 2 }, "0xE2");
                });

                logger.Info($"[FirmupSend] 6 ({packetNumber}");
                if (output == null)
                {
                    return false;
                }
                else
                {
                    // A reply for a different packet number aborts the whole transfer with false,
                    // and no chunk is resent.
                    if (output[6] != packetNumberByte[0] || output[7] != packetNumberByte[1])
                    {
                        logger.Error($"Keyboard Communication Error 0xE2 (format error)");
                        logger.Error($"receiveData = {BitConverter.ToString(output)}");
                        return false;
                    }
                }
                completedByteLength += length;
                int introBarWidth = 10;
                // Progress runs from 10 to 90 across the transfer as 10 + completed * 80 / total
                // in integer arithmetic. For example, 57 of 1000 bytes gives 10 + 4560 / 1000 =
                // 14, and the last packet gives exactly 90. Firmup publishes 0 to 9 before and 90
                // to 99 after, so the bar only moves forward.
                var prg = introBarWidth + (int)(completedByteLength * (uint)(90 - introBarWidth) / dataNumber);
                eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(prg));
            }
            logger.Info("[FirmupSend] 7");
            return true;
        }

        /// <summary>
        /// end to send firmdata
        /// </summary>
        /// <returns></returns>
        private bool FirmupEnd()
        {
            // Command 0xE3 follows the last FirmupSend packet. Firmup then disconnects and waits
            // ten seconds before checking that the keyboard can be connected again.
            var input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0xE3;

            if (WriteReadCheck(input, new byte[] { 85, 85, 227, 0, 0, 0 }, "0xE3") == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Change mode to bootfirmup mode.
        /// </summary>
        /// <returns></returns>
        private bool UpdateBootModeChange()
        {
            // Command 0xE4 is the boot-program counterpart of FirmupModeChange, and BootFirmup
            // uses it the same way.
            var input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0xE4;
            if (WriteReadCheck(input, new byte[] { 85, 85, 0xE4, 0, 0, 0 }, "0xE4") == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Send firmware data size, and CRC to start bootfirmup.
        /// </summary>
        /// <param name="firmSize"></param>
        /// <param name="crc"></param>
        /// <returns></returns>
        private bool UpdateBootStart(uint firmSize, byte[] crc)
        {
            // Same layout as FirmupStart under command 0xE5, except that byte 3 is left at its
            // zero default rather than set explicitly.
            var input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0xE5;
            input[4] = 8;
            var firmSizeAry = toolUtility.ConvertUintToBytes(firmSize);
            for (int i = 0; i < 4; i++)
            {
                input[5 + i] = firmSizeAry[i];
            }
            input[9] = crc[0];
            input[10] = crc[1];

            if (WriteReadCheck(input, new byte[] { 85, 85, 0xE5, 0, 0, 0 }, "0xE5") == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Send firmware data.
        /// Data length of once is limited 
        /// </summary>
        /// <param name="dataNumber"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private async Task<bool> UpdateBootSend(uint dataNumber, byte[] data)
        {
            // Uses the same chunking, packet-number echo check and 10-to-90 progress as
            // FirmupSend, under command 0xE6 and without the step logging. The first two image
            // bytes are dropped here as well.
            dataNumber -= 2;
            data = data.Skip(2).ToArray();

            // division number
            var numberOfPacket = (dataNumber + FIRMUP_SEND_BUFFER_MAX_LENGTH - 1) / FIRMUP_SEND_BUFFER_MAX_LENGTH;
            uint completedByteLength = 0;
            for (ushort packetNumber = 0; packetNumber < numberOfPacket; packetNumber++)
            {
                var startPos = packetNumber * (uint)FIRMUP_SEND_BUFFER_MAX_LENGTH;
                var endPos = (packetNumber + 1u) * (uint)FIRMUP_SEND_BUFFER_MAX_LENGTH;
                if (dataNumber <= endPos)
                {
                    endPos = dataNumber;
                }
                uint length = endPos - startPos;

                var input = new byte[ConstDefinition.BufferSizeUSB];
                input[0] = 0xAA;
                input[1] = 0xAA;
                input[2] = 0xE6;
                input[4] = (byte)(length + 2);
                var packetNumberByte = toolUtility.ConvertUshortToBytes(packetNumber);
                input[5] = packetNumberByte[0];
                input[6] = packetNumberByte[1];
                for (int i = 0; i < length; i++)
                {
                    input[7 + i] = data[startPos + i];
                }

                byte[] output = new byte[1];
                await Task.Run(() =>
                {
                    output = WriteReadCheck(input, new byte[] { 85, 85, 230, 0, 0, 2 }, "0xE6");
                });

                if (output == null)
                {
                    return false;
                }
                else
                {
                    // Reply bytes 6 and 7 must repeat the packet-number bytes, as in FirmupSend.
                    if (output[6] != packetNumberByte[0] || output[7] != packetNumberByte[1])
                    {
                        logger.Error($"Keyboard Communication Error 0xE6 (format error)");
                        logger.Error($"receiveData = {BitConverter.ToString(output)}");
                        return false;
                    }
                }
                completedByteLength += length;
                int introBarWidth = 10;
                var prg = introBarWidth + (int)(completedByteLength * (uint)(90 - introBarWidth) / dataNumber);
                eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(prg));
            }
            return true;
        }

        /// <summary>
        /// end to send bootfirmdata
        /// </summary>
        /// <returns></returns>
        private bool UpdateBootEnd()
        {
            // Command 0xE7 ends the boot-program transfer.
            var input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0xAA;
            input[1] = 0xAA;
            input[2] = 0xE7;

            if (WriteReadCheck(input, new byte[] { 85, 85, 231, 0, 0, 0 }, "0xE7") == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Get keyboard information, exch as type number, fimware version and keymaps.
        /// </summary>
        /// <returns></returns>
        public KeyboardData GetAllKeyboardInformation()
        {
            // Returns a filled KeyboardData, or null on any failure, so callers get either a
            // complete snapshot or nothing.
            KeyboardData keyboardData = new KeyboardData();
            try
            {
                // In manual-keyboard mode the snapshot is built entirely from configuration, with
                // an empty revision and serial and a mode derived by keyboardLibrary, and the
                // device is never connected. An exception in this block is logged and gives null.
                if (appConfigData.isUsingManualKeyboard)
                {
                    keyboardData.TypeNumber = appConfigData.typeNumber;
                    keyboardData.Revision = "";
                    keyboardData.Serial = "";
                    keyboardData.FirmVersion = appConfigData.firmVersion;
                    keyboardData.DipSwitch = appConfigData.dipSwitch;
                    keyboardData.Keymap = appConfigData.keymapData;
                    keyboardData.Mode = keyboardLibrary.GetKeyboardMode(keyboardData.TypeNumber, keyboardData.DipSwitch);
                    keyboardData.RunningFirmware = appConfigData.runningFirmware;
                    keyboardData.SleepSetting = appConfigData.SleepTimeSetting;

                    logger.Info("Keyboard Information : " + keyboardData.ToString());
                    return keyboardData;
                }
            }
            catch (Exception ex)
            {
                logger.ErrorByException(ex);
                return null;
            }

            // From here on the device is used. The finally block below sends Close and disconnects
            // on every exit after a successful Connect, including the early null returns.
            if (Connect() == false)
            {
                logger.Info("Can't connect any keyboards.");
                return null;
            }
            try
            {
                if (NotifyApplicationState(ApplicationState.Open) == false)
                {
                    logger.Info("Can't notify Open Status.");
                    return null;
                }
                var infomation = GetKeyboardInformation();
                if (infomation == null)
                {
                    logger.Info("Can't get keyboard information");
                    return null;
                }
                keyboardData.TypeNumber = infomation.TypeNumber;
                keyboardData.Revision = infomation.Revision;
                keyboardData.Serial = infomation.Serial;
                keyboardData.FirmVersion = infomation.AppFirmVersion;
                keyboardData.BootFirmVersion = infomation.BootFirmVersion;
                keyboardData.RunningFirmware = infomation.RunningFirmware;
                // The DIP switches are read before the firmware check because the mode lookups
                // below need them.
                keyboardData.DipSwitch = GetDipswInformation();
                if (keyboardData.DipSwitch == null)
                {
                    logger.Info("Can't get DIP switch");
                    return null;
                }
                string oldFirmVersion = keyboardLibrary.GetOldFirmVersion(keyboardData.TypeNumber);
                // The new-firmware path applies when the application firmware version is at or
                // above the library's old-version threshold for this type number and the device is
                // running its application firmware. Otherwise the old path reads only 8-bit
                // keymaps.
                if (ToolUtility.CompareFirmVersion(keyboardData.FirmVersion, oldFirmVersion) >= 0 &&
                    keyboardData.RunningFirmware == RunningFirmwareState.AppFirmware)
                {
                    // The keyboard which has new firmware.
                    var series = keyboardLibrary.GetKeyboardSeries(keyboardData.TypeNumber);
                    if (series == KeyboardSeries.SYROVO_Hybrid || series == KeyboardSeries.SYROVO_Hybrid_TypeS)
                    {
                        // For the two Hybrid series the sleep setting is read only when DIP switch
                        // index 5 is off; otherwise SleepSetting keeps its default. The stored
                        // byte is divided by ten, so 30 gives enum value 3, and a failed read
                        // yields value 0.
                        if (keyboardData.DipSwitch[5] == false)
                        {
                            var sleepTime = GetSleepSettingInformation();
                            keyboardData.SleepSetting = (SleepSetting)(sleepTime / 10);
                        }
                    }

                    keyboardData.Keymap = new KeymapData();
                    var tmpKeyMapData = new KeymapData();
                    var tmpKeyMapShortCutPart = new KeymapData();
                    // Get the mode from type number and the states of DIP switch
                    var mode = keyboardLibrary.GetKeyboardMode(keyboardData.TypeNumber, keyboardData.DipSwitch);
                    // Keymaps are read with the mode derived from the type number and DIP
                    // switches, not with the device-reported mode fetched at the end. In
                    // Secret_Mode no keymap is read, and Keymap stays a freshly constructed
                    // KeymapData.
                    if (mode != KeyboardMode.Secret_Mode)
                    {
                        // get keymaps
                        tmpKeyMapData.Normal = GetKeymap(mode, KeymapFnKey.Normal);
                        tmpKeyMapShortCutPart.Normal = GetKeymapShortCutPart(mode, KeymapFnKey.Normal);

                        tmpKeyMapData.WithFn = GetKeymap(mode, KeymapFnKey.WithFn);
                        tmpKeyMapShortCutPart.WithFn = GetKeymapShortCutPart(mode, KeymapFnKey.WithFn);

                        // All four reads run before this check, so a failed read does not stop the
                        // ones after it; any null then rejects the whole snapshot.
                        if (tmpKeyMapData.Normal == null || tmpKeyMapShortCutPart.Normal == null ||
                            tmpKeyMapData.WithFn == null || tmpKeyMapShortCutPart.WithFn == null)
                        {
                            logger.Info("Can't get the keymaps");
                            return null;
                        }

                        // Each 16-bit code is rebuilt from its low byte and its shifted high byte.
                        // For example, low 0x34 and high 0x12 give 0x34 + 0x1200 = 0x1234, and the
                        // mask keeps 16 bits.
                        for (int i = 0; i < 128; i++)
                        {
                            keyboardData.Keymap.Normal[i] = (tmpKeyMapData.Normal[i] + ((tmpKeyMapShortCutPart.Normal[i]) << 8)) & 0xffff;
                            keyboardData.Keymap.WithFn[i] = (tmpKeyMapData.WithFn[i] + ((tmpKeyMapShortCutPart.WithFn[i]) << 8)) & 0xffff;
                        }
                    }
                }
                else
                {
                    // The keyboard which has old firmware.
                    keyboardData.Keymap = new KeymapData();
                    // Old firmware has no high-byte part, so the byte values from GetKeymap are
                    // stored directly.
                    var mode = keyboardLibrary.GetKeyboardMode(keyboardData.TypeNumber, keyboardData.DipSwitch);
                    if (mode != KeyboardMode.Secret_Mode)
                    {
                        // Get keymaps
                        keyboardData.Keymap.Normal = GetKeymap(mode, KeymapFnKey.Normal);
                        keyboardData.Keymap.WithFn = GetKeymap(mode, KeymapFnKey.WithFn);
                        if (keyboardData.Keymap.Normal == null || keyboardData.Keymap.WithFn == null)
                        {
                            logger.Info("Can't get the keymaps");
                            return null;
                        }
                    }
                }

                // Records in the snapshot the product id the driver reports for this connection.
                keyboardData.ConnectedProductId = driver.ConnectedProductId;

                // Get SYROVO Mode
                var keyboardMode = GetKeyboardMode();
                // The device-reported mode becomes keyboardData.Mode, the value that
                // CheckSameKeyboard compares before any later write.
                if (keyboardMode == null)
                {
                    logger.Info("Can't get the mode.");
                    return null;
                }
                keyboardData.Mode = (KeyboardMode)keyboardMode;

                logger.Info("Keyboard Information : " + keyboardData.ToString());
                return keyboardData;
            }
            catch (Exception ex)
            {
                logger.ErrorByException(ex);
                return null;
            }
            finally
            {
                // Close is sent even after a failed exchange, and its result is ignored.
                // Exceptions from the body are caught above, logged and turned into null.
                NotifyApplicationState(ApplicationState.Close);
                Disconnect();
            }
        }

        /// <summary>
        /// Firmup.
        /// </summary>
        /// <param name="firmData"></param>
        /// <param name="keyboardData"></param>
        /// <returns></returns>
        public async Task<WriteToSYROVOResult> Firmup(FirmData firmData, KeyboardData keyboardData)
        {
            // In manual-keyboard mode this only waits ten seconds and reports success.
            if (appConfigData.isUsingManualKeyboard)
            {
                await Task.Delay(10000);
                return WriteToSYROVOResult.Success;
            }

            // The update uses three connections. The first checks the keyboard and switches it to
            // update mode, the second sends start, data and end, and the third only confirms that
            // the keyboard can be connected again. No Close notification is sent in this method.
            if (Connect() == false)
            {
                logger.Info("Can't connect any keyboards.");
                return WriteToSYROVOResult.CommunicationError;
            }
            try
            {
                logger.Info("Firmup Start");

                if (NotifyApplicationState(ApplicationState.Open) == false)
                {
                    logger.Info("Can't notify Open Status.");
                    return WriteToSYROVOResult.CommunicationError;
                }
                // The update is refused unless the serial, mode and DIP switches still match
                // keyboardData, and the mismatch result is passed back unchanged.
                var ret = CheckSameKeyboard(keyboardData);
                if (ret != WriteToSYROVOResult.Success)
                {
                    logger.Error("Connection Error or CheckSameKeyboard Error");
                    return ret;
                }
                if (FirmupModeChange() == false)
                {
                    logger.Info("Can't move to firmup state.");
                    return WriteToSYROVOResult.CommunicationError;
                }
            }
            finally
            {
                Disconnect();
            }

            // The ten one-second waits publish progress 0 to 9 while the device changes state, and
            // FirmupSend then continues from 10.
            for (int count = 0; count < 10; count++)
            {
                eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(count));
                await Task.Delay(1000);
            }
            if (Connect() == false)
            {
                logger.Info("Can't connect");
                return WriteToSYROVOResult.CommunicationError;
            }
            try
            {
                if (FirmupStart(firmData.FirmSize, firmData.CRC) == false)
                {
                    logger.Info("Can't start firmup.");
                    return WriteToSYROVOResult.CommunicationError;
                }

                // FirmSize is used as the byte count, so FirmRawData must hold at least FirmSize
                // bytes for every chunk to be filled.
                var ret = await FirmupSend(firmData.FirmSize, firmData.FirmRawData);
                if (ret == false)
                {
                    logger.Info("Can't send firmdata.");
                    return WriteToSYROVOResult.CommunicationError;
                }

                if (FirmupEnd() == false)
                {
                    logger.Info("Can't end firmup.");
                    return WriteToSYROVOResult.CommunicationError;
                }
            }
            finally
            {
                Disconnect();
            }

            // Progress 90 to 99 is published during the second wait. No value of 100 is published
            // here.
            for (int count = 0; count < 10; count++)
            {
                eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(count + 90));
                await Task.Delay(1000);
            }

            // A successful reconnect is the only check of the finished update. Success is returned
            // after disconnecting again.
            if (Connect() == false)
            {
                logger.Info("Can't reconnect the keyboard.");
                return WriteToSYROVOResult.CommunicationError;
            }
            logger.Info("OK");
            Disconnect();
            return WriteToSYROVOResult.Success;
        }

        /// <summary>
        /// Write all information in keymaptool to SYROVO.
        /// </summary>
        /// <param name="keymapData"></param>
        /// <param name="keyboardData"></param>
        /// <returns></returns>
        public async Task<WriteToSYROVOResult> WriteAllKeymaps(WriteToKeyboardData keymapData, KeyboardData keyboardData, bool isNeedToWriteSleepSetting, bool isShortCutEnable)
        {
            // In manual-keyboard mode this only stores the new keymap in keyboardData and reports
            // success.
            if (appConfigData.isUsingManualKeyboard)
            {
                keyboardData.Keymap = new KeymapData(keymapData.keymap);
                return WriteToSYROVOResult.Success;
            }

            if (Connect() == false)
            {
                logger.Info("Can't connect any keyboards.");
                return WriteToSYROVOResult.CommunicationError;
            }
            try
            {
                logger.Info("WriteKeymap Start");

                if (NotifyApplicationState(ApplicationState.Open) == false)
                {
                    logger.Info("Can't notify Open Status.");
                    return WriteToSYROVOResult.CommunicationError;
                }
                // Runs before any write, so nothing is written to a keyboard whose serial, mode or
                // DIP switches differ from keyboardData.
                var ret = CheckSameKeyboard(keyboardData);
                if (ret != WriteToSYROVOResult.Success)
                {
                    logger.Error("Connection Error or CheckSameKeyboard Error");
                    return ret;
                }
                // The mode for writing comes from keyboardLibrary, using the stored type number
                // and DIP switches that CheckSameKeyboard has just confirmed against the device.
                KeyboardMode? mode = keyboardLibrary.GetKeyboardMode(keyboardData.TypeNumber, keyboardData.DipSwitch);
                if (mode == null)
                {
                    logger.Error("Can't get keyboard mode.");
                    return WriteToSYROVOResult.CommunicationError;
                }
                // The sleep setting is written only when requested, but on success
                // keyboardData.SleepSetting is updated from keymapData either way.
                if (isNeedToWriteSleepSetting)
                {
                    if (SetSleepSettingInformation(keymapData.SleepSetting) == false)
                    {
                        logger.Error("Can't set sleepinformation");
                        return WriteToSYROVOResult.CommunicationError;
                    }
                }
                // The device receives, in order: Normal low bytes, Normal high bytes if
                // isShortCutEnable, WithFn low bytes, WithFn high bytes if enabled, then
                // ConfirmKeymap and ResetDIPSW. Any failure stops at once with CommunicationError,
                // and packets sent before it stay sent.
                if (await SetKeymap((KeyboardMode)mode, KeymapFnKey.Normal, keymapData.keymap.Normal) == false)
                {
                    logger.Error("Can't set keymap (normal)");
                    return WriteToSYROVOResult.CommunicationError;
                }
                if (isShortCutEnable)
                {
                    if (await SetKeymapShortCutPart((KeyboardMode)mode, KeymapFnKey.Normal, keymapData.keymap.Normal) == false)
                    {
                        logger.Error("Can't set the shortcutpart of keymap (normal)");
                        return WriteToSYROVOResult.CommunicationError;
                    }
                }
                if (await SetKeymap((KeyboardMode)mode, KeymapFnKey.WithFn, keymapData.keymap.WithFn) == false)
                {
                    logger.Error("Can't set keymap (withfn)");
                    return WriteToSYROVOResult.CommunicationError;
                }
                if (isShortCutEnable)
                {
                    if (await SetKeymapShortCutPart((KeyboardMode)mode, KeymapFnKey.WithFn, keymapData.keymap.WithFn) == false)
                    {
                        logger.Error("Can't setthe shortcutpart of  keymap (withfn)");
                        return WriteToSYROVOResult.CommunicationError;
                    }
                }
                if (ConfirmKeymap() == false)
                {
                    logger.Error("Can't confirm.");
                    return WriteToSYROVOResult.CommunicationError;
                }

                // Following procedure is necessary to apply change about keymaps
                if (ResetDIPSW((KeyboardMode)mode) == false)
                {
                    logger.Error("Can't reset dipsw.");
                    return WriteToSYROVOResult.CommunicationError;
                }

                logger.Info("OK");
                // keyboardData changes only after every command has succeeded, so after a failure
                // it still describes the previous keymap.
                keyboardData.Keymap = new KeymapData(keymapData.keymap);
                keyboardData.SleepSetting = keymapData.SleepSetting;
                return WriteToSYROVOResult.Success;
            }
            finally
            {
                // Close and disconnect run on every exit after Connect, including the mismatch
                // returns.
                NotifyApplicationState(ApplicationState.Close);
                Disconnect();
            }
        }

        /// <summary>
        /// Firmup Boot program.
        /// </summary>
        /// <param name="firmData"></param>
        /// <param name="keyboardData"></param>
        /// <returns></returns>
        public async Task<WriteToSYROVOResult> BootFirmup(FirmData firmData, KeyboardData keyboardData)
        {
            // Follows the same three-connection sequence as Firmup with boot-program commands 0xE4
            // to 0xE7, but has no manual-keyboard shortcut and no CheckSameKeyboard step. The
            // numbered Info lines trace each step in the log.
            logger.Info("BootFirmup Start");
            if (Connect() == false)
            {
                logger.Info("Can't connect any keyboards.");
                return WriteToSYROVOResult.CommunicationError;
            }
            logger.Info("[BootFirmup] 1");
            try
            {
                if (NotifyApplicationState(ApplicationState.Open) == false)
                {
                    logger.Info("Can't notify Open Status.");
                    return WriteToSYROVOResult.CommunicationError;
                }
                logger.Info("[BootFirmup] 2");

                if (UpdateBootModeChange() == false)
                {
                    logger.Info("Can't move to bootfirmup state.");
                    return WriteToSYROVOResult.CommunicationError;
                }
                logger.Info("[BootFirmup] 3");
            }
            finally
            {
                logger.Info("[BootFirmup] 4");
                Disconnect();
                logger.Info("[BootFirmup] 5");
            }

            // Progress 0 to 9 is published during the first ten-second wait, and UpdateBootSend
            // then continues from 10.
            for (int count = 0; count < 10; count++)
            {
                eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(count));
                await Task.Delay(1000);
            }
            logger.Info("[BootFirmup] 6");

            if (Connect() == false)
            {
                logger.Info("Can't connect");
                return WriteToSYROVOResult.CommunicationError;
            }
            try
            {
                logger.Info("[BootFirmup] 7");

                if (UpdateBootStart(firmData.FirmSize, firmData.CRC) == false)
                {
                    logger.Error("Can't start bootfirmup.");
                    return WriteToSYROVOResult.CommunicationError;
                }
                logger.Info("[BootFirmup] 8");

                var ret = await UpdateBootSend(firmData.FirmSize, firmData.FirmRawData);
                if (ret == false)
                {
                    logger.Error("Can't send firmdata.");
                    return WriteToSYROVOResult.CommunicationError;
                }
                logger.Info("[BootFirmup] 9");

                if (UpdateBootEnd() == false)
                {
                    logger.Error("Can't end bootfirmup.");
                    return WriteToSYROVOResult.CommunicationError;
                }
            }
            finally
            {
                logger.Info("[BootFirmup] 10");

                // Calls driver.Disconnect directly; Disconnect wraps the same call.
                driver.Disconnect();
                logger.Info("[BootFirmup] 11");

            }

            for (int count = 0; count < 10; count++)
            {
                eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(count + 90));
                await Task.Delay(1000);
            }
            logger.Info("[BootFirmup] 12");
            // A successful reconnect after the second wait is reported as success.
            if (Connect() == false)
            {
                logger.Info("Can't reconnect the keyboard.");
                return WriteToSYROVOResult.CommunicationError;
            }
            logger.Info("OK");
            Disconnect();
            return WriteToSYROVOResult.Success;
        }

        /// <summary>
        /// Get firmware image comming from  SYROVO
        /// </summary>
        /// <returns></returns>
        public async Task<List<byte[]>> GetFirmware()
        {
            // Connects, sends Open and returns the chunk list from GetFirmwareCommand, or null if
            // either step fails. The finally block disconnects without sending a Close
            // notification.
            logger.Info("GetFirmware Start");
            if (Connect() == false)
            {
                logger.Info("Can't connect any keyboards.");
                return null;
            }
            try
            {
                if (NotifyApplicationState(ApplicationState.Open) == false)
                {
                    logger.Info("Can't notify Open Status.");
                    return null;
                }
                var response = await GetFirmwareCommand();
                if (response == null)
                {
                    logger.Info("Can't get firmdata.");
                    return null;
                }
                return response;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Change the code of physical key to SYROVO SPECIAL code.
        /// </summary>
        /// <param name="keyboardData"></param>
        /// <param name="typeNumber"></param>
        /// <param name="dipSwitch"></param>
        public async void ChangeLeftFnKeyCode(KeyboardData keyboardData, string typeNumber, bool[] dipSwitch)
        {
            // Because this method is async void, the caller cannot await it or see its outcome; a
            // successful write is only logged.
            var keymapData = new WriteToKeyboardData(keyboardData.Keymap, keyboardData.SleepSetting);

            var target = keyboardLibrary.GetLeftFnKeyNumber(typeNumber, dipSwitch);
            // A target of 0 or below leaves the keyboard unchanged, so index 0 is never rewritten.
            if (target > 0)
            {
                // Sets both the Normal and WithFn entries of that key to 2, then writes all
                // keymaps without the sleep setting and without high bytes. WriteAllKeymaps still
                // checks the keyboard first and, on success, replaces keyboardData.Keymap.
                keymapData.keymap.Normal[target] = keymapData.keymap.WithFn[target] = 2;
                var ret = await WriteAllKeymaps(keymapData, keyboardData, false, false);
                if (ret == WriteToSYROVOResult.Success)
                {
                    logger.Info("LeftFnKeyCode Updated 0x01->0x02");
                }
            }
        }
    }
}

using HidSharp;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace DravoTo.Models
{
    /// <summary>
    /// USB HID通信 (HidSharp)
    /// One report is ConstDefinition.BufferSizeUSB bytes. The device uses no report ids, so a 0 is
    /// put before each report sent and taken off each report received.
    /// </summary>
    public class USBDriver : IUSBDriver
    {
        /// <summary>
        /// 接続中のデバイスのストリーム
        /// </summary>
        private HidStream stream;

        /// <summary>
        /// 接続中のデバイスのプロダクトID (未接続は-1)
        /// </summary>
        public short ConnectedProductId { get; private set; } = -1;

        public bool IsConnected
        {
            get { return this.stream != null; }
        }

        /// <summary>
        /// Opens the first HID device with the vendor id, one of the product ids and a device path
        /// the pattern matches (ignoring case); a keyboard shows one device per interface, and the
        /// pattern picks the interface that takes the commands.
        /// </summary>
        public bool Connect(int vendorId, int[] productIds, string pattern)
        {
            Disconnect();

            HidDevice device = DeviceList.Local.GetHidDevices(vendorId).FirstOrDefault(
                (d) => productIds.Contains(d.ProductID) && Regex.IsMatch(d.DevicePath, pattern, RegexOptions.IgnoreCase));
            if (device == null)
            {
                return false;
            }
            HidStream opened;
            if (!device.TryOpen(out opened))
            {
                return false;
            }
            this.stream = opened;
            this.ConnectedProductId = (short)device.ProductID;
            return true;
        }

        public void Disconnect()
        {
            if (this.stream != null)
            {
                this.stream.Dispose();
                this.stream = null;
            }
            this.ConnectedProductId = -1;
        }

        /// <summary>
        /// Writes one report; returns the number of data bytes written, or -1 when the device is
        /// gone or none is open. A timeout throws TimeoutException.
        /// </summary>
        public int Send(byte[] sendData, int timeout)
        {
            if (this.stream == null)
            {
                return -1;
            }
            byte[] report = new byte[this.stream.Device.GetMaxOutputReportLength()];
            Array.Copy(sendData, 0, report, 1, Math.Min(sendData.Length, report.Length - 1));
            try
            {
                this.stream.WriteTimeout = timeout;
                this.stream.Write(report);
            }
            catch (IOException)
            {
                return -1;
            }
            return sendData.Length;
        }

        /// <summary>
        /// Reads one report of ConstDefinition.BufferSizeUSB bytes; returns null when the device is
        /// gone or none is open. A timeout throws TimeoutException.
        /// </summary>
        public byte[] Receive(int timeout)
        {
            if (this.stream == null)
            {
                return null;
            }
            byte[] report;
            try
            {
                this.stream.ReadTimeout = timeout;
                report = this.stream.Read();
            }
            catch (IOException)
            {
                return null;
            }
            byte[] receivedData = new byte[ConstDefinition.BufferSizeUSB];
            Array.Copy(report, 1, receivedData, 0, Math.Min(receivedData.Length, report.Length - 1));
            return receivedData;
        }
    }
}

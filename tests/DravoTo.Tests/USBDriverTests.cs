using DravoTo.Models;
using Xunit;

namespace DravoTo.Tests
{
    /// <summary>
    /// The USB HID driver once the keyboard is gone: KeyboardDriver disconnects on a failed send
    /// and still sends its Close notice, which must fail as a lost link and not end the program.
    /// </summary>
    public class USBDriverTests
    {
        [Fact]
        public void SendAndReceive_WithNoDeviceOpen_ReportTheLostLink()
        {
            var driver = new USBDriver();
            driver.Disconnect();

            Assert.Equal(-1, driver.Send(new byte[ConstDefinition.BufferSizeUSB], 100));
            Assert.Null(driver.Receive(100));
        }
    }
}

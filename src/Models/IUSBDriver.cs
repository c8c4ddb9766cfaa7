/*
 * USB link contract: connect by vendor id, candidate product ids and a pattern, then send and
 * receive byte buffers with timeouts.
 */
namespace DravoTo.Models
{
    public interface IUSBDriver
    {
        bool IsConnected { get; }
        bool Connect(int vendorId, int[] productIds, string pattern);
        void Disconnect();
        int Send(byte[] sendData, int timeout);
        byte[] Receive(int timeout);
        short ConnectedProductId { get; }
    }
}

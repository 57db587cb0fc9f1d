/*
 * Numbers the connection states, including separate RFC and TCP stages, and the service start/stop
 * states.
 */
namespace Rfc1006LibNet.Advanced
{
    public enum Rfc1006Status
    {
        ConnectionClosed = 0, ConnectionClosing = 1, Connected = 2, Connecting = 3, Disconnected = 4, Disconnecting = 5, Opened = 6, Opening = 7, RfcConnecting = 8,
        /// <summary>
        /// The values 12 to 15 are undefined, so the start/stop states begin at 16.
        /// </summary>
        RfcConnected = 9, TcpConnecting = 10, TcpConnected = 11, Starting = 16, Started = 17, Stopping = 18, Stopped = 19
    }
}

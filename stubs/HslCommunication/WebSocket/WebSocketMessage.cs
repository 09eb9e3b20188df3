// Stand-in for HslCommunication.WebSocket.WebSocketMessage (no registry serves
// HslCommunication): only what W.Client reads (websocket.xaml.cs).
namespace HslCommunication.WebSocket
{
    /// <summary>
    /// One message a client sent: for a text message, the UTF-8 bytes of the text.
    /// </summary>
    public class WebSocketMessage
    {
        private readonly byte[] payload;

        internal WebSocketMessage(byte[] payload)
        {
            this.payload = payload;
        }

        public byte[] Payload
        {
            get { return payload; }
        }
    }
}

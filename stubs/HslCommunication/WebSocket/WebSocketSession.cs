// Stand-in for HslCommunication.WebSocket.WebSocketSession (no registry serves
// HslCommunication): only what W.Client reads (websocket.xaml.cs), over websocket-sharp.
//
// How a session becomes a question-answer session (a decision of this stand-in): the client
// says so in the URL it connects to, with the query parameter qa=true (the value is not
// case-sensitive), e.g. ws://host:1883/?qa=true. Any other connection, with no qa parameter
// or another value, is an ordinary session. A query parameter rather than a header, because
// a browser's WebSocket can set no headers.
namespace HslCommunication.WebSocket
{
    /// <summary>
    /// One connected client of the WebSocketServer.
    /// </summary>
    public class WebSocketSession
    {
        private readonly SessionBehavior connection;
        private readonly bool isQASession;

        internal WebSocketSession(SessionBehavior connection, bool isQASession)
        {
            this.connection = connection;
            this.isQASession = isQASession;
        }

        /// <summary>
        /// True when the client connected with qa=true in its URL's query string.
        /// </summary>
        public bool IsQASession
        {
            get { return isQASession; }
        }

        internal void Send(string payload)
        {
            connection.SendText(payload);
        }
    }
}

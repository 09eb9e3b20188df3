// Part of the stand-in for HslCommunication's WebSocket server (no registry serves
// HslCommunication): the websocket-sharp handler behind each connected client.
using System;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace HslCommunication.WebSocket
{
    /// <summary>
    /// websocket-sharp makes one of these per connection and calls it as the client opens,
    /// sends and closes; it hands each event on to the owning WebSocketServer.
    /// </summary>
    internal class SessionBehavior : WebSocketBehavior
    {
        private WebSocketServer owner;
        private WebSocketSession session;

        internal void Attach(WebSocketServer owner)
        {
            this.owner = owner;
        }

        internal void SendText(string payload)
        {
            Send(payload);
        }

        protected override void OnOpen()
        {
            string qa = Context.QueryString["qa"];
            session = new WebSocketSession(this, string.Equals(qa, "true", StringComparison.OrdinalIgnoreCase));
            owner.Opened(session, Context.UserEndPoint + " (" + ID + ")");
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            owner.Received(session, new WebSocketMessage(e.RawData));
        }

        protected override void OnClose(CloseEventArgs e)
        {
            owner.Closed(ID);
        }

        protected override void OnError(ErrorEventArgs e)
        {
            owner.Failed(ID, e.Message);
        }
    }
}

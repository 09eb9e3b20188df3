// Stand-in for HslCommunication.WebSocket.WebSocketServer (no registry serves
// HslCommunication), over websocket-sharp (package WebSocketSharp-netstandard). Only the
// members W.Client calls (websocket.xaml.cs). Clients connect to ws://host:port/ (path "/");
// see WebSocketSession for how one asks to be a question-answer session.
using System;
using System.Net;
using HslCommunication.LogNet;

namespace HslCommunication.WebSocket
{
    /// <summary>
    /// A WebSocket server: it raises OnClientApplicationMessageReceive for every message a
    /// client sends, answers one client (SendClientPayload) or sends to all (PublishAllClientPayload).
    /// Events come on websocket-sharp's threads, not the caller's.
    /// </summary>
    public class WebSocketServer
    {
        private readonly object retainLock = new object();
        private WebSocketSharp.Server.WebSocketServer server;
        private string retained;

        public WebSocketServer()
        {
        }

        /// <summary>
        /// Raised when a client sends a message, with its session and the message.
        /// </summary>
        public event Action<WebSocketSession, WebSocketMessage> OnClientApplicationMessageReceive;

        /// <summary>
        /// When true, the server keeps the last payload sent with PublishAllClientPayload and
        /// sends it to each client as it connects. False at first.
        /// </summary>
        public bool IsTopicRetain { get; set; }

        /// <summary>
        /// Where the server logs starts, stops, connections and errors; null logs nothing.
        /// </summary>
        public ILogNet LogNet { get; set; }

        /// <summary>
        /// Starts listening on every local address at the port; throws if the port cannot be
        /// had (e.g. already in use) or the server is already started.
        /// </summary>
        public void ServerStart(int port)
        {
            if (server != null)
            {
                throw new InvalidOperationException("The WebSocket server is already started.");
            }
            WebSocketSharp.Server.WebSocketServer listener = new WebSocketSharp.Server.WebSocketServer(IPAddress.Any, port);
            listener.AddWebSocketService<SessionBehavior>("/", behavior => behavior.Attach(this));
            listener.Start();
            server = listener;
            Log(false, "WebSocket server listening on port " + port);
        }

        /// <summary>
        /// Sends the text to one client; nothing happens when the server is not started. Throws
        /// InvalidOperationException when that client has already disconnected.
        /// </summary>
        public void SendClientPayload(WebSocketSession session, string payload)
        {
            if (server == null || session == null)
            {
                return;
            }
            session.Send(payload);
        }

        /// <summary>
        /// Sends the text to every connected client (and keeps it when IsTopicRetain is true);
        /// nothing happens when the server is not started.
        /// </summary>
        public void PublishAllClientPayload(string payload)
        {
            WebSocketSharp.Server.WebSocketServer listener = server;
            if (listener == null)
            {
                return;
            }
            if (IsTopicRetain)
            {
                lock (retainLock)
                {
                    retained = payload;
                }
            }
            listener.WebSocketServices["/"].Sessions.Broadcast(payload);
        }

        /// <summary>
        /// Closes every connection and stops listening; the server can be started again.
        /// </summary>
        public void ServerClose()
        {
            WebSocketSharp.Server.WebSocketServer listener = server;
            if (listener == null)
            {
                return;
            }
            server = null;
            listener.Stop();
            Log(false, "WebSocket server stopped");
        }

        internal void Opened(WebSocketSession session, string client)
        {
            Log(false, "Client connected: " + client + (session.IsQASession ? ", question-answer session" : ""));
            string last;
            lock (retainLock)
            {
                last = IsTopicRetain ? retained : null;
            }
            if (last != null)
            {
                session.Send(last);
            }
        }

        internal void Received(WebSocketSession session, WebSocketMessage message)
        {
            Action<WebSocketSession, WebSocketMessage> handler = OnClientApplicationMessageReceive;
            if (handler == null)
            {
                return;
            }
            try
            {
                handler(session, message);
            }
            catch (Exception e)
            {
                Log(true, "Message handler failed: " + e);
            }
        }

        internal void Closed(string id)
        {
            Log(false, "Client disconnected: " + id);
        }

        internal void Failed(string id, string error)
        {
            Log(true, "Client " + id + ": " + error);
        }

        private void Log(bool isError, string text)
        {
            ILogNet log = LogNet;
            if (log == null)
            {
                return;
            }
            if (isError)
            {
                log.WriteError(text);
            }
            else
            {
                log.WriteInfo(text);
            }
        }
    }
}

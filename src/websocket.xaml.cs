/*
 * Runs a WebSocket server from three buttons: start creates and opens a server kept in wsServer,
 * send publishes the msg text to every client, and close shuts it down. Messages from
 * question-answer sessions are answered with their own text plus a random number.
 */
using HslCommunication.LogNet;
using HslCommunication.WebSocket;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace W.Client
{
    /// <summary>
    /// websocket.xaml 的交互逻辑
    /// </summary>
    public partial class websocket : Window
    {
        private WebSocketServer wsServer;
        public websocket()
        {
            InitializeComponent();
        }
        private void start_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A server started before is closed first, so its port is free and close acts on
                // the new one.
                wsServer?.ServerClose();
                wsServer = new HslCommunication.WebSocket.WebSocketServer();
                wsServer.OnClientApplicationMessageReceive += WebSocket_OnClientApplicationMessageReceive;
                wsServer.IsTopicRetain = true;
                // Any exception from creating, configuring or starting the server is caught below
                // and shown instead of thrown.
                wsServer.ServerStart(Int32.Parse("1883"));//1883
                wsServer.LogNet = new LogNetSingle("");
                MessageBox.Show("Start Success");
            }
            catch (Exception ec)
            {
                MessageBox.Show("Start Failed : " + ec.Message);
            }
        }
        private void WebSocket_OnClientApplicationMessageReceive(WebSocketSession session, WebSocketMessage message)
        {
            Random rd = new Random();
            // Only question-answer sessions get a reply; messages from other sessions are ignored
            // here.
            if (session.IsQASession)
            {
                // The payload is read as UTF-8 text and a number from 1000 to 9999 is appended, so
                // "ping" may come back as "ping4821".
                wsServer.SendClientPayload(session, System.Text.Encoding.UTF8.GetString(message.Payload) + rd.Next(1000, 10000));
            }
        }

        private void send_Click(object sender, RoutedEventArgs e)
        {
            // Send and close do nothing until start has created a server.
            if (wsServer == null) return;
            wsServer.PublishAllClientPayload(msg.Text);//发送到全部的 publish 信息
        }

        private void close_Click(object sender, RoutedEventArgs e)
        {
            if (wsServer == null) return;
            // wsServer stays assigned after closing, so a later start closes it again before
            // replacing it.
            wsServer.ServerClose();
        }
    }
}

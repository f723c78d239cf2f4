/*
 * Carries WDMessage objects from one process to desktop clients over a loopback TCP socket.
 * PipeServer.Start listens on Port, and a background thread adds each accepted connection's stream
 * to a shared list. SendMessage frames a message once, writes it to every listed stream and drops
 * any stream that fails. PipeClient connects to the same port, and its background thread reads
 * frames, deserializes them and raises MessageReceived on that thread, so handlers must marshal to
 * their UI themselves.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

namespace LibWatchdog
{
    /// <summary>
    /// Pushes each WDMessage to every connected desktop client. The pipe is a loopback TCP
    /// connection on the port named PipePort in the .config; each message is a length-prefixed
    /// serialized WDMessage.
    /// </summary>
    public class PipeServer
    {
        private static PipeServer _instance;
        /// <summary>
        /// Singleton accessor
        /// </summary>
        public static PipeServer Instance
        { get { return _instance; } set { _instance = value; } }

        internal static int Port
        {
            // An unset PipePort means 48600, and a value that is not an integer makes int.Parse
            // throw; server and client must read the same setting to meet.
            get { return int.Parse(ConfigurationManager.AppSettings["PipePort"] ?? "48600"); }
        }

        private TcpListener _listener;
        private List<Stream> _clients = new List<Stream>();

        public void Start()
        {
            _listener = new TcpListener(IPAddress.Loopback, Port);
            _listener.Start();
            Thread t = new Thread(acceptProc);
            t.IsBackground = true;
            t.Start();
        }

        private void acceptProc()
        {
            try
            {
                // The loop ends only when the listener is stopped, because AcceptTcpClient then
                // throws and the catch lets the thread exit quietly.
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    lock (_clients) { _clients.Add(client.GetStream()); }
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        public void SendMessage(WDMessage msg)
        {
            MemoryStream ms = new MemoryStream();
            new BinaryFormatter().Serialize(ms, msg);
            byte[] body = ms.ToArray();
            byte[] frame = new byte[4 + body.Length];
            // Each frame is four length bytes from BitConverter followed by the body, so a
            // 300-byte body gives a 304-byte frame whose first four bytes the client's ReadInt32
            // reads back as 300.
            BitConverter.GetBytes(body.Length).CopyTo(frame, 0);
            body.CopyTo(frame, 4);
            // Writing under the lock keeps frames from concurrent senders from interleaving on a
            // stream, and looping over a copy lets a failed stream be removed inside the loop.
            lock (_clients)
            {
                foreach (Stream s in _clients.ToArray())
                {
                    try { s.Write(frame, 0, frame.Length); }
                    catch (IOException) { s.Dispose(); _clients.Remove(s); }
                    catch (ObjectDisposedException) { _clients.Remove(s); }
                }
            }
        }

        public void Stop()
        {
            _listener.Stop();
            lock (_clients)
            {
                foreach (Stream s in _clients) { s.Dispose(); }
                _clients.Clear();
            }
        }
    }

    /// <summary>
    /// Reads the messages that PipeServer pushes and hands each to MessageReceived, on its own
    /// thread
    /// </summary>
    public class PipeClient
    {
        public delegate void MessageHandler(WDMessage msg);

        private static PipeClient _instance;
        /// <summary>
        /// Singleton accessor
        /// </summary>
        public static PipeClient Instance
        { get { return _instance; } set { _instance = value; } }

        public event MessageHandler MessageReceived;

        private TcpClient _client;
        private Thread _thread;

        public void Start()
        {
            _client = new TcpClient();
            _client.Connect(IPAddress.Loopback, PipeServer.Port);
            _thread = new Thread(readProc);
            _thread.IsBackground = true;
            _thread.Start();
        }

        private void readProc()
        {
            try
            {
                BinaryReader reader = new BinaryReader(_client.GetStream());
                BinaryFormatter formatter = new BinaryFormatter();
                while (true)
                {
                    // ReadInt32 yields the next body length; when the server closes the stream the
                    // read throws an IOException and the thread ends.
                    byte[] body = reader.ReadBytes(reader.ReadInt32());
                    WDMessage msg = (WDMessage)formatter.Deserialize(new MemoryStream(body));
                    if (MessageReceived != null) { MessageReceived(msg); }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        public void Shutdown(int timeoutMs)
        {
            // Closing the socket unblocks the pending read in readProc, so the join can finish
            // within the timeout.
            if (_client != null) { _client.Close(); }
            if (_thread != null) { _thread.Join(timeoutMs); }
        }
    }
}

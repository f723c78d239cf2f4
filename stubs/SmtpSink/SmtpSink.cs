// Stand-in for the administrator's mail server (AdminEmail's SMTP server): a minimal SMTP
// receiver on this machine that keeps every message it receives, in memory and, when run as a
// program, as a file in a folder. Usage: SmtpSink.exe [port] [folder]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs
{
    public class SmtpSink
    {
        private TcpListener _listener;
        private string _folder;
        public readonly List<string> Messages = new List<string>();

        public SmtpSink(int port, string folder)
        {
            _folder = folder;
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        public void Start()
        {
            _listener.Start();
            // Clients are served one at a time on the accept thread, so a second connection waits
            // until the first quits or closes.
            new Thread(() => { try { while (true) serve(_listener.AcceptTcpClient()); } catch (SocketException) { } })
            { IsBackground = true }.Start();
        }

        public void Stop() { _listener.Stop(); }

        private void serve(TcpClient client)
        {
            using (client)
            using (StreamReader r = new StreamReader(client.GetStream(), Encoding.ASCII))
            using (StreamWriter w = new StreamWriter(client.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                w.WriteLine("220 localhost SMTP sink");
                StringBuilder message = new StringBuilder();
                string line;
                while ((line = r.ReadLine()) != null)
                {
                    string cmd = line.ToUpperInvariant();
                    // Every command it does not handle, including HELO, EHLO, RSET and unknown
                    // ones, gets 250 OK, and no command order is checked. A real SMTP server does
                    // otherwise: it lists its extensions in answer to EHLO and rejects unknown or
                    // out-of-order commands.
                    if (cmd.StartsWith("MAIL FROM:") || cmd.StartsWith("RCPT TO:")) { message.AppendLine(line); w.WriteLine("250 OK"); }
                    else if (cmd == "DATA")
                    {
                        w.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                        while ((line = r.ReadLine()) != null && line != ".") message.AppendLine(line.StartsWith("..") ? line.Substring(1) : line);
                        keep(message.ToString());
                        message.Length = 0;
                        w.WriteLine("250 OK queued");
                    }
                    else if (cmd == "QUIT") { w.WriteLine("221 Bye"); break; }
                    else w.WriteLine("250 OK");
                }
            }
        }

        private void keep(string message)
        {
            lock (Messages) { Messages.Add(message); Monitor.PulseAll(Messages); }
            if (_folder != null)
            {
                Directory.CreateDirectory(_folder);
                File.WriteAllText(Path.Combine(_folder, DateTime.UtcNow.Ticks + ".eml"), message);
            }
        }

        /// <summary>
        /// Wait up to timeoutMs for the count of kept messages to reach count
        /// </summary>
        public bool WaitFor(int count, int timeoutMs)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (Messages)
            {
                while (Messages.Count < count)
                {
                    int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                    if (left <= 0 || !Monitor.Wait(Messages, left)) return Messages.Count >= count;
                }
            }
            return true;
        }

        public static void Main(string[] args)
        {
            SmtpSink sink = new SmtpSink(args.Length > 0 ? int.Parse(args[0]) : 2525, args.Length > 1 ? args[1] : "mail");
            sink.Start();
            Console.WriteLine("SMTP sink on 127.0.0.1:{0}, keeping mail in {1}; press Enter to stop", sink.Port, sink._folder);
            Console.ReadLine();
        }
    }
}

// Stand-in for the monitored network appliance (a device of one ProductTypeDefinition type). On one
// 127.0.0.x address it listens on the product's TCP ports, acts as its web gateway (an HTTP proxy that
// answers every request with a redirect to a block page carrying URL= and CAT=, as BlockPageTestpointThread
// expects) and answers the HA console protocol CMCP/1.0 on port 4800 as Watchdog.CMC, CMCTestpointThread
// and BlockPageTestpointThread speak it.
// Usage: Appliance.exe <address> <hostType, e.g. r3000> [gatewayPort (3128)] [backupAddress]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using LibWatchdog;

namespace Stubs
{
    public class Appliance
    {
        public const int ConsolePort = 4800;
        // The service runs on Mono/Linux and parses the console's answers with Environment.NewLine, "\n" there.
        private const string NL = "\n";

        /// <summary>A console request: the code after "CMCP/1.0 " and the body, trimmed.</summary>
        public class Request
        {
            public string Code;
            public string Body;
            public override string ToString() { return Code + " " + Body; }
        }

        private class HaTask { public string Node; public bool Failover; public int Polls; public bool Done; }

        private readonly IPAddress _address;
        private readonly HostType _type;
        private readonly Dictionary<int, TcpListener> _ports = new Dictionary<int, TcpListener>();
        private readonly Dictionary<string, HaTask> _tasks = new Dictionary<string, HaTask>();
        private readonly HashSet<string> _failedOver = new HashSet<string>();
        private TcpListener _gateway, _console;

        /// <summary>Console requests received, in order (lock it while reading).</summary>
        public readonly List<Request> Requests = new List<Request>();
        /// <summary>URLs requested through the web gateway, in order (lock it while reading).</summary>
        public readonly List<string> GatewayUrls = new List<string>();
        public string Address { get; private set; }
        public int GatewayPort { get; private set; }
        /// <summary>Answer of 2253; null or empty: "No Content".</summary>
        public string BackupAddress { get; set; }
        public string Version { get; set; } = "2.2.00";
        /// <summary>Host of the block page that the gateway redirects to; by default this appliance's address.</summary>
        public string BlockPageHost { get; set; }
        private const string Category = "Blocked";
        /// <summary>False: the gateway answers 200 OK with no redirect.</summary>
        public bool Blocking { get; set; } = true;
        /// <summary>A queued task answers "Task Queued" to this many 2403 polls, then "Task Complete".</summary>
        public int CompleteAfterPolls { get; set; } = 1;

        public Appliance(string address, HostType type)
        {
            Address = address;
            BlockPageHost = address;
            _address = IPAddress.Parse(address);
            _type = type;
        }

        public int[] OpenPorts { get { lock (_ports) return _ports.Keys.OrderBy(p => p).ToArray(); } }

        public void Start(int gatewayPort)
        {
            ProductTypeDefinition def = ProductTypeDefinition.GetByType(_type);
            for (int i = 0; i < def.SocketsLength(); i++) SetPortOpen(def.GetSocket(i).IpPort, true);
            GatewayPort = gatewayPort;
            _gateway = listen(gatewayPort, serveGateway);
            _console = listen(ConsolePort, serveConsole);
        }

        public void Stop()
        {
            lock (_ports) { foreach (TcpListener l in _ports.Values) l.Stop(); _ports.Clear(); }
            if (_gateway != null) _gateway.Stop();
            if (_console != null) _console.Stop();
            _gateway = _console = null;
        }

        /// <summary>Opens or closes one plain TCP port (accepts and closes connections).</summary>
        public void SetPortOpen(int port, bool open)
        {
            lock (_ports)
            {
                TcpListener l;
                if (_ports.TryGetValue(port, out l) == open) return;
                if (open) _ports[port] = listen(port, c => { });
                else { l.Stop(); _ports.Remove(port); }
            }
        }

        private TcpListener listen(int port, Action<TcpClient> serve)
        {
            TcpListener l = new TcpListener(_address, port);
            // so a port can be reopened while closed connections are still in TIME_WAIT
            l.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            l.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient c = l.AcceptTcpClient();
                        ThreadPool.QueueUserWorkItem(_ =>
                        {
                            try { using (c) serve(c); }
                            catch (IOException) { }
                            catch (SocketException) { }
                        });
                    }
                }
                catch (Exception) { } // the listener was stopped
            }) { IsBackground = true }.Start();
            return l;
        }

        private void serveGateway(TcpClient client)
        {
            NetworkStream s = client.GetStream();
            StreamReader r = new StreamReader(s, Encoding.ASCII);
            string first = r.ReadLine(), line, host = null;
            if (first == null) return;
            while (!string.IsNullOrEmpty(line = r.ReadLine()))
                if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) host = line.Substring(5).Trim();
            string[] parts = first.Split(' ');
            string url = parts.Length > 1 ? parts[1] : "/";
            if (url.StartsWith("/")) url = "http://" + host + url; // asked directly, not as a proxy
            lock (GatewayUrls) GatewayUrls.Add(url);
            string answer = Blocking
                ? "HTTP/1.1 302 Found\r\nLocation: " + string.Format(CultureInfo.InvariantCulture,
                    "http://{0}:81/cgi-bin/blockpage.cgi?URL={1}&CAT={2}", BlockPageHost, Uri.EscapeDataString(url), Category) + "\r\n"
                : "HTTP/1.1 200 OK\r\n";
            write(s, answer + "Content-Length: 0\r\nConnection: close\r\n\r\n");
        }

        private static readonly Regex BlankLine = new Regex("\r?\n\r?\n");
        private static readonly Regex ContentLength = new Regex(@"Content-Length:\s*(\d+)", RegexOptions.IgnoreCase);

        private void serveConsole(TcpClient client)
        {
            NetworkStream s = client.GetStream();
            s.ReadTimeout = 10000;
            string text = "";
            byte[] buf = new byte[4096];
            int n;
            // The client half-closes after its request; a request is also complete once its blank line and
            // Content-Length bytes of body are in (for clients that do not half-close).
            while (!complete(text) && (n = s.Read(buf, 0, buf.Length)) > 0) text += Encoding.ASCII.GetString(buf, 0, n);
            Match end = BlankLine.Match(text);
            string head = end.Success ? text.Substring(0, end.Index) : text;
            string body = end.Success ? text.Substring(end.Index + end.Length).Trim() : "";
            string first = head.Split('\n')[0].Trim();
            string code = first.StartsWith("CMCP/1.0 ") ? first.Substring(9).Trim() : first;
            lock (Requests) Requests.Add(new Request { Code = code, Body = body });
            write(s, answer(code, body));
        }

        private static bool complete(string text)
        {
            Match end = BlankLine.Match(text);
            if (!end.Success) return false;
            Match length = ContentLength.Match(text.Substring(0, end.Index));
            return text.Length - end.Index - end.Length >= (length.Success ? int.Parse(length.Groups[1].Value) : 0);
        }

        private string answer(string code, string body)
        {
            lock (_tasks)
            {
                HaTask task;
                switch (code)
                {
                    case "GVER": // getVersion takes the text after the last line break: no trailing one
                        return ok(Version);
                    case "2253": // get backups
                        return string.IsNullOrEmpty(BackupAddress) ? "CMCP/1.0 2 No Content" : ok(BackupAddress);
                    case "2401": // failover, body: node address
                    case "2402": // failback
                        string id;
                        do id = DateTime.Now.ToString("yyyyMMddHHmmss-ffffff", CultureInfo.InvariantCulture);
                        while (_tasks.ContainsKey(id));
                        _tasks[id] = new HaTask { Node = body, Failover = code == "2401" };
                        // parseTaskID takes the 21 characters before the final two-character line break
                        return "CMCP/1.0 60 Task Queued" + NL + "Content-Length: 23" + NL + NL + id + "\r\n";
                    case "2403": // task status, body: task id
                        if (!_tasks.TryGetValue(body, out task)) return "CMCP/1.0 105 Not Found";
                        if (!task.Done && task.Polls++ >= CompleteAfterPolls)
                        {
                            task.Done = true;
                            if (task.Failover) _failedOver.Add(task.Node); else _failedOver.Remove(task.Node);
                        }
                        return task.Done ? "CMCP/1.0 61 Task Complete" : "CMCP/1.0 60 Task Queued";
                    case "2405": // node status, body: node address
                        if (_tasks.Values.Any(t => !t.Done && t.Node == body)) return "CMCP/1.0 60 Task Queued";
                        return _failedOver.Contains(body) ? "CMCP/1.0 71 Failovered" : "CMCP/1.0 70 Failbacked";
                    default:
                        return "CMCP/1.0 101 Not Supported";
                }
            }
        }

        private static string ok(string content)
        {
            return "CMCP/1.0 0 OK" + NL + "Content-Length: " + content.Length + NL + NL + content;
        }

        private static void write(Stream s, string text)
        {
            byte[] data = Encoding.ASCII.GetBytes(text);
            s.Write(data, 0, data.Length);
        }

        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Appliance.exe <address> <hostType, e.g. r3000> [gatewayPort] [backupAddress]");
                Environment.Exit(2);
            }
            Appliance a = new Appliance(args[0], (HostType)Enum.Parse(typeof(HostType), args[1], true));
            if (args.Length > 3) a.BackupAddress = args[3];
            a.Start(args.Length > 2 ? int.Parse(args[2]) : 3128);
            Console.WriteLine("Appliance {0} ({1}): TCP ports {2}; web gateway {0}:{3}; console {0}:{4}; backup {5}",
                a.Address, a._type, string.Join(", ", a.OpenPorts), a.GatewayPort, ConsolePort, a.BackupAddress ?? "none");
            Console.WriteLine("Enter a line or close stdin to stop");
            DateTime started = DateTime.UtcNow;
            // No stdin at all (ReadLine returns null at once): keep running.
            if (Console.ReadLine() == null && DateTime.UtcNow - started < TimeSpan.FromSeconds(1)) Thread.Sleep(Timeout.Infinite);
            a.Stop();
        }
    }
}

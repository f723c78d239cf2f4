using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace LibWatchdog
{
    /// <summary>
    /// TCP probe: connects to host:port, optionally sends a request and reads the whole response
    /// </summary>
    public class TcpConnect : IDisposable
    {
        private const int TimeoutMs = 10000;
        private string _host;
        private int _port;
        private TcpClient _client;

        public TcpConnect(string host, int port)
        {
            _host = host;
            _port = port;
        }

        /// <summary>
        /// Connect; null on success, else the error text
        /// </summary>
        public string Connect()
        {
            try
            {
                _client = new TcpClient();
                IAsyncResult ar = _client.BeginConnect(_host, _port, null, null);
                if (!ar.AsyncWaitHandle.WaitOne(TimeoutMs))
                {
                    _client.Close();
                    return string.Format("{0}:{1} connect timed out", _host, _port);
                }
                _client.EndConnect(ar);
                return null;
            }
            catch (SocketException x)
            {
                return x.ErrorCode + " " + x.Message;
            }
            catch (Exception x)
            {
                return x.Message;
            }
        }

        /// <summary>
        /// Connect, send the request and return the whole response, or the error text
        /// </summary>
        public string Connect(string request)
        {
            string error = Connect();
            if (error != null) { return error; }
            try
            {
                NetworkStream stream = _client.GetStream();
                stream.ReadTimeout = TimeoutMs;
                byte[] data = Encoding.ASCII.GetBytes(request);
                stream.Write(data, 0, data.Length);
                _client.Client.Shutdown(SocketShutdown.Send);
                using (StreamReader reader = new StreamReader(stream, Encoding.ASCII))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception x)
            {
                SocketException sx = x.InnerException as SocketException;
                return sx != null ? sx.ErrorCode + " " + sx.Message : x.Message;
            }
        }

        public void Dispose()
        {
            if (_client != null) { _client.Close(); _client = null; }
        }
    }

    /// <summary>
    /// Address helpers
    /// </summary>
    public class IP_Help
    {
        /// <summary>
        /// True when both names resolve to a common address
        /// </summary>
        public bool IsSameHost(string a, string b)
        {
            foreach (System.Net.IPAddress x in System.Net.Dns.GetHostAddresses(a))
            {
                if (Array.IndexOf(System.Net.Dns.GetHostAddresses(b), x) >= 0) { return true; }
            }
            return false;
        }
    }
}

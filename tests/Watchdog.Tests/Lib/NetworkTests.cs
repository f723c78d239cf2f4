/*
 * Checks three parts of the library's networking on the loopback interface. TcpConnect must read a
 * reply that arrives in two parts and must fail on a closed port. IP_Help must compare host names
 * by address. Pulse must call a registered handler on a timer, passing the time since the handler
 * last returned true.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LibWatchdog;
using Xunit;

namespace Watchdog.Tests.Lib
{
    public class NetworkTests
    {
        [Fact]
        public void TcpConnectReportsOpenClosedAndTheWholeResponse()
        {
            // Port 0 lets the system pick a free port. It is read back so that the client and the
            // later closed-port check use the same number.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            string request = null;
            Thread server = new Thread(() =>
            {
                using (Socket s = listener.AcceptSocket())
                {
                    byte[] buf = new byte[256];
                    int n = s.Receive(buf);
                    request = Encoding.ASCII.GetString(buf, 0, n);
                    s.Send(Encoding.ASCII.GetBytes("CMCP/1.0 0 OK\r\n"));
                    // The pause splits the reply across two sends, so the assertion shows that
                    // Connect reads past the first chunk rather than returning it alone.
                    Thread.Sleep(100);
                    s.Send(Encoding.ASCII.GetBytes("Content-Length: 4\r\n\r\n2.2\n"));
                }
            });
            server.Start();
            TcpConnect conn = new TcpConnect("127.0.0.1", port);
            Assert.Equal("CMCP/1.0 0 OK\r\nContent-Length: 4\r\n\r\n2.2\n", conn.Connect("CMCP/1.0 GVER\r\n\r\n"));
            conn.Dispose();
            server.Join();
            Assert.Equal("CMCP/1.0 GVER\r\n\r\n", request);
            listener.Stop();

            // The listener has stopped, so this port now refuses connections. Connect with no
            // request still returns non-null text, and with a request it returns text starting
            // with a numeric code.
            TcpConnect closed = new TcpConnect("127.0.0.1", port);
            Assert.NotNull(closed.Connect());
            Assert.StartsWith("10061", closed.Connect("x"));
            closed.Dispose();
        }

        [Fact]
        public void SameHostMeansACommonAddress()
        {
            IP_Help help = new IP_Help();
            Assert.True(help.IsSameHost("localhost", "127.0.0.1"));
            Assert.False(help.IsSameHost("127.0.0.1", "127.0.0.2"));
        }

        [Fact]
        public void PulseGivesEachHandlerTheTimeSinceItLastActed()
        {
            TestDb.Open();
            Pulse pulse = new Pulse();
            int calls = 0, acted = 0, lastElapsed = 0;
            pulse.Register((state, elapsed) =>
            {
                calls++;
                lastElapsed = elapsed;
                // Returning false means the handler did not act, so elapsed keeps growing from its
                // last action, while true resets it. With 50 ms ticks, this gives one action
                // roughly every 200 to 250 ms, which over 900 ms lands between 2 and 5.
                if (elapsed < 200) return false;
                acted++;
                return true;
            }, null);
            pulse.StartThread(50);
            Thread.Sleep(900);
            pulse.StopThread(1000);
            Assert.True(calls >= 8);
            Assert.InRange(acted, 2, 5);
            Assert.True(lastElapsed < 300);
        }
    }
}

/*
 * Runs the listener's Start loop on a background thread and drives it over loopback port 12013. A
 * lone client stays open, a second connection makes the listener close the first, and after Exit
 * the thread must end within five seconds.
 */
using System.Net.Sockets;
using System.Threading;
using EvlaZo.BackgroundListener;
using Xunit;

namespace EvlaZo.Tests
{
    public class BackgroundTCPListienerTests
    {
        [Fact]
        public void KeepsOnlyTheNewestConnectionAndStopsOnExit()
        {
            var listener = new BackgroundTCPListiener();
            var thread = new Thread(listener.Start) { IsBackground = true };
            thread.Start();
            try
            {
                using (TcpClient first = Connect())
                {
                    // A single client stays open: nothing to read, not even the end of the stream.
                    Thread.Sleep(1000);
                    Assert.False(first.Client.Poll(0, SelectMode.SelectRead));
                    using (TcpClient second = Connect())
                    {
                        // Bounds the read so an unclosed first socket fails the test instead of
                        // hanging; a 0-byte read means the listener closed it.
                        first.Client.ReceiveTimeout = 5000;
                        // The listener closes the older socket once the newer one is accepted.
                        Assert.Equal(0, first.GetStream().Read(new byte[1], 0, 1));
                        Assert.False(second.Client.Poll(0, SelectMode.SelectRead));
                    }
                }
            }
            finally
            {
                listener.Exit();
            }
            Assert.True(thread.Join(5000));
        }

        private static TcpClient Connect()
        {
            // Retries until the listener accepts: the first 50 failures wait 100 ms each, and the
            // 51st throws.
            for (int i = 0; ; i++)
            {
                try { return new TcpClient("127.0.0.1", 12013); }
                catch (SocketException) when (i < 50) { Thread.Sleep(100); }
            }
        }
    }
}

/*
 * Covers small helpers. It checks that the double-buffering extensions turn on Control's protected
 * DoubleBuffered flag, and that AES256Cipher round-trips text. It tests RESTfulUtilities.GET
 * against a throwaway HttpListener, then the string cutting, number verification and hyphen
 * formatting extensions.
 */
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using WaitingSystem.Cryptography;
using Xunit;

namespace WaitingEXE.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void DoubleBufferedTurnsOn()
        {
            // DoubleBuffered is not public on Control, so it is read through reflection after each
            // extension call.
            PropertyInfo doubleBuffered = typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            Panel panel = new Panel();
            panel.SetDoubleBuffered(true);
            Assert.True((bool)doubleBuffered.GetValue(panel));
            DataGridView grid = new DataGridView();
            grid.DoubleBuffered(true);
            Assert.True((bool)doubleBuffered.GetValue(grid));
        }

        [Fact]
        public void CipherRoundTrip()
        {
            AES256Cipher cipher = new AES256Cipher();
            string encrypted = cipher.Encrypt("대기 010-1234-5678");
            // The ciphertext must differ from the input and decrypt back to it with the same
            // cipher instance.
            Assert.NotEqual("대기 010-1234-5678", encrypted);
            Assert.Equal("대기 010-1234-5678", cipher.Decrypt(encrypted));
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free port; the listener is stopped at once so nothing
            // answers the first GET.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void RestfulGet()
        {
            string url = $"http://127.0.0.1:{FreePort()}/";
            // With nothing listening, GET returns BadGateway instead of throwing.
            Assert.Equal(HttpStatusCode.BadGateway, RESTfulUtilities.GET(url + "ok"));

            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                Task.Run(() =>
                {
                    while (listener.IsListening)
                    {
                        HttpListenerContext context = listener.GetContext();
                        byte[] body = Encoding.UTF8.GetBytes("{\"res_code\":\"0000\",\"res_msg\":\"OK\"}");
                        // The server answers /ok with 200 and every other path with 404, always
                        // with the same JSON body, and GET returns that status.
                        context.Response.StatusCode = context.Request.Url.AbsolutePath == "/ok" ? 200 : 404;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });
                Assert.Equal(HttpStatusCode.OK, RESTfulUtilities.GET(url + "ok"));
                Assert.Equal(HttpStatusCode.NotFound, RESTfulUtilities.GET(url + "missing"));
            }
        }

        [Fact]
        public void StringCutsPastTheEnd()
        {
            // Left and Right with a count past the length return the whole string. Mid(2, 5) gives
            // "bc", so its start is 1-based, and a start past the end gives an empty string.
            Assert.Equal("abc", "abc".Left(5));
            Assert.Equal("abc", "abc".Right(5));
            Assert.Equal("bc", "abc".Mid(2, 5));
            Assert.Equal("", "abc".Mid(6, 1));
        }

        [Fact]
        public void StringVerifiesNumbers()
        {
            // In each pair only the last digit differs, so these cases test the check digit alone.
            Assert.True("1234567891".isVerifyMerchant());
            Assert.False("1234567890".isVerifyMerchant());
            Assert.True("9001011234568".isVerifyIdentifier());
            Assert.False("9001011234567".isVerifyIdentifier());
        }

        [Theory]
        [InlineData("15881234", "1588-1234")]
        [InlineData("021234567", "02-123-4567")]
        [InlineData("0111234567", "011-123-4567")]
        [InlineData("0212345678", "02-1234-5678")]
        [InlineData("0311234567", "031-123-4567")]
        [InlineData("01012345678", "010-1234-5678")]
        public void StringAddsHyphens(string number, string expected)
        {
            // The grouping depends on prefix and length: eight digits split 4-4, a two-digit area
            // prefix gives 2-3-4 or 2-4-4, other prefixes give 3-3-4 for ten digits, and eleven
            // digits give 3-4-4.
            Assert.Equal(expected, number.AddHyphen());
        }
    }
}

/*
 * Checks the update check against a local HTTP server that serves a single version document, then
 * checks TrimWords on edge cases.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using TestDox.Core.Utility;
using Xunit;

namespace TestDox.Tests
{
    public class UtilityTests
    {
        [Theory]
        [InlineData(1, true)]
        [InlineData(0, false)]
        public void Update_check_reports_a_build_newer_than_the_entry_program_from_its_version_file(int newer, bool reported)
        {
            int build = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).FileBuildPart + newer;
            // Binding to port 0 lets the system pick a free port, which is released and then
            // reused for the HttpListener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            var served = Task.Run(() =>
            {
                var context = server.GetContext();
                // The served current build is the entry assembly's build plus newer.
                byte[] body = Encoding.UTF8.GetBytes("<versions><product><checkMajor>1</checkMajor><checkProductName>TestDox</checkProductName><currentBuild>" + build + "</currentBuild><message>Build " + build + " is out</message></product></versions>");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
                // The handler returns the requested path so the test can check how the URL was
                // built.
                return context.Request.Url.AbsolutePath;
            });

            var info = AutoUpdater.CheckForUpdate("http://127.0.0.1:" + port + "/update");
            server.Stop();

            // The path must be the base path, then a lower-case name segment, a number and
            // version.xml.
            Assert.Matches("^/update/[a-z.]+/[0-9]+/version.xml$", served.Result);
            // Only a strictly newer build (newer = 1) is reported; an equal build gives null.
            Assert.Equal(reported, info != null);
            Assert.Equal(reported ? "Build " + build + " is out" : null, info?.Message);
        }

        [Fact]
        public void Trim_words_drop_one_whole_leading_and_one_whole_trailing_word_ignoring_case()
        {
            // Only one word goes from each end, ignoring case: the leading "test" and the final
            // "Tests" drop, while the middle "Tests" stays.
            Assert.Equal("Adds Tests", "test Adds Tests Tests".TrimWords("Test", "Test;Tests"));
            // Matching is by whole word, so "Testing" is not "Test".
            Assert.Equal("Testing Works", "Testing Works".TrimWords("Test", "Test;Tests"));
            // Removing the only word leaves none, so the Count check skips the trailing test and
            // the result is empty.
            Assert.Equal(string.Empty, "Test".TrimWords("Test", "Test;Tests"));
        }
    }
}

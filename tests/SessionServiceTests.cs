/*
 * Runs the SessionService program as a child process on a free loopback port and calls it through
 * the generated SOAP client. xUnit builds the fixture once for the test class and disposes it
 * afterward, killing the process. The expected values mirror the shipped sessions.json, so
 * changing that file means changing them here.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading.Tasks;
using Panorama.WS;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts the session service stand-in on a free loopback port, on the sessions file it ships.
    /// </summary>
    public sealed class SessionServiceFixture : IDisposable
    {
        private readonly Process service;
        public readonly string Address;

        public SessionServiceFixture()
        {
            // Binding port 0 lets the OS choose a free port; stopping the probe releases it for
            // the service.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();

            string folder = AppContext.BaseDirectory;
            service = Process.Start(new ProcessStartInfo("dotnet") {
                ArgumentList = { Path.Combine(folder, "SessionService.dll"), Address, Path.Combine(folder, "sessions.json") },
                RedirectStandardOutput = true,
            });
            // The service prints one line once its listener has started, so reading it keeps
            // requests from arriving before then.
            service.StandardOutput.ReadLine();
        }

        public SessionServiceSoapClient Client()
        {
            // BasicHttpBinding sends SOAP 1.1 over HTTP, the form the service parses.
            return new SessionServiceSoapClient(new BasicHttpBinding(), new EndpointAddress(Address));
        }

        public void Dispose()
        {
            service.Kill();
            service.WaitForExit();
        }
    }

    public class SessionServiceTests : IClassFixture<SessionServiceFixture>
    {
        private readonly SessionServiceSoapClient client;

        public SessionServiceTests(SessionServiceFixture fixture)
        {
            client = fixture.Client();
        }

        [Fact]
        public void EachLookupFindsTheSessionItsParametersName()
        {
            Assert.Equal("4821", client.LookupSessionById("1001").ssnkey);
            Assert.Equal("waiting", client.LookupSession("90210").status);
            Assert.Equal("https://cobrowse.example.com/agent/PageFrame?ssnkey=4821&maincid=7",
                client.LookupPartnerCobrowseSession(15, "visitor-77", "4821", "login").joinurl);
            Assert.Equal("90210", client.LookupPartnerSession2(15, "visitor-78", "login", "90210").ssnkey);
            // LookupPartnerSession matches by key prefix, so 902 finds the session whose key is
            // 90210.
            Assert.Equal("90210", client.LookupPartnerSession(15, "visitor-78", "login", "902").ssnkey);
            Assert.Equal("active", client.LookupVisitorSession("1001", 3, "4821").status);

            GlanceSession byUser = client.LookupSessionByUsername("screenshare", "agent2", "90210");
            Assert.Equal("agent2", byUser.username);
            Assert.Equal("90210", byUser.ssnkey);

            // True only when the guest id is in that session's ConnectedGuests: guest 2 is, guest
            // 3 is not.
            Assert.True(client.GuestConnected("cobrowse", "1001", 2));
            Assert.False(client.GuestConnected("cobrowse", "1001", 3));
        }

        [Fact]
        public void LookupThatMatchesNothingAnswersEmpty()
        {
            // A miss sends a response with no Result element, which the client reads as null;
            // GuestConnected answers false.
            Assert.Null(client.LookupSession("0000"));
            // Every parameter must match: visitor-78 has a session, but not with key 4821.
            Assert.Null(client.LookupPartnerCobrowseSession(15, "visitor-78", "4821", "login"));
            Assert.False(client.GuestConnected("cobrowse", "9999", 1));
        }

        [Fact]
        public async Task AsyncLookupCompletesThroughItsEvent()
        {
            TaskCompletionSource<LookupSessionByIdCompletedEventArgs> completed = new TaskCompletionSource<LookupSessionByIdCompletedEventArgs>();
            client.LookupSessionByIdCompleted += (sender, e) => completed.SetResult(e);
            client.LookupSessionByIdAsync("1002", "state");

            // WaitAsync fails the test after 30 seconds if the completed event never fires,
            // instead of hanging.
            LookupSessionByIdCompletedEventArgs args = await completed.Task.WaitAsync(TimeSpan.FromSeconds(30));
            Assert.Equal("state", args.UserState);
            Assert.Equal("90210", args.Result.ssnkey);
        }
    }
}

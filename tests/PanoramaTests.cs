/*
 * Tests the Panorama pieces that need no running browser: the client API pipe server, the user
 * settings file, script literal encoding and the resource stream for the cobrowse script.
 */
using System.Collections.Concurrent;
using System;
using System.IO;
using System.IO.Pipes;
using System.Runtime.CompilerServices;
using Glance.Panorama;
using Panorama;
using Xunit;

namespace Tests
{
    public class PanoramaTests
    {
        [Fact]
        public void ClientApiServerHandsOnEachUriAndGoesOnAfterOneThatIsNot()
        {
            // URIs and failure messages share one blocking collection, so the test waits on
            // whichever comes first.
            BlockingCollection<string> received = new BlockingCollection<string>();
            ClientAPIServer server = new ClientAPIServer();
            server.Start(received.Add, e => received.Add("failed: " + e.Message));

            ClientAPIServer.Send("not a uri");
            ClientAPIServer.Send("https://example.com/agent/PageFrame?ssnkey=1 2");

            // The valid URI arrives first, so the bad send was dropped without stopping the
            // server, and the space in the query comes back as %20.
            Assert.True(received.TryTake(out string url, 10000));
            Assert.Equal("https://example.com/agent/PageFrame?ssnkey=1%202", url);

            // Stop ends the wait for a connection: the pipe takes no more.
            server.Stop();
            using NamedPipeClientStream client = new NamedPipeClientStream(".", "GlanceClientApi_6", PipeDirection.Out);
            // The connect times out because Stop leaves no server instance on the pipe name.
            Assert.Throws<TimeoutException>(() => client.Connect(200));
        }

        [Fact]
        public void UserSettingsAreReadFromTheFileBesideTheProgram()
        {
            // An unknown name reads as null from GetString and 0 from GetInt rather than throwing.
            Assert.Equal("--autoplay-policy=no-user-gesture-required", UserSettings.Settings.GetString("ChromiumCommandLineArgs"));
            Assert.Null(UserSettings.Settings.GetString("NoSuchSetting"));
            Assert.Equal(0, UserSettings.Settings.GetInt("NoSuchSetting"));
        }

        [Fact]
        public void ScriptLiteralsAreQuotedAndEscaped()
        {
            // JSString double-quotes and escapes the apostrophe as a unicode escape, while the
            // browser encoder below uses single quotes and backslash escapes.
            Assert.Equal("\"it\\u0027s \\\"on\\\"\\n\"", GlanceObj.JSString("it's \"on\"\n"));
            Assert.Equal("true", GlanceObj.JSBool(true));
            Assert.Equal("false", GlanceObj.JSBool(false));

            // The browser's own encoder, which takes no browser to run.
            BrowserWindow browser = (BrowserWindow)RuntimeHelpers.GetUninitializedObject(typeof(BrowserWindow));
            Assert.Equal("'C:\\\\a\\'b\\\"\\r\\n'", browser.JavaScriptStringEncode("C:\\a'b\"\r\n"));
        }

        [Fact]
        public void CobrowseScriptIsServedFromTheProgramsResources()
        {
            GlanceObj glance = new GlanceObj();
            // The out value is OK for an embedded resource; an unknown path returns null.
            using (StreamReader reader = new StreamReader(glance.UIResourceStream("/PanoramaCobrowse.js", out string result)))
            {
                Assert.Equal("OK", result);
                Assert.Contains("chrome.webview.hostObjects.GlanceCB", reader.ReadToEnd());
            }
            Assert.Null(glance.UIResourceStream("/missing.js", out _));
        }
    }
}

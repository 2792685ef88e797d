using System.Collections.Concurrent;
using System.IO;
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
            BlockingCollection<string> received = new BlockingCollection<string>();
            new ClientAPIServer().Start(received.Add, e => received.Add("failed: " + e.Message));

            ClientAPIServer.Send("not a uri");
            ClientAPIServer.Send("https://example.com/agent/PageFrame?ssnkey=1 2");

            Assert.True(received.TryTake(out string url, 10000));
            Assert.Equal("https://example.com/agent/PageFrame?ssnkey=1%202", url);
        }

        [Fact]
        public void UserSettingsAreReadFromTheFileBesideTheProgram()
        {
            Assert.Equal("--autoplay-policy=no-user-gesture-required", UserSettings.Settings.GetString("ChromiumCommandLineArgs"));
            Assert.Null(UserSettings.Settings.GetString("NoSuchSetting"));
            Assert.Equal(0, UserSettings.Settings.GetInt("NoSuchSetting"));
        }

        [Fact]
        public void ScriptLiteralsAreQuotedAndEscaped()
        {
            Assert.Equal("\"it\\u0027s \\\"on\\\"\\n\"", GlanceObj.JSString("it's \"on\"\n"));
            Assert.Equal("true", GlanceObj.JSBool(true));
            Assert.Equal("false", GlanceObj.JSBool(false));
        }

        [Fact]
        public void CobrowseScriptIsServedFromTheProgramsResources()
        {
            GlanceObj glance = new GlanceObj();
            using (StreamReader reader = new StreamReader(glance.UIResourceStream("/PanoramaCobrowse.js", out string result)))
            {
                Assert.Equal("OK", result);
                Assert.Contains("chrome.webview.hostObjects.GlanceCB", reader.ReadToEnd());
            }
            Assert.Null(glance.UIResourceStream("/missing.js", out _));
        }
    }
}

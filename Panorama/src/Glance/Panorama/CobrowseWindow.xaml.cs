using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Input;
using System.Web;
using Microsoft.Web.WebView2.Core;
using System.Reflection;
using System.Runtime.InteropServices;
using Panorama;

namespace Glance.Panorama
{
  /// <summary>
  /// Interaction logic for CobrowseWindow.xaml
  /// </summary>
  public partial class CobrowseWindow : Window
  {
    protected readonly UserSettings userSettings = UserSettings.Settings;
    private BrowserWindow _browserWindow;
    private readonly GlanceObj _glanceObject;
    private readonly CobrowseJSObject _glanceCbObject;
    private string _onLoadScript;
    private uint _mainCID;
    public State state;
    private bool _rcRequested = false;
    private static string _scriptInclude;

    public CobrowseWindow(GlanceObj glob)
    {
      InitializeComponent();
      _glanceObject = glob;
      _glanceCbObject = new CobrowseJSObject(this);
      state = State.READY;
    }

    public string GetMediaRecorderCapabilities() { return _browserWindow.GetMediaRecorderCapabilities(); }

    //
    // Used for identifying the current version for About dialog
    // and update messages
    //
    public string GetVersion()
    {
      return Assembly.GetExecutingAssembly().GetName().Version.ToString();
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e) { Close(); }
    private void MinButton_Click(object sender, RoutedEventArgs e) { WindowState = WindowState.Minimized; }
    private void MaxRestoreButton_Click(object sender, RoutedEventArgs e)
    {
      if (WindowState == WindowState.Normal)
      {
        WindowState = WindowState.Maximized;
        MaxRestoreButton.Content = FindResource("RestoreButtonImage");
      }
      else
      {
        WindowState = WindowState.Normal;
        MaxRestoreButton.Content = FindResource("MaxButtonImage");
      }
    }

    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      base.OnMouseLeftButtonDown(e);
      if (!_browserWindow.WebView.IsMouseOver)
        DragMove();
    }

    private void CobrowseWindow_Closing(object sender, CancelEventArgs e)
    {
      _glanceObject.CobrowseClosing();
      this.Hide();
      if (_browserWindow != null)
      {
        // The WebView is taken out of the grid before disposal, so the grid does not keep a
        // disposed control. Load adds a new one when it creates the next browser.
        this.CobrowseGrid.Children.Remove(_browserWindow.WebView);
        _browserWindow.Dispose();
        _browserWindow = null;
      }
      _mainCID = 0;
      _rcRequested = false;
      state = State.READY;
      // Closing is always cancelled. The window is only hidden and reset to READY, so the same
      // instance can be loaded again. Because the browser is disposed here, the next Load builds a
      // new one.
      e.Cancel = true;
    }

    private void SessionEnded()
    {
      state = State.ENDING;
      // Video scripts stashed for a later activation are dropped, so they do not run in the next
      // session.
      _onLoadScript = null;
      // The close is queued on the dispatcher rather than run inline. This call comes from the
      // page through the host object, and running it inline would tear down that same browser
      // during the callback.
      Dispatcher.InvokeAsync(() =>
            {
              Close();
            });
    }

    //
    // Upon frame starting, note the nav Id and store the url being navigated to.
    //
    private void CobrowseFrameStarting(Object sender, CoreWebView2NavigationStartingEventArgs e)
    {
      // A redirect starts the same navigation id again, so its URL replaces the stored one.
      _frameNavigationUrls[e.NavigationId] = e.Uri;
      var navigationLog = "cobrowse FrameNavigationStarted  : " + e.NavigationId + " " + e.Uri;
      if (!e.Uri.Equals("about:blank"))
      {
        DevToolsMessages.WriteTraceLine(navigationLog);
      }
    }

    //
    // As above, but the page being navigated to has finished. For
    // cobrowse agent pages, the cobrowse script is injected here.
    //
    private readonly Dictionary<ulong, string> _frameNavigationUrls = new Dictionary<ulong, string>();
    private readonly HashSet<ulong> _frameNavigationDone = new HashSet<ulong>();
    private void CobrowseFrameReady(Object sender, CoreWebView2NavigationCompletedEventArgs e)
    {
      var navigationId = e.NavigationId;

      if (!e.IsSuccess)
      {
        var navigationLog = "cobrowse FrameNavigationCompleted: FAILURE " + navigationId;
        if (_frameNavigationUrls.ContainsKey(navigationId))
        {
          navigationLog += " " + _frameNavigationUrls[navigationId];
          _frameNavigationUrls.Remove(navigationId);
        }
        DevToolsMessages.WriteTraceLine(navigationLog);
        if (_frameNavigationDone.Contains(navigationId))
        {
          _frameNavigationDone.Remove(navigationId);
        }
      }
      else
      {
        //
        // SUCCESSFUL NAVIGATION - this method could be called for sub-navigations, like a 
        // Web application that loads content via multple iframes within a single web page.
        // The 'ToLIst' is important here, because we need a COPY of the list to iterate,
        // because it is modified inside the loop.
        //
        _frameNavigationDone.Add(navigationId);
        // Each completed navigation is paired with the URL stored at its start and then dropped
        // from both collections. An id with no stored URL stays in the done set and is paired on a
        // later completion, once its start has arrived. The loop removes entries while it runs, so
        // it walks a snapshot of the set.
        foreach (var frameId in _frameNavigationDone.ToList())
        {
          if (_frameNavigationUrls.ContainsKey(frameId))
          {
            var url = _frameNavigationUrls[frameId];

            var navigationLog = "cobrowse FrameNavigationCompleted: " + frameId + " " + url;
            if (!url.Equals("about:blank"))
            {
              DevToolsMessages.WriteTraceLine(navigationLog);
            }

            _frameNavigationDone.Remove(frameId);
            _frameNavigationUrls.Remove(frameId);
            //
            // Having made it this far, we have an initialized cobrowse frame that can be interacted with. 
            // Next step is to add the cobrowse script.
            //
            if (string.IsNullOrWhiteSpace(url))
            {
              // An empty URL leaves the loop early, so any other done ids in this pass wait for
              // the next successful completion.
              return;
            }
            if (url.IndexOf("/agent/PageFrame?", StringComparison.CurrentCultureIgnoreCase) >= 0 ||
              url.IndexOf("/agent/AgentViewer?", StringComparison.CurrentCultureIgnoreCase) >= 0 ||
              url.IndexOf("/agentjoin/AgentView", StringComparison.CurrentCultureIgnoreCase) >= 0)
            {
              // The script is read from the resource stream once and kept in a static, so every
              // window and every later load reuses it.
              if (string.IsNullOrWhiteSpace(_scriptInclude))
              {
                _scriptInclude = GetCobrowseScript(_glanceObject);
              }
              this.ExecuteScriptNoAsync(_scriptInclude);
              // A remote-control request made before this page loaded is answered as declined.
              // This clears the flag and tells the app, so it does not wait for a reply the new
              // page will never send.
              if (_rcRequested)
                this.RcRequestEvent("{\"response\":\"declined\"}", "declined");
            }
          }
        }
      }
    }

    private string GetCobrowseScript(GlanceObj glanceOb)
    {
      var stream = glanceOb.UIResourceStream(@"/PanoramaCobrowse.js", out string resResult);

      using (var tr = new StreamReader(stream))
      {
        resResult = tr.ReadToEnd();
      }

      return resResult;
    }

    //
    // Normal call path - The script is wrapped in an HTML
    // async so that the previous script can complete before
    // running the the new script.
    //
    private void ExecuteScript(string script)
    {
      // Only scripts clearly shorter than the cobrowse include, by more than 100 characters, are
      // traced in full. Anything near its size, including the include itself, is logged as a
      // placeholder. This compares against _scriptInclude, so it runs only after the include has
      // been loaded.
      var trace = script.Length < _scriptInclude.Length - 100 ? script : "/* very long script */";
      DevToolsMessages.WriteTraceLine("cobrowse ExecuteScript " + trace);
      _browserWindow.ExecuteScriptWrappedInAsync(script);
    }

    //
    // Some calls into cobrowse must have have no DOM nodes
    // in the script, since the async call stuff breaks, plus
    // this causes and invalid message exception.
    //
    private void ExecuteScriptNoAsync(string script)
    {
      var trace = script.Length < _scriptInclude.Length - 100 ? script : "/* very long script */";
      DevToolsMessages.WriteTraceLine("cobrowse ExecuteScriptNoAsync " + trace);
      _browserWindow.ExecuteScriptNoAsync(script);
    }

    //
    // Page frame ready, and about to go active.
    //
    private void PageFrameActive()
    {
      DevToolsMessages.WriteTraceLine("PageFrameActive");
      // The app gets "connected" only when the state first turns ACTIVE. Repeated Active calls,
      // for example after an in-session reload, still run stashed scripts and re-register the
      // listener, but do not report again.
      var prevState = state;
      state = State.ACTIVE;

      //
      // Run any JS stashed away while cobrowse was connecting
      //
      if (_onLoadScript != null)
      {
        // The field is cleared before the script runs, so a script that leads back here cannot run
        // the stash twice.
        var toRun = _onLoadScript;
        _onLoadScript = null;
        ExecuteScriptNoAsync(toRun);
      }

      //
      // Let the app know, since GlanceObj tracks sessionTime, cobrowse state, etc
      //
      if (prevState != State.ACTIVE)
      {
        _glanceObject.CobrowseEvent("connected", "{\"maincid\":" + _mainCID + "}");
      }

      ExecuteScriptNoAsync(@"
                try { 
                  GLANCE.Cobrowse.Agent.addEventListener('sessionend', 
                    function (sessionStuff) {
                      GlanceCB
                       .sessionEnd(sessionStuff.reason)
                       .catch(console.error);
                    } )
                }
                catch (e) { 
                  console.error ('Error adding cobrowse event listener' , JSON.stringify(e)); 
                }");
    }

    //
    // CoreWebView2 HostObject support
    // See https://learn.microsoft.com/en-us/microsoft-edge/webview2/how-to/hostobject
    //

    //
    // Access to the Window's COM dispatch.  Must be added for each load, so
    // happens in the WebView's NavigationStarting handler
    //
    private void AddHostObject(object s, CoreWebView2NavigationStartingEventArgs e)
    {
      DevToolsMessages.WriteTraceLine("Cobrowse AddHostObject");
      // The host object must be added again before each top-level navigation, because a new
      // document does not see objects from the previous one.
      _browserWindow?.WebView?.CoreWebView2.AddHostObjectToScript("GlanceCB", _glanceCbObject);
    }

    //
    // Primary entry point for starting cobrowse window & state
    //
    public bool Load(string url)
    {

      DevToolsMessages.WriteTraceLine("cobrowse Load " + url);
      state = State.STARTING;

      //
      // If the cobrowse window is alread open, great - just navigate instead of restarting
      //
      if (_browserWindow == null)
      {
        _browserWindow = new BrowserWindow();
        CobrowseGrid.Children.Add(_browserWindow.WebView);

        //
        // Allow the GlanceCB object to be used in script
        //
        _browserWindow.WebView.NavigationStarting += AddHostObject;

        //
        // First time only .. anything unique can go here
        //
        _browserWindow.BrowserWindowReady += (sender, e) =>
        {
          // These handlers are attached once per BrowserWindow, when its CoreWebView2 is ready. A
          // reused browser already has them, so Load only navigates.
          _browserWindow.WebView.CoreWebView2.FrameNavigationStarting += CobrowseFrameStarting;
          _browserWindow.WebView.CoreWebView2.FrameNavigationCompleted += CobrowseFrameReady;
          // The window is placed 10 px from the left and 5 px from the top of the work area, with
          // its height 10 px short of it. The width shrinks to 20 px under the work area only when
          // it would not fit. For example, on a 1920 px work area, a 2000 px window becomes 1900
          // px.
          var workArea = SystemParameters.WorkArea;
          Left = workArea.Left + 10;
          Top = workArea.Top + 5;
          Height = workArea.Height - 10;
          if (workArea.Width < Width)
            Width = workArea.Width - 20;

          PopCobrowseWindow(_browserWindow, url);
        };
        _browserWindow.Initialize(userSettings);
      }
      else
      {
        PopCobrowseWindow(_browserWindow, url);
      }
      return true;

    }

    private void PopCobrowseWindow(BrowserWindow view, string url)
    {
      DevToolsMessages.WriteTraceLine("PopCobrowseWindow " + url);
      Show();
      Activate();
      WindowState = WindowState.Normal;
      // Setting Topmost on and then off brings the window in front of others without leaving it
      // pinned above them.
      Topmost = true; //necessary to ensure the window pops over any other windows
      Topmost = false;
      Focus();
      view.Navigate(url);
    }

    //
    // Request any cobrowse specific ability - only
    // remote control so far. Script method will only
    // get call-back if remote control is granted, and
    // may not come back until the agent acts depending
    // on security settings, so there may never be an
    // end to this.
    //
    public bool RequestRemoteControl(bool enable)
    {
      if (state == State.ACTIVE)
      {
        string script = "try { GLANCE.Panorama.Cobrowse.requestRemoteControl("
          + GlanceObj.JSBool(enable) + ");}"
          + " catch (e) { alert('Error requesting cobrowse rc: ' + e); }";
        ExecuteScriptNoAsync(script);
        // The flag is set only after the script is sent. A later agent-page load reports any
        // request still pending as declined.
        _rcRequested = enable;
        return enable;
      }
      else
      {
        // Requests are rejected unless the session is ACTIVE, and any earlier pending request is
        // forgotten.
        _rcRequested = false;
        return false;
      }
    }

    //
    // Upon response from PanoramaCobrowse.js
    //
    public void RcRequestEvent(string jsonarg, string response)
    {
      _rcRequested = false;
      _glanceObject.CobrowseEvent("rcrequest", jsonarg);
    }

    //
    // ScreenShare
    // Called when content is COMPLETELY VISIBLE and the network connection, P2P or Server, has transpeired
    // Calls from content into the Host app happens a bit differently for screen share events
    //
    public void AddScreenshare(string key, bool show)
    {
      if (state == State.ACTIVE)
      {
        var script = "try { GLANCE.Panorama.Screenshare.addScreenshare("
            + GlanceObj.JSString(key)
            + "," + GlanceObj.JSString(show ? "forward" : "reverse")
            + "); "
            + "} catch (e) { alert('Error starting " + (show ? "show" : "view") + " screenshare: ' + e); }";
        ExecuteScriptNoAsync(script);
      }
    }

    //
    // Given state for cobrowse screenshare events
    //
    public void ScreenshareEvent(string stateParam)
    {
      _glanceObject.CobrowseScreenshareEvent(stateParam);
    }

    //
    // End of screenshare
    //
    public void EndScreenshare()
    {

      if (state == State.ACTIVE)
      {
        ExecuteScriptNoAsync("try { GLANCE.Panorama.Screenshare.closeScreenshare(); } catch (e) { "
            + "alert('Error ending screenshare: ' + e + ' -- ' + e.stack); }");
      }
    }

    //
    // End of session by user PanoramaCobrowse.js will call upon return from the 
    // end session call, so just clean up flags and state. Per the PanoramaCobrowse
    // comments, the session cannot be ended on the client, so any browser window
    // stuff will be handled thru the 'sessionEnd' event handler.
    //
    public void EndSession()
    {
      DevToolsMessages.WriteTraceLine("Cobrowse EndSession");
      if (state == State.ACTIVE)
      {
        // The state moves to ENDING before the leave call, so later calls that require ACTIVE are
        // ignored while the page finishes the session. Window teardown follows from the page's
        // sessionend event.
        state = State.ENDING;
        ExecuteScriptNoAsync("try { " +
                           " GLANCE.Cobrowse.Agent.leaveSession();"
                           + "} catch (e) { " +
                           " alert('Error ending cobrowse: ' + e); }");
      }
      _onLoadScript = null;
    }

    //
    // Send the name and 'key takes agent action' bit to the PanoramaCobrowse
    // script so that it can send agent info down a cobrowse session message
    //
    public bool SendAgentInfo(string info)
    {
      if (state == State.ACTIVE)
      {
        string script = ("try { " +
            " if (typeof(GLANCE) != 'undefined' && GLANCE.Cobrowse) " +
            "     GLANCE.Cobrowse.Agent.sendSessionMessage('agentInfo', " + info + ");")
          + "} catch (e) { console.error('Error sending agent info: ', " + info + ", JSON.stringify(e)); }";
        ExecuteScriptNoAsync(script);
        return true;
      }
      else
      {
        return false;
      }
    }

    //
    // Fire up video - at the moment PanoramaCobrowse.js only
    // toggles video; the webcam name, width and height are not used.
    //
    public void ToggleVideo(bool on, string webcamName, int width, int height)
    {
      //
      // If cobrowse isn't active, stash the script and run it
      // once cobrowse has gone active.
      //
      if (state != State.ACTIVE)
      {
        // Stashed scripts are appended, so several toggles made before activation all run, in
        // order, once the page frame goes active.
        _onLoadScript += "try { " +
          "  if (GLANCE && GLANCE.Panorama) GLANCE.Panorama.Video.toggleVideo(); " +
          "} catch (e) { alert('Error toggling video: ' + e); }";
        return;
      }
      else
      {
        ExecuteScriptNoAsync("try { " +
          "  if (GLANCE && GLANCE.Panorama) GLANCE.Panorama.Video.toggleVideo(); " +
          "} catch (e) { alert('Error toggling video: ' + e); }");
        return;
      }
    }

    //
    // Response from cobrowse received here to indicate
    // sucessful startup, or failure to connect-up.
    //
    public void VideoEvent(string jsonarg)
    {
      _glanceObject.CobrowseEvent("video", jsonarg);
    }

    //
    // Response from cobrowse when video is paused or un-paused
    // via the portal media bar "Pause" button.
    //
    public void VideoPaused(string jsonarg, bool paused)
    {
      _glanceObject.CobrowseEvent("videopaused", jsonarg);
    }

    //
    // Accessor for current cobrowse main cid
    //
    public uint MainCID()

    {
      return _mainCID;
    }

    /// <summary>
    /// Interface object between WebView2 and the cobrowse session.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class CobrowseJSObject
    {
      private readonly CobrowseWindow _cobrowseWindow;
      private readonly Settings _settings;

      public CobrowseJSObject(CobrowseWindow cw)
      {
        DevToolsMessages.WriteTraceLine("CobrowseJSObject ctor");
        _cobrowseWindow = cw;
        _settings = new Settings();
      }

      public void Active(string maincid)
      {
        DevToolsMessages.WriteTraceLine("CobrowseJSObject Active: " + maincid);
        // If maincid does not parse as an unsigned number, _mainCID is set to 0 and activation
        // still goes ahead.
        _ = uint.TryParse(maincid, out _cobrowseWindow._mainCID);
        _cobrowseWindow.PageFrameActive();
      }

      public void RcRequestEvent(string jsonarg, string response)
      {
        DevToolsMessages.WriteTraceLine("CobrowseJSObject RequestEvent: " + jsonarg + " " + response);
        _cobrowseWindow.RcRequestEvent(jsonarg, response);
      }

      public void ScreenshareEvent(string state)
      {
        DevToolsMessages.WriteTraceLine("CobrowseJSObject ScreenshareEvent: " + state);
        _cobrowseWindow.ScreenshareEvent(state);
      }

      public void VideoEvent(string jsonarg)
      {
        DevToolsMessages.WriteTraceLine("CobrowseJSObject VideoEvent: " + jsonarg);
        _cobrowseWindow.VideoEvent(jsonarg);
      }

      public void VideoPaused(string jsonarg, bool paused)
      {
        DevToolsMessages.WriteTraceLine("CobrowseJSObject VideoPaused: " + paused.ToString());
        _cobrowseWindow.VideoPaused(jsonarg, paused);
      }

      public void SessionEnd(string reason)
      {
        DevToolsMessages.WriteTraceLine("CobrowseJSObject Session ended, reason:" + reason);
        _cobrowseWindow.SessionEnded();
      }

      //
      // In-cobrowse version for app version
      //
      public string GetVersion()
      {
        return _cobrowseWindow.GetVersion();
      }
      //
      // In-cobrowse version for media capabilities
      //
      public string GetMediaCapabilities()
      {
        return _cobrowseWindow.GetMediaRecorderCapabilities();
      }

      //
      // In-cobrowse version for sdk version
      //
      public string GetSDKVersion()
      {
        return _settings.Get("version");
      }
      //
      // In-cobrowse version for browser version
      // must be 'live' - so _cobrowseWindow, not GlanceJsObject
      //
      public string GetBrowserVersion()
      {
        // The value is read from the live browser on each call. It fails if the window has been
        // closed and its browser disposed.
        return _cobrowseWindow._browserWindow.UserAgent;
      }

    }

    public enum State
    {
      /// <summary>
      /// NULL is never assigned by this class. The constructor and Closing both set READY.
      /// </summary>
      NULL,     // Hasn't ever been set - so should be READY
      READY,    // Waiting for start
      STARTING, // Start called, waiting for active
      ACTIVE,   // Pop event occurred, connection is live, cobrowse is active (maybe)
      ENDING,   // Stop called, waiting for ready
    }
  }
}

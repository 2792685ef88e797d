using System;
using System.IO;
using System.Web;
using Panorama;

namespace Glance.Panorama
{
  /// <summary>
  /// The program's side of the cobrowse window: it serves the UI resources built into the program,
  /// and follows the cobrowse state and session time from the window's calls.
  /// </summary>
  public class GlanceObj
  {
    private DateTime _connectedAt;

    public string CobrowseState { get; private set; } = "ready";

    /// <summary>
    /// How long the last cobrowse session was connected, set when its window closes.
    /// </summary>
    public TimeSpan SessionTime { get; private set; }

    public static string JSBool(bool b)
    {
      return b ? "true" : "false";
    }

    /// <summary>
    /// A quoted JavaScript string literal.
    /// </summary>
    public static string JSString(string s)
    {
      return HttpUtility.JavaScriptStringEncode(s, true);
    }

    public void CobrowseEvent(string name, string json)
    {
      DevToolsMessages.WriteTraceLine("GlanceObj CobrowseEvent " + name + " " + json);
      if (name == "connected")
      {
        CobrowseState = "connected";
        _connectedAt = DateTime.Now;
      }
    }

    public void CobrowseScreenshareEvent(string state)
    {
      DevToolsMessages.WriteTraceLine("GlanceObj CobrowseScreenshareEvent " + state);
    }

    public void CobrowseClosing()
    {
      DevToolsMessages.WriteTraceLine("GlanceObj CobrowseClosing");
      SessionTime = CobrowseState == "connected" ? DateTime.Now - _connectedAt : TimeSpan.Zero;
      CobrowseState = "ready";
    }

    /// <summary>
    /// The UI resource at path, from those embedded in the program; null, and a result that says
    /// so, when there is none.
    /// </summary>
    public Stream UIResourceStream(string path, out string result)
    {
      var stream = typeof(GlanceObj).Assembly.GetManifestResourceStream(path.TrimStart('/'));
      result = stream != null ? "OK" : "Not found: " + path;
      DevToolsMessages.WriteTraceLine("GlanceObj UIResourceStream " + path + ": " + result);
      return stream;
    }
  }
}

using System.IO;
using System.Web;
using Panorama;

namespace Glance.Panorama
{
  /// <summary>
  /// The program's side of the cobrowse window: it serves the UI resources built into the program,
  /// and traces the window's calls.
  /// </summary>
  public class GlanceObj
  {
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
    }

    public void CobrowseScreenshareEvent(string state)
    {
      DevToolsMessages.WriteTraceLine("GlanceObj CobrowseScreenshareEvent " + state);
    }

    public void CobrowseClosing()
    {
      DevToolsMessages.WriteTraceLine("GlanceObj CobrowseClosing");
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

/*
 * Wraps a WPF WebView2 control, either created here or handed in, and runs every property write,
 * navigation and script call through the control's dispatcher so that callers on other threads can
 * use it. Initialize must finish before scripts run. It builds a WebView2 environment with a
 * per-user cache folder and command-line arguments from user settings, then configures the engine
 * and hooks the permission, dialog and navigation handlers. Last, it raises BrowserWindowReady. If
 * the runtime is missing, it offers a download and shuts the application down. A failed
 * navigation, unless it was cancelled, is replaced by an HTML error page.
 */
namespace Panorama
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using JetBrains.Annotations;

	using Glance.Panorama;

	using Microsoft.Web.WebView2.Core;
	using Microsoft.Web.WebView2.Wpf;

	using Properties;

	public class BrowserWindow : IDisposable
	{
		/// <summary>
		/// The caller's script replaces the placeholder and becomes the operand of await inside an
		/// async function expression, so a rejected promise is logged to the console. For example,
		/// " fetchData(); " becomes "await fetchData()".
		/// </summary>
		private const string AsyncScriptTemplate = @"
            (async function () { 
                await ---SCRIPT---
            } )().catch(console.error)";

		/// <summary>
		/// True only when the constructor was given a control; Dispose then leaves that control to
		/// its owner.
		/// </summary>
		private readonly bool _externallyProvidedWebView;
		/// <summary>
		/// Only the Source setter and Navigate write this, so navigations started by the page
		/// itself are not reflected here.
		/// </summary>
		private string _source;
		/// <summary>
		/// Passed to CreateAsync as the user data folder, so the browser profile and cache persist
		/// between runs.
		/// </summary>
		private readonly string _cacheFolderPath = Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
			"Glance", "WebView2");
		/// <summary>
		/// One MIME type per line; GetMediaRecorderCapabilities splits, trims and joins them.
		/// </summary>
		private readonly string _codecs = @"
            video/webm; codecs=""avc1.42E01E""
            video/x-matroska; codecs=""avc1.42E01E""
            video/webm; codecs=h264
            video/x-matroska; codecs=h264
            video/webm
            video/webm; codecs=""vp8""
            audio/webm
            audio/webm; codecs=opus
            video/webm; codecs=""opus, avc1.42E01E""
            video/x-matroska; codecs=""opus, avc1.42E01E""";

		public static readonly string WebView2RuntimeLink = Resources.WebView2RuntimeLink;

		/// <summary>
		/// Splitting on both characters handles LF and CRLF endings; the empty pieces between CR
		/// and LF are dropped by RemoveEmptyEntries.
		/// </summary>
		private static readonly char[] Splitter = { '\r', '\n' };

		public BrowserWindow()
		{
			WebView = new WebView2();

			_externallyProvidedWebView = false;
		}

		public BrowserWindow(WebView2 wv)
		{
			WebView = wv;

			_externallyProvidedWebView = true;
		}

		public WebView2 WebView { get; }

		public Uri Source
		{
			// Built from the stored string rather than read from the control, so the dispatcher is
			// not needed.
			get => new(_source);

			set
			{
				_source = value.ToString();
				// Invoke blocks until the UI thread has applied the value.
				WebView.Dispatcher.Invoke(() => WebView.Source = value);
			}
		}

		public string UserAgent { get; private set; }

		public Version Version { get; private set; }

		public double Width
		{
			// Getters read the control directly without the dispatcher, so under WPF's thread
			// check they must be called from the control's thread.
			get => WebView.Width;
			set => WebView.Dispatcher.Invoke(() => WebView.Width = value);
		}

		public double Height
		{
			get => WebView.Height;
			set => WebView.Dispatcher.Invoke(() => WebView.Height = value);
		}

		public System.Windows.HorizontalAlignment HorizontalAlignment
		{
			get => WebView.HorizontalAlignment;
			set => WebView.Dispatcher.Invoke(() => WebView.HorizontalAlignment = value);
		}

		public System.Windows.VerticalAlignment VerticalAlignment
		{
			get => WebView.VerticalAlignment;
			set => WebView.Dispatcher.Invoke(() => WebView.VerticalAlignment = value);
		}

		public System.Windows.Thickness Margin
		{
			get => WebView.Margin;
			set => WebView.Dispatcher.Invoke(() => WebView.Margin = value);
		}

		public void Dispose()
		{
			// Clean up the WebView but only if we own it. If we were provided with one,
			// the Window owner must be responsible for properly disposing it.
			if (WebView != null && !_externallyProvidedWebView)
			{
				// Captured in a local so the lambda disposes exactly this instance.
				var wv = WebView;
				WebView.Dispatcher.Invoke(() => { wv.Dispose(); });
			}
		}

		public event EventHandler<BrowserWindowReadyArgs> BrowserWindowReady;

		[NotNull]
		public string Navigate(string source)
		{
			var src = new Uri(source);
			_source = src.ToString();
			WebView.Dispatcher.Invoke(() => WebView.Source = src);

			return src.ToString();
		}

		public void NavigateToString(string html)
		{
			WebView.Dispatcher.Invoke(() => WebView.NavigateToString(html));
		}

		/// <summary>
		/// async void, so callers cannot await it; the BrowserWindowReady event is the only
		/// completion signal.
		/// </summary>
		public async void Initialize(UserSettings userSettings)
		{
			try
			{
				var opts = new CoreWebView2EnvironmentOptions(null, null, null)
				{
					AdditionalBrowserArguments = userSettings.GetString("ChromiumCommandLineArgs"),
				};

				var env = await CoreWebView2Environment.CreateAsync(null, _cacheFolderPath, opts);
				await WebView.EnsureCoreWebView2Async(env);

			}
			catch (Microsoft.Web.WebView2.Core.WebView2RuntimeNotFoundException ex)
			{
				// The return skips all configuration below, because CoreWebView2 does not exist
				// without the runtime.
				RequestWebView2RuntimeDownload(ex);

				System.Windows.Application.Current.Shutdown();

				return;
			}

			WebView.CoreWebView2.ScriptDialogOpening += ScriptDialogOpening;
			// With default dialogs off, alert, confirm and prompt go to ScriptDialogOpening, which
			// shows them through AlertWindow.
			WebView.CoreWebView2.Settings.AreDefaultScriptDialogsEnabled = false;

			DevToolsMessages.RequestConsoleMessages(WebView);

			var s = WebView.CoreWebView2.Settings;

			s.AreBrowserAcceleratorKeysEnabled = false;
			s.AreHostObjectsAllowed = true;
			s.IsBuiltInErrorPageEnabled = false;
			s.IsScriptEnabled = true;
			s.IsStatusBarEnabled = false;
			s.IsWebMessageEnabled = true;
			s.IsZoomControlEnabled = false;

			// Appends " Glance/" and this assembly's version to the engine's default agent, and
			// keeps a copy for callers.
			s.UserAgent += " Glance/" + typeof(MenuWindow).Assembly.GetName().Version;
			UserAgent = s.UserAgent;

			Version = typeof(MenuWindow).Assembly.GetName().Version;

			// Any positive setting enables both context menus and DevTools; zero or negative
			// disables both.
			bool showDebugMenu = userSettings.GetInt("ShowDebugMenu") > 0;

			s.AreDefaultContextMenusEnabled = showDebugMenu;
			s.AreDevToolsEnabled = showDebugMenu;

			WebView.NavigationCompleted += CheckLoadError;

			WebView.CoreWebView2.PermissionRequested +=
				GrantDevicePermission;

			if (BrowserWindowReady != null)
			{
				// Raised on the UI thread so handlers can touch the control directly.
				WebView.Dispatcher.Invoke(
					() => BrowserWindowReady?.Invoke(this, new BrowserWindowReadyArgs(WebView)));
			}
		}

		private static void RequestWebView2RuntimeDownload(
			[NotNull] Microsoft.Web.WebView2.Core.WebView2RuntimeNotFoundException ex)
		{
			string message = ex.Message + " " + Resources.DownloadItFrom + "  " + WebView2RuntimeLink;
			var alert = new AlertWindow();
			var topmost = alert.ModalAlert(
				message,
				Resources.DownloadRequired,
				Resources.Download,
				Resources.Exit);

			// The link is copied whatever the user chooses.
			System.Windows.Clipboard.SetText(WebView2RuntimeLink);

			// ModalAlert returns a nullable bool; only an explicit true leads to the browser
			// prompt.
			if (topmost == true)
			{
				var alert2 = new AlertWindow();
				var openBrowser = alert2.ModalAlert(
					Resources.WillOpenBrowser,
					Resources.DownloadRequired,
					Resources.OK,
					Resources.Cancel);

				if (openBrowser == true)
				{
					Process.Start(new ProcessStartInfo(WebView2RuntimeLink) { UseShellExecute = true });
				}
			}
		}

		public void ExecuteScriptWrappedInAsync(string script)
		{
			var trimmed = script.Trim().TrimEnd(';').Trim();
			ExecuteScriptNoAsync(AsyncScriptTemplate.Replace("---SCRIPT---", trimmed));
		}

		public void ExecuteScriptNoAsync(string script)
		{
			// The script's result is not awaited, so this returns once the call has started on the
			// UI thread.
			WebView.Dispatcher.Invoke(() => WebView.CoreWebView2.ExecuteScriptAsync(script));
		}

		public string JavaScriptStringEncode(string s)
		{
			// Backslashes are escaped first so those added by later replacements are not doubled.
			// For example, it's becomes 'it\'s'.
			return $"'{s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n")}'";
		}

		public string GetVersion()
		{
			// Reads the assembly that contains BrowserWindow, while the Version property reads
			// MenuWindow's assembly.
			return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}

		public string GetMediaRecorderCapabilities()
		{
			// Yields entries such as video/webm; codecs="avc1.42E01E"|video/x-matroska;
			// codecs="avc1.42E01E"|…
			return string.Join("|", _codecs.Split(Splitter, StringSplitOptions.RemoveEmptyEntries).Select(item => item.Trim()).ToList());
		}

		private void GrantDevicePermission(object sender, CoreWebView2PermissionRequestedEventArgs e)
		{
			// Only microphone and camera are granted. Other kinds keep the state the runtime set,
			// and every request is traced.
			if (e.PermissionKind == CoreWebView2PermissionKind.Microphone)
			{
				e.State = CoreWebView2PermissionState.Allow;
			}

			if (e.PermissionKind == CoreWebView2PermissionKind.Camera)
			{
				e.State = CoreWebView2PermissionState.Allow;
			}

			DevToolsMessages.WriteTraceLine($"WebView2 permission to access {e.PermissionKind} set to {e.State}");
		}

		private void ScriptDialogOpening(object sender, CoreWebView2ScriptDialogOpeningEventArgs e)
		{
			AlertWindow.NativeDialogForBrowser(WebView, e);
		}

		private void CheckLoadError(object sender, [NotNull] CoreWebView2NavigationCompletedEventArgs e)
		{
			var source = "";

			// The handler is attached to the WPF control, but both sender types are accepted.
			if (sender is CoreWebView2 wv)
			{
				source = wv.Source;
			}

			if (sender is WebView2 wv2)
			{
				source = wv2.Source.ToString();
			}

			if (!e.IsSuccess)
			{
				// Ignore download abort as we end up in weird places when downloading an image from a site
				// This doesn't refer to downloading anything in the video window context
				if (e.WebErrorStatus == CoreWebView2WebErrorStatus.OperationCanceled)
				{
					return;
				}

				string message = "Failed to load URL " + source + " with error " + e.WebErrorStatus + " (" + sender.GetType() + ")";
				DevToolsMessages.WriteTraceLine(message);
				// HtmlEncode keeps the URL and error text from adding markup. The error page's own
				// load then takes the success branch.
				WebView.NavigateToString("<html><body><h2>" + System.Net.WebUtility.HtmlEncode(message) + "</h2></body></html>");
			}
			else
			{
				const string message = "NavigationCompleted: ";
				DevToolsMessages.WriteTraceLine(message + " " + source + " (" + sender.GetType() + ")");
			}
		}
	}
}

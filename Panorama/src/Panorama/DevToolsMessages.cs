namespace Panorama
{
	using System;
	using System.Text.Json;

	using JetBrains.Annotations;

	using Microsoft.Web.WebView2.Core;
	using Microsoft.Web.WebView2.Wpf;

	public class Entry
	{
		public string level { get; set; }

		public string networkRequestId { get; set; }

		public string source { get; set; }

		public string text { get; set; }

		public double timestamp { get; set; }

		public string url { get; set; }
	}

	public class Message
	{
		public string level { get; set; }

		public string text { get; set; }

		public string url { get; set; }

		public int line { get; set; }
	}

	public class DevToolsRoot
	{
		[CanBeNull]
		public Message message { get; set; }

		[CanBeNull]
		public Entry entry { get; set; }
	}

	internal class DevToolsMessages
	{
		private static readonly DateTime StartTime = DateTime.Now;

		public static async void RequestConsoleMessages(WebView2 view)
		{
			view.CoreWebView2.GetDevToolsProtocolEventReceiver("Log.entryAdded").DevToolsProtocolEventReceived += ConsoleMessage;
			await view.CoreWebView2.CallDevToolsProtocolMethodAsync("Log.enable", "{}");

			view.CoreWebView2.GetDevToolsProtocolEventReceiver("Console.messageAdded").DevToolsProtocolEventReceived += ConsoleMessage;
			await view.CoreWebView2.CallDevToolsProtocolMethodAsync("Console.enable", "{}");

			view.CoreWebView2.GetDevToolsProtocolEventReceiver("Runtime.consoleAPICalled").DevToolsProtocolEventReceived += ConsoleMessage;
			await view.CoreWebView2.CallDevToolsProtocolMethodAsync("Runtime.enable", "{}");
		}

		public static void ConsoleMessage(object sender, CoreWebView2DevToolsProtocolEventReceivedEventArgs e)
		{
			var ts = DateTime.Now - StartTime;
			string data;

			try
			{
				DevToolsRoot root = JsonSerializer.Deserialize<DevToolsRoot>(e.ParameterObjectAsJson);

				if (root?.message != null)
				{
					Message m = root.message;
					data = $"{ts.TotalSeconds:0.000} console.{m.level}: {m.text} [{m.url}:{m.line}]";
				}
				else if (root?.entry != null)
				{
					Entry n = root.entry;
					data = $"{ts.TotalSeconds:0.000} network.{n.level}: {n.text} [{n.url}]";
				}
				else
				{
					data = e.ParameterObjectAsJson;
				}
			}
			catch (Exception)
			{
				// Something bad happened deserializing, just write the raw JSON
				data = e.ParameterObjectAsJson;
			}

			Console.WriteLine(data);
		}

		public static void WriteTraceLine(string display)
		{
#if DEBUG
			Console.WriteLine(display);
#endif
		}
	}
}

/*
 * Carries the ready WebView2 control to BrowserWindowReady handlers.
 */
namespace Panorama
{
	using System;
	using Microsoft.Web.WebView2.Wpf;

	public class BrowserWindowReadyArgs : EventArgs
	{
		public WebView2 view;

		public BrowserWindowReadyArgs(WebView2 v)
		{
			this.view = v;
		}
	}
}

namespace Panorama
{
	using System.Windows;

	using Microsoft.Web.WebView2.Core;
	using Microsoft.Web.WebView2.Wpf;

	public partial class AlertWindow : Window
	{
		public AlertWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Shows the message until a button is pressed: true for OK, false for Cancel or a close.
		/// </summary>
		public bool? ModalAlert(string message, string title, string okText, string cancelText)
		{
			Title = title;
			MessageText.Text = message;
			OkButton.Content = okText;
			CancelButton.Content = cancelText;
			return ShowDialog();
		}

		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}

		/// <summary>
		/// Shows a page's script dialog (alert, confirm, prompt) in place of the browser's own, and
		/// accepts it on OK. The page waits on the deferral until the dialog is closed.
		/// </summary>
		public static void NativeDialogForBrowser(WebView2 view, CoreWebView2ScriptDialogOpeningEventArgs e)
		{
			var deferral = e.GetDeferral();
			view.Dispatcher.InvokeAsync(() =>
			{
				var alert = new AlertWindow { Owner = Window.GetWindow(view) };
				if (alert.ModalAlert(e.Message, e.Uri, Properties.Resources.OK, Properties.Resources.Cancel) == true)
				{
					e.Accept();
				}

				deferral.Complete();
			});
		}
	}
}

/*
 * Each button runs one CobrowseWindow action, then ShowStatus writes the window's state into
 * StatusText, adding the action's boolean answer as a JavaScript literal when the action returns
 * one.
 */
namespace Panorama
{
	using System.Windows;

	using Glance.Panorama;

	/// <summary>
	/// The program's main window: it runs the cobrowse window's actions and shows the cobrowse
	/// state after each. Closing it ends the program.
	/// </summary>
	public partial class MenuWindow : Window
	{
		private readonly CobrowseWindow _cobrowseWindow;

		public MenuWindow(CobrowseWindow cobrowseWindow)
		{
			InitializeComponent();
			_cobrowseWindow = cobrowseWindow;
			Title = "Panorama " + typeof(MenuWindow).Assembly.GetName().Version;
		}

		private void ShowStatus(string answer = null)
		{
			// ShowStatus() shows only the state; ShowStatus("true") appends ", answered true".
			StatusText.Text = "State: " + _cobrowseWindow.state + (answer != null ? ", answered " + answer : "");
		}

		private void RemoteControl_Click(object sender, RoutedEventArgs e)
		{
			ShowStatus(GlanceObj.JSBool(_cobrowseWindow.RequestRemoteControl(true)));
		}

		private void ShowScreenshare_Click(object sender, RoutedEventArgs e)
		{
			_cobrowseWindow.AddScreenshare(ScreenshareKey.Text, true);
			ShowStatus();
		}

		private void ViewScreenshare_Click(object sender, RoutedEventArgs e)
		{
			_cobrowseWindow.AddScreenshare(ScreenshareKey.Text, false);
			ShowStatus();
		}

		private void EndScreenshare_Click(object sender, RoutedEventArgs e)
		{
			_cobrowseWindow.EndScreenshare();
			ShowStatus();
		}

		private void Video_Click(object sender, RoutedEventArgs e)
		{
			// IsChecked is a nullable bool, so an indeterminate check box counts as off; null and
			// zeros fill the remaining arguments.
			_cobrowseWindow.ToggleVideo(VideoCheck.IsChecked == true, null, 0, 0);
			ShowStatus();
		}

		private void SendAgentInfo_Click(object sender, RoutedEventArgs e)
		{
			// JSString quotes and escapes the typed name, so the text a"b becomes "a\"b" and the
			// object literal stays valid.
			string info = "{ name: " + GlanceObj.JSString(AgentName.Text)
				+ ", keyTakesAgentAction: " + GlanceObj.JSBool(KeyTakesAgentAction.IsChecked == true) + " }";
			ShowStatus(GlanceObj.JSBool(_cobrowseWindow.SendAgentInfo(info)));
		}

		private void EndSession_Click(object sender, RoutedEventArgs e)
		{
			_cobrowseWindow.EndSession();
			ShowStatus();
		}
	}
}

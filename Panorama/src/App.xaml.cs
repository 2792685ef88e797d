namespace Panorama
{
	using System.Linq;
	using System.Windows;

	using Glance.Panorama;

	/// <summary>
	/// The start: the main window, the cobrowse window, and the pipe that hands it URLs. A URL may
	/// also be given as the first argument.
	/// </summary>
	public partial class App : Application
	{
		protected override void OnStartup(StartupEventArgs e)
		{
			base.OnStartup(e);
			string url = e.Args.FirstOrDefault();
			var cobrowseWindow = new CobrowseWindow(new GlanceObj());

			new ClientAPIServer().Start(
				received => Dispatcher.Invoke(() => cobrowseWindow.Load(received)),
				busy => Dispatcher.Invoke(() =>
				{
					// Another instance already serves the pipe: it gets the URL, and this one ends.
					if (url != null)
					{
						ClientAPIServer.Send(url);
					}

					Shutdown();
				}));

			MainWindow = new MenuWindow(cobrowseWindow);
			MainWindow.Show();
			if (url != null)
			{
				cobrowseWindow.Load(url);
			}
		}
	}
}

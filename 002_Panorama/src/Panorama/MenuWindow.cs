namespace Panorama
{
	using System.Windows;

	/// <summary>
	/// The program's main window; closing it ends the program.
	/// </summary>
	public class MenuWindow : Window
	{
		public MenuWindow()
		{
			Title = "Panorama " + typeof(MenuWindow).Assembly.GetName().Version;
			Width = 320;
			Height = 120;
		}
	}
}

namespace Panorama
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text.Json;

	/// <summary>
	/// The program's settings, read from UserSettings.json beside it. A name the file lacks gives
	/// null or 0.
	/// </summary>
	public class UserSettings
	{
		public static readonly UserSettings Settings = new(Path.Combine(AppContext.BaseDirectory, "UserSettings.json"));

		private readonly Dictionary<string, JsonElement> _values;

		private UserSettings(string path)
		{
			_values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path));
		}

		public string GetString(string name)
		{
			return _values.TryGetValue(name, out var value) ? value.GetString() : null;
		}

		public int GetInt(string name)
		{
			return _values.TryGetValue(name, out var value) ? value.GetInt32() : 0;
		}
	}
}

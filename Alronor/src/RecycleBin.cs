using System;
using System.Globalization;
using System.IO;

namespace Alronor
{
	/// <summary>
	/// Sends files to the desktop's trash: the freedesktop.org home trash ($XDG_DATA_HOME/Trash,
	/// by default ~/.local/share/Trash). The file goes to Trash/files and a .trashinfo entry in
	/// Trash/info records where it came from, so the file manager can restore it.
	/// </summary>
	public class RecycleBin
	{
		public static void Delete(string fileName)
		{
			string fullName = Path.GetFullPath(fileName);
			string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
			if (dataHome == null || dataHome.Length == 0)
				dataHome = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Path.Combine(".local", "share"));
			string files = Path.Combine(dataHome, Path.Combine("Trash", "files"));
			string info = Path.Combine(dataHome, Path.Combine("Trash", "info"));
			Directory.CreateDirectory(files);
			Directory.CreateDirectory(info);

			// A name already in the trash gets a number before its extension: a.jpg, a.2.jpg, ...
			string name = Path.GetFileName(fullName);
			for (int i = 2; File.Exists(Path.Combine(files, name)) || Directory.Exists(Path.Combine(files, name)) || File.Exists(Path.Combine(info, name + ".trashinfo")); i++)
				name = Path.GetFileNameWithoutExtension(fullName) + "." + i + Path.GetExtension(fullName);

			// The info entry is written first, as the specification asks; the path is URI-escaped.
			string infoName = Path.Combine(info, name + ".trashinfo");
			using (StreamWriter writer = new StreamWriter(new FileStream(infoName, FileMode.CreateNew)))
			{
				writer.Write("[Trash Info]\nPath=" + Uri.EscapeDataString(fullName).Replace("%2F", "/")
					+ "\nDeletionDate=" + DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture) + "\n");
			}

			try
			{
				File.Move(fullName, Path.Combine(files, name));
			}
			catch
			{
				File.Delete(infoName);
				throw;
			}
		}
	}
}

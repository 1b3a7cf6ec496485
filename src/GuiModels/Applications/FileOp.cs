using System;
using System.IO;

namespace Agilent.BELDEREX.GuiModels.Applications
{
	/// <summary>Where the program keeps its files.</summary>
	public static class FileOp
	{
		/// <summary>The folders the program suggests to the user.</summary>
		public static class Hints
		{
			private static readonly Folder userDataDirectory = new Folder(Path.Combine(
				Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DataDisplay"));

			/// <summary>The user's own folder of the program: preferences, saved images.</summary>
			public static Folder UserDataDirectory
			{
				get { return userDataDirectory; }
			}
		}

		/// <summary>A folder of the program, created when its path is first asked for.</summary>
		public sealed class Folder
		{
			private readonly string fullPath;

			internal Folder(string fullPath)
			{
				this.fullPath = fullPath;
			}

			public string FullPath
			{
				get
				{
					Directory.CreateDirectory(this.fullPath);
					return this.fullPath;
				}
			}
		}
	}
}

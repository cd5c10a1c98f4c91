/*
 * Lazily created singleton that appends text to named files in a LinkerStatistic folder under the
 * persistent data path, creating the folder when needed.
 */
using UnityEngine;
using System.IO;

namespace Statistics
{
	public class FileWriter
	{
		private static FileWriter instance = null;
		public static FileWriter Instance {
			get {
				if (instance == null) {
					instance = new FileWriter ();
				}
				return instance;
			}
		}

		public void AppendToFile(string fileName, string text)
		{

			string path = Application.persistentDataPath + "/LinkerStatistic";
			// CreateDirectory does nothing if the folder already exists, so calling it on every
			// append is harmless.
			Directory.CreateDirectory(path);

			string filePath = path + "/" + fileName;
			File.AppendAllText(filePath, text);
		}

		
	}
}

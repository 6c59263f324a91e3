/*
 * Writes a byte array into a named file under the user's documents folder and returns the file's
 * full path, resolving the path with GetFilePath and then writing through CreateFile.
 */
using System;
using System.IO;

namespace Mobile.DAL.Android.Cloned
{
	public class FileStorage
	{
		public FileStorage ()
		{
		}

		public string CreateFileByName(string fileName, Byte[] data) 
		{
			string filePath = GetFilePath (fileName);
			CreateFile (filePath, data);
			return filePath;
		}

		public void CreateFile(string filePath, Byte[] data) 
		{	
			// FileMode.Create truncates an existing file, so its earlier contents are replaced,
			// not appended.
			using (FileStream fs = new FileStream (filePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite)) 
			{
				fs.Write (data, 0, data.Length);
			}
		}

		public string GetFilePath (string fileName)
		{
			string docFolder = System.Environment.GetFolderPath (System.Environment.SpecialFolder.MyDocuments, System.Environment.SpecialFolderOption.Create);
			string filePath = Path.Combine (docFolder, fileName);
			return filePath;
		}
	}
}

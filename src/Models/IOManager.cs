/*
 * Loads text, images and raw bytes for the application, either from file paths or from application
 * resource URIs.
 */
#region using
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
#endregion

namespace DravoTo.Models {
	public class IOManager : IIOManager {
		public string LoadFileAsString(string filepath) {
			using(StreamReader reader = new StreamReader(filepath)) {
				return reader.ReadToEnd();
			}
		}

		public string LoadResourceFileAsString(string uri) {
			// Both the resource stream and the reader are disposed when the method returns.
			using(Stream stream = Application.GetResourceStream(new Uri(uri)).Stream)
			using(StreamReader reader = new StreamReader(stream)) {
				return reader.ReadToEnd();
			}
		}

		public BitmapImage LoadResrouceFileAsBitmapImage(string uri) {
			return new BitmapImage(new Uri(uri));
		}

		public byte[] LoadFileAsBytes(string filepath) {
			byte[] ret;

			try {
				using(FileStream stream = new FileStream(filepath, FileMode.Open, FileAccess.Read)) {
					ret = new byte[stream.Length];
					stream.Read(ret, 0, ret.Length);
				}
			} catch(Exception ex) {
				// Any failure while opening or reading the file is rethrown as a plain Exception,
				// with the original exception kept as InnerException.
				throw new Exception("Can't Create Directory", ex);
			}

			return ret;
		}
	}
}

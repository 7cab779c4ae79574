/*
 * Classifies a file as image, video or audio by finding its lowercased extension in dot-delimited
 * lists.
 */
using System;
using System.IO;

namespace IXVEVO.CUE.TALSALIA.Utilities
{
	/// <summary>
	/// The kind of a media file, by its extension.
	/// </summary>
	public static class FileType
	{
		private const string Images = ".jpg.jpeg.jpe.jfif.bmp.gif.png.tif.tiff.";
		private const string Videos = ".avi.mpg.mpeg.mpe.mov.qt.wmv.asf.mp4.m4v.3gp.";
		private const string Audios = ".wav.mp3.wma.mid.midi.aif.aiff.au.m4a.";

		private static bool Is(string filename, string extensions)
		{
			string ext = Path.GetExtension(filename).ToLowerInvariant();
			// Adding a trailing dot matches whole entries only, so ".mp" is searched as ".mp." and
			// is not found. A missing extension fails the length test.
			return ext.Length > 1 && extensions.IndexOf(ext + ".", StringComparison.Ordinal) >= 0;
		}

		public static bool IsImage(string filename) { return Is(filename, Images); }
		public static bool IsVideo(string filename) { return Is(filename, Videos); }
		public static bool IsAudio(string filename) { return Is(filename, Audios); }
	}
}

using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using IXVEVO.CUE.TALSALIA.Utilities;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// Builds the picture browser of a backup disc under BaseDirectory: a thumbnail of each picture in ThumbsDirectory and
	/// a page in FilesDirectory showing them, each linked to its picture in SourceDirectory.
	/// </summary>
	public class PictureBrowserGenerator
	{
		private ArrayList names = new ArrayList();
		private Size thumbSize = new Size( 120, 120 );

		public string BaseDirectory { get; set; }
		public string ThumbsDirectory { get; set; }
		public string FilesDirectory { get; set; }
		public string SourceDirectory { get; set; }
		public string Title { get; set; }
		public string Summary { get; set; }

		/// <summary>
		/// Makes the thumbnail of a picture (none for a file that is not an image) and lists it on the page.
		/// </summary>
		/// <returns>The thumbnail's file.</returns>
		public string Add( string imagePath )
		{
			string name = Path.GetFileName( imagePath );
			string thumb = Path.Combine( Path.Combine( BaseDirectory, ThumbsDirectory ), name + ".jpg" );
			Directory.CreateDirectory( Path.GetDirectoryName( thumb ) );
			try
			{
				using ( Image image = Image.FromFile( imagePath ) )
				using ( Bitmap small = new Bitmap( image, Utils.ResizeToFrameMaintainingAspectRatio( image.Size, thumbSize ) ) )
					small.Save( thumb, ImageFormat.Jpeg );
			}
			catch ( Exception e )
			{
				Utils.Trace( this, "No thumbnail for {0}: {1}", imagePath, e.Message );
			}
			names.Add( name );
			return thumb;
		}

		public void WritePage()
		{
			string dir = Path.Combine( BaseDirectory, FilesDirectory );
			Directory.CreateDirectory( dir );
			using ( StreamWriter page = new StreamWriter( Path.Combine( dir, "index.html" ) ) )
			{
				page.WriteLine( "<html><head><title>{0}</title></head><body><h1>{0}</h1><p>{1}</p>", HttpUtility.HtmlEncode( Title ), HttpUtility.HtmlEncode( Summary ) );
				foreach ( string name in names )
					page.WriteLine( "<a href=\"../{0}/{1}\"><img src=\"../{2}/{1}.jpg\" alt=\"{1}\"></a>", SourceDirectory, name, ThumbsDirectory );
				page.WriteLine( "</body></html>" );
			}
		}
	}
}

/*
 * Opens its own image manager interop object on a catalog directory, either Utils.ImgMgrDir or one
 * the caller gives, and exposes the shared ImageManagerProxy singleton beside it. Each constructor
 * initializes, sets the directory, then activates the catalog, tracing and rethrowing any failure.
 */
using System;
using IXVEVO.CUE.ImageManager.Interop;
using IXVEVO.CUE.TALSALIA.Utilities;

namespace IXVEVO.CUE.TALSALIA.AssetManagement
{
	/// <summary>
	/// Summary description for ImageManagerWrapper.
	/// </summary>
	public class ImageManagerWrapper : IDisposable
	{
		public ImageManagerWrapper()
		{
			try
			{
				imageManagerComObject = new ImageMgrClass();
				imageManagerComObject.Init();
				imageManagerComObject.SetDatabaseDirectory (Utils.ImgMgrDir);
				imageManagerComObject.SetCatalogActive ();
			}
			catch(Exception ex)
			{
				Utils.Trace(this,"Bronk! {0}",ex.Message);
				throw;
			}
		}
		public ImageManagerWrapper(string alternateDbDir)
		{
			try
			{
				imageManagerComObject = new ImageMgrClass();
				imageManagerComObject.Init();
				//Use the supplied catalog directory.
				imageManagerComObject.SetDatabaseDirectory (alternateDbDir);
				imageManagerComObject.SetCatalogActive ();
			}
			catch(Exception ex)
			{
				Utils.Trace(this,"Bronk! {0}",ex.Message);
				throw;
			}
		}
		public void Dispose(bool disposing)
		{
			if (disposing)
			Dispose();
		}
		public void Dispose()
		{
			// Also closes the shared proxy, so other users see it terminated until an Init-calling
			// getter runs; if the singleton did not exist yet, Proxy builds it first.
			Proxy.Close();
			if (imageManagerComObject != null)
				imageManagerComObject.Term();
			System.GC.SuppressFinalize(this);
		}

		private ImageMgrClass			imageManagerComObject		= null;

		public ImageManagerProxy		Proxy
		{
			get
			{
				return(ImageManagerProxy.GetInstance());
			}
		}
	} // class
}

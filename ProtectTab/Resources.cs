using System;
using System.Text;
using System.Reflection;

namespace ProtectTab
{
	/// <summary>
	/// This class provides the resources for the tab, including strings
	/// and graphics.  This also provides the mechanism for the string and graphics
	/// resource manager to be initialized and destroyed.
	/// </summary>
	public class Resources
	{
		/// <summary>
		/// Initialize the string and graphics resource managers.
		/// </summary>
		public Resources()
		{
			// Strings
			_stringsResourceManager = new FlexibleResourceManager( "ProtectTab.strings", this.GetType().Assembly );

			// Graphics
			_graphicsResourceManager = new FlexibleResourceManager( "ProtectTab.graphics", GetType().Assembly );
		}

		/// <summary>
		/// Get the string resource manager.
		/// </summary>
		public System.Resources.ResourceManager StringResourceManager
		{
			get
			{
				return _stringsResourceManager;
			}
		}

		/// <summary>
		/// Get the graphics resource manager.
		/// </summary>
		public System.Resources.ResourceManager GraphicsResourceManager
		{
			get
			{
				return _graphicsResourceManager;
			}
		}

		#region Private Members
		private System.Resources.ResourceManager _stringsResourceManager = null;
		private System.Resources.ResourceManager _graphicsResourceManager = null;

		private class FlexibleResourceManager : System.Resources.ResourceManager
		{
			public FlexibleResourceManager( string baseName, System.Reflection.Assembly assembly )
				:base( baseName, assembly )
			{	
			}

			/// <summary>
			/// The formatted trace text is returned but the callers here discard it.
			/// </summary>
			private string Trace( string msg, params object[] things )
			{
				return IXVEVO.CUE.TALSALIA.Utilities.Utils.Trace( this, msg, things );
			}

			public override string GetString( string name )
			{
				Trace( "Request for \"{0}\"", name );
				// The built-in lookup runs first so that its value is the fallback when the
				// service has nothing.
				string rc = base.GetString( name );
				Trace( "base.GetString( \"{0}\" ) -> \"{1}\"", name, rc );

				// The tab-title key is matched ignoring case and is always answered from the
				// shared translation service's "pt.tab title" entry, never from the built-in
				// resource.
				if ( name.ToLower() == Resources.TabStringID.ToLower() )
				{
					rc = IXVEVO.CUE.TALSALIA.Localization.GString.Instance[ "pt.tab title" ];
				}
				else
				{
					// A translation replaces the built-in text only when the service's answer
					// differs from what it returns for the key "No such animal", which is taken as
					// its reply for an unknown key; otherwise the built-in value, possibly null,
					// is kept.
					if(IXVEVO.CUE.TALSALIA.Localization.GString.Instance[name] != IXVEVO.CUE.TALSALIA.Localization.GString.Instance["No such animal"])
					{
						rc = IXVEVO.CUE.TALSALIA.Localization.GString.Instance[ name ];
					}
				}

				Trace( "returning \"{0}\"", rc );
				return rc;
			}
		}
		#endregion

		#region Strings and Graphics

		/// <summary>
		/// A string resource ID used to test the resource mechanism.
		/// </summary>
		public static readonly string MyResourceKey = "sample";

		/// <summary>
		/// This is the string ID of a string resource containing the title 
		/// of the tab.
		/// </summary>
		public static readonly string TabStringID = "TabStringID";

		/// <summary>
		/// This is the string ID of a string resource containing a more descriptive
		/// phrase.
		/// </summary>
		public static readonly string TabText = "TabText";

		#endregion ( Strings and Graphics )
	}



  /// <summary>
  /// Maintains a singleton resources class.
  /// </summary>
  public class ResourcesFactory
  {
    #region Private members
    private static Resources _Resources = null;

    /// <summary>
    /// The private constructor allows access only through the static property.
    /// </summary>
    private ResourcesFactory()
      {
      }
    #endregion Private members

    /// <summary>
    /// The singleton resources class.
    /// </summary>
    public static Resources Resources
      {
      get
        {
        // Created lazily on first access with no locking, so two threads arriving together could
        // each build a separate instance.
        if ( _Resources == null )
          {
          _Resources = new Resources();
          }
        return _Resources;
        }
      }
  }
}

// Stands in for the album manifest mapper of the disc core (IXVEVO.CUE.hpodmpv_md.interop: HPODAIMapper, its coclass
// HPODAIMapperClass and interface IHPODAIMapper): saves an album to a manifest (.PVM) or album info XML file and reads a
// manifest back, its files made absolute, in the format the disc server stand-in writes onto a disc (AlbumManifest).
using IXVEVO.CUE.hpodserv.interop;
using A = IXVEVO.CUE.hpodai.interop;

namespace IXVEVO.CUE.hpodmpv_md.interop
{
	public interface IHPODAIMapper
	{
		void saveToManifest(IHPODAlbumInfo albumInfo, string filename);
		void extractFromManifestAbsolutized(string filename, A.IHPODAlbumInfo albumInfo);
		void _saveToAlbumInfoXML(IHPODAlbumInfo albumInfo, string filename);
	}

	public interface HPODAIMapper : IHPODAIMapper { }

	public class HPODAIMapperClass : HPODAIMapper
	{
		public void saveToManifest(IHPODAlbumInfo albumInfo, string filename) { AlbumManifest.Save(albumInfo, filename, null); }
		public void extractFromManifestAbsolutized(string filename, A.IHPODAlbumInfo albumInfo) { AlbumManifest.Load(filename, albumInfo); }
		public void _saveToAlbumInfoXML(IHPODAlbumInfo albumInfo, string filename) { AlbumManifest.Save(albumInfo, filename, null); }
	}
}

// Stands in for the interfaces of the disc server's typelib (IXVEVO.CUE.hpodserv.interop) that the objects of the
// asset info library (HPODAI.cs) implement as well: one COM object answers to both typelibs' interfaces.
using System.Collections;
using IXVEVO.CUE.hpodai.interop;

namespace IXVEVO.CUE.hpodserv.interop
{
	public interface IHPODAIBase
	{
		tagHPODAssetTypeGroup GetAssetTypeGroup();
	}

	public interface IHPODAIAssetList : IEnumerable
	{
		int Count { get; }
	}

	public interface IHPODAI3LineTitleStill
	{
		string TitleLine1 { get; set; }
		string TitleLine2 { get; set; }
	}

	public interface IHPODAlbumParameters
	{
		int StillDuration { get; set; }
	}

	public interface IHPODAlbumInfo
	{
		IHPODAIAssetList ForegroundAssetList { get; set; }
		IHPODAI3LineTitleStill ThreeLineTitleStill { get; set; }
		IHPODAlbumParameters GetAlbumParameters();
	}

	public interface IHPODAIRootError
	{
		IHPODAIAssetList ForegroundAssetList { get; }
	}
}

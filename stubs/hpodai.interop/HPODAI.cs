// Stands in for the COM interop assembly of the disc "asset info" library (IXVEVO.CUE.hpodai.interop):
// asset lists, album info and still/video items as plain data.
using System;
using System.Collections;
using S = IXVEVO.CUE.hpodserv.interop;

namespace IXVEVO.CUE.hpodai.interop
{
	public enum tagHPODAssetType
	{
		HPODAssetTypeStill, HPODAssetTypeStillAudioEmbedded, HPODAssetTypeStillAudioFile,
		HPODAssetTypeVideo, HPODAssetTypeVideoAudioEmbedded, HPODAssetTypeVideoAudioFile,
		HPODAssetImage = HPODAssetTypeStill
	}

	public enum tagHPODAssetTypeGroup
	{
		HPODAssetTypeGroupStill, HPODAssetTypeGroupVideo,
		HPOD_ASSET_TYPE_GROUP_STILL_AUDIO = HPODAssetTypeGroupStill, HPOD_ASSET_TYPE_GROUP_VIDEO_AUDIO = HPODAssetTypeGroupVideo
	}

	public interface IHPODAIBase
	{
		tagHPODAssetTypeGroup GetAssetTypeGroup();
	}

	public interface IHPODAIStillAudio : IHPODAIBase
	{
		tagHPODAssetType AssetType { get; }
		string StillSourceFile { get; }
		string StillOriginalFile { get; set; }
	}

	public interface IHPODAIVideoAudio : IHPODAIBase
	{
		tagHPODAssetType AssetType { get; }
		string VisualSourceFile { get; }
		string VisualOriginalFile { get; }
	}

	public interface IHPODAIAssetList
	{
		int Count { get; }
		object this[int index] { get; }
		void AddStillAudio( tagHPODAssetType assetType, string stillSourceFile, string stillOriginalFile, string audioSourceFile, string audioOriginalFile,
			bool stillIsCopy, string stillCaption, bool audioIsCopy, string audioCaption, int duration, object arg11, object arg12, object arg13, object arg14 );
	}

	public interface IHPODAlbumInfo
	{
		IHPODAIAssetList ForegroundAssetList { get; }
	}

	/// <summary>One asset: a still (with its audio) or, by its type, a video.</summary>
	public class HPODAIStillAudioClass : IHPODAIStillAudio, IHPODAIVideoAudio, S.IHPODAIBase
	{
		tagHPODAssetType assetType;
		public HPODAIStillAudioClass( tagHPODAssetType type, string source, string original )
		{
			assetType = type;
			StillSourceFile = source;
			StillOriginalFile = original;
		}
		public tagHPODAssetType AssetType { get { return assetType; } }
		public string StillSourceFile { get; }
		public string StillOriginalFile { get; set; }
		public string VisualSourceFile { get { return StillSourceFile; } }
		public string VisualOriginalFile { get { return StillOriginalFile; } }
		public tagHPODAssetTypeGroup GetAssetTypeGroup()
		{
			return assetType >= tagHPODAssetType.HPODAssetTypeVideo ? tagHPODAssetTypeGroup.HPODAssetTypeGroupVideo : tagHPODAssetTypeGroup.HPODAssetTypeGroupStill;
		}
	}

	/// <summary>An ordered list of assets; the indexer counts from 1.</summary>
	public class HPODAIAssetListClass : IHPODAIAssetList, S.IHPODAIAssetList
	{
		ArrayList items = new ArrayList();
		public int Count { get { return items.Count; } }
		public object this[int index] { get { return items[index - 1]; } }
		public void AddStillAudio( tagHPODAssetType assetType, string stillSourceFile, string stillOriginalFile, string audioSourceFile, string audioOriginalFile,
			bool stillIsCopy, string stillCaption, bool audioIsCopy, string audioCaption, int duration, object arg11, object arg12, object arg13, object arg14 )
		{
			// Only the asset type and the two still files are kept here; the audio files, caption,
			// copy flags, duration and the last four arguments are dropped.
			items.Add( new HPODAIStillAudioClass( assetType, stillSourceFile, stillOriginalFile ) );
		}
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}

	public class HPODAI3LineTitleStillClass : S.IHPODAI3LineTitleStill
	{
		public string TitleLine1 { get; set; }
		public string TitleLine2 { get; set; }
	}

	/// <summary>An album: its foreground assets, title still and parameters (also a root error listing invalid assets).</summary>
	public class HPODAlbumInfoClass : IHPODAlbumInfo, S.IHPODAlbumInfo, S.IHPODAlbumParameters, S.IHPODAIRootError
	{
		S.IHPODAIAssetList assets = new HPODAIAssetListClass();
		public S.IHPODAIAssetList ForegroundAssetList { get { return assets; } set { assets = value; } }
		IHPODAIAssetList IHPODAlbumInfo.ForegroundAssetList { get { return assets as IHPODAIAssetList; } }
		public S.IHPODAI3LineTitleStill ThreeLineTitleStill { get; set; }
		public int StillDuration { get; set; }
		public S.IHPODAlbumParameters GetAlbumParameters() { return this; }
	}
}

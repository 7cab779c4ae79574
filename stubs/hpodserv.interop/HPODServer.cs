// Stands in for the disc server of the disc core (interop.hpodcore3: IXVEVO.CUE.hpodserv.interop.HPODServerClass and its
// enums). Its drives are the folders of the setting "Disc Drives" (HKCU\Software\MellaDor\DigitalImaging\Plus\Protect Tab,
// ';'-separated): no disc = a missing folder, a blank disc = an empty folder, anything else a written disc. It keeps the
// added files and the album, runs the encode, prepare, premaster and burn steps in the background, and Burn writes the
// files, the album's pictures, its manifest MEMDISC\ALBUM_A\ALBUM.PVM and its print items (one-page PDFs,
// MEMDISC\ALBUM_A\PRINT\PDF\<item>.PDF) into the drive folder.
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;
using Microsoft.Win32;
using IXVEVO.CUE.hpodai.interop;
using A = IXVEVO.CUE.hpodai.interop;

namespace IXVEVO.CUE.hpodserv.interop
{
	public enum HPODCoreErrorCode
	{
		HPODCoreErrorNotFoundInDrive = 1, HPODCoreErrorDiscNotBlank, HPODCoreErrorDiscFull, HPODCoreErrorInvalidAsset,
		HPODCoreErrorNoAlbum, HPODCoreErrorNoDrive, HPODCoreErrorCancelled, HPODCoreErrorBusy, HPODCoreErrorFailed
	}

	public enum tagHPODCoreDriveCaps { HPODCoreDriveCapBurnCD = 1 }

	public enum tagHPODDiscType { HPODDiscTypeNoDisc, HPODDiscTypeCDRDisc, HPODDiscTypeCDRWDisc }

	public class HPODServerClass
	{
		const long Capacity = 700000000L;	// an 80-minute CD-R
		const string AlbumFolder = "MEMDISC/ALBUM_A/";
		static readonly int[] Speeds = { 4, 8, 16, 24, 32, 48 };
		static readonly string[] PrintItems = { "top", "bottom", "full", "insert", "slimline", "dvd", "contact" };
		string[] drives = new string[0];
		string drive, manifest;
		ArrayList files = new ArrayList();	// { source file, path on the disc }
		bool slideShow = true;
		int burnSpeed;
		HPODCoreErrorCode error;
		Step slides, encode, prepare, premaster, burn;

		public IHPODAlbumInfo AlbumInfo { get; set; }

		/// <summary>
		/// In this stub every argument is ignored, and the drives come only from the "Disc Drives"
		/// setting.
		/// </summary>
		public void Init(string brand, string device, string language, uint discType, string userName, bool optimized)
		{
			string list = Registry.GetValue(@"HKEY_CURRENT_USER\Software\MellaDor\DigitalImaging\Plus\Protect Tab", "Disc Drives", "") as string;
			drives = Array.FindAll(Array.ConvertAll((list ?? "").Split(';'), d => d.Trim()), d => d.Length > 0);
		}

		public void SetJobTicketPath(string path) { SetJobTicketString(File.ReadAllText(path)); }

		public void SetJobTicketString(string xml)
		{
			XmlDocument ticket = new XmlDocument();
			ticket.LoadXml(xml);
			XmlNode value = ticket.SelectSingleNode("//data[@name='dvd_slideshow']/value");
			slideShow = value == null || bool.Parse(value.InnerText.Trim());
		}

		#region Drives and discs
		public object GetAvailableDriveNumbers(tagHPODCoreDriveCaps caps)
		{
			int[] numbers = new int[drives.Length];
			for (int i = 0; i < numbers.Length; i++)
				numbers[i] = i;
			return numbers;
		}

		public void GetDrive(int driveNumber)
		{
			if (driveNumber < 0 || driveNumber >= drives.Length)
				throw Fail(HPODCoreErrorCode.HPODCoreErrorNoDrive);
			drive = drives[driveNumber];
		}

		public object GetDriveSpeeds()
		{
			DiscFolder();
			// The same fixed list comes back for every drive folder, whereas a real drive reports
			// the speeds that it and its disc support.
			return Speeds.Clone();
		}

		public void SetBurnSpeed(int speed) { burnSpeed = speed; }

		/// <summary>Throws unless a blank disc is in the drive.</summary>
		public void CheckDiscInDrive()
		{
			if (Directory.GetFileSystemEntries(DiscFolder()).Length > 0)
				throw Fail(HPODCoreErrorCode.HPODCoreErrorDiscNotBlank);
		}

		public HPODCoreErrorCode GetErrorCode() { return error; }

		public tagHPODDiscType GetDiscType()
		{
			// Any existing folder counts as a CD-R, so CD-RW is never reported even though the
			// enum has it.
			return drive != null && Directory.Exists(drive) ? tagHPODDiscType.HPODDiscTypeCDRDisc : tagHPODDiscType.HPODDiscTypeNoDisc;
		}

		public void Erase()
		{
			foreach (string entry in Directory.GetFileSystemEntries(DiscFolder()))
				if (Directory.Exists(entry))
					Directory.Delete(entry, true);
				else
					File.Delete(entry);
		}

		/// <summary>A folder has no tray: the user changes the disc by emptying or removing the folder.</summary>
		public void Eject(bool eject) { }

		public long GetDiscSpaceUsed()
		{
			long used = 0;
			foreach (string[] file in DiscFiles())
				used += (new FileInfo(file[0]).Length + 2047) / 2048 * 2048;
			return used;
		}

		string DiscFolder()
		{
			if (drive == null)
				throw Fail(HPODCoreErrorCode.HPODCoreErrorNoDrive);
			if (!Directory.Exists(drive))
				throw Fail(HPODCoreErrorCode.HPODCoreErrorNotFoundInDrive);
			return drive;
		}

		COMException Fail(HPODCoreErrorCode code, string message = null)
		{
			error = code;
			return new COMException(message ?? code.ToString(), unchecked((int)0x80040200) + (int)code);
		}
		#endregion

		#region Files and album
		public void AddFile(string sourceFile, string dest83, string destJoliet, DateTime fileTime, bool flag)
		{
			if (!File.Exists(sourceFile))
				throw Fail(HPODCoreErrorCode.HPODCoreErrorInvalidAsset);
			// The 8.3 name, the file time and the flag are not used; only the source and the
			// Joliet path are kept for Burn.
			files.Add(new string[] { sourceFile, destJoliet });
		}

		public void SetMPV(string mpvFile)
		{
			HPODAlbumInfoClass album = new HPODAlbumInfoClass();
			AlbumManifest.Load(mpvFile, album);
			AlbumInfo = album;
		}

		public void FixupAlbumInfo()
		{
			if (AlbumInfo == null)
				throw Fail(HPODCoreErrorCode.HPODCoreErrorNoAlbum);
			if (AlbumInfo.ThreeLineTitleStill == null)
				AlbumInfo.ThreeLineTitleStill = new HPODAI3LineTitleStillClass();
			foreach (IHPODAIStillAudio asset in AlbumInfo.ForegroundAssetList)
				if (string.IsNullOrEmpty(asset.StillOriginalFile))
					asset.StillOriginalFile = asset.StillSourceFile;
		}

		/// <summary>The album's assets whose files are missing; null when all are there.</summary>
		public IHPODAIRootError ValidateAssets(bool flag)
		{
			if (AlbumInfo == null)
				throw Fail(HPODCoreErrorCode.HPODCoreErrorNoAlbum);
			HPODAlbumInfoClass invalid = new HPODAlbumInfoClass();
			foreach (IHPODAIStillAudio asset in AlbumInfo.ForegroundAssetList)
				if (!File.Exists(asset.StillSourceFile))
					((A.IHPODAlbumInfo)invalid).ForegroundAssetList.AddStillAudio(asset.AssetType, asset.StillSourceFile, asset.StillOriginalFile,
						"", "", true, "", true, "", 0, null, null, null, null);
			return invalid.ForegroundAssetList.Count > 0 ? invalid : null;
		}

		/// <summary>The album's pictures: { source file, path under the album folder }.</summary>
		ArrayList Pictures()
		{
			ArrayList pictures = new ArrayList();
			if (AlbumInfo != null)
				foreach (IHPODAIStillAudio asset in AlbumInfo.ForegroundAssetList)
					pictures.Add(new string[] { asset.StillSourceFile, "PICTURES/" + (pictures.Count + 1).ToString("0000") + Path.GetExtension(asset.StillSourceFile) });
			return pictures;
		}

		/// <summary>Everything the disc gets: the added files, the pictures and (once premastered) the manifest.</summary>
		ArrayList DiscFiles()
		{
			ArrayList all = new ArrayList(files);
			foreach (string[] picture in Pictures())
				all.Add(new string[] { picture[0], AlbumFolder + picture[1] });
			if (manifest != null)
				all.Add(new string[] { manifest, AlbumFolder + "ALBUM.PVM" });
			return all;
		}
		#endregion

		#region Steps
		public void EncodeSlideShow(bool async)
		{
			slides = Run(async, s =>
			{
				if (!slideShow)
					return;
				// No video is made here: with dvd_slideshow on, a text file listing each picture's
				// disc path and the still duration goes onto the disc as SLIDESHOW.TXT.
				string list = Path.GetTempFileName();
				using (StreamWriter w = new StreamWriter(list))
					foreach (string[] picture in Pictures())
						w.WriteLine("{0} {1}", picture[1], AlbumInfo.GetAlbumParameters().StillDuration);
				files.Add(new string[] { list, AlbumFolder + "SLIDESHOW.TXT" });
			});
		}

		public void EncodeAssets(bool async)
		{
			encode = Run(async, s =>
			{
				// Nothing is encoded: the step only checks that each picture's file exists and
				// counts it toward the progress.
				ArrayList pictures = Pictures();
				s.Total = pictures.Count;
				foreach (string[] picture in pictures)
				{
					if (!File.Exists(picture[0]))
						throw Fail(HPODCoreErrorCode.HPODCoreErrorInvalidAsset);
					s.Done++;
				}
			});
		}

		public void PrepareAssets(bool async)
		{
			prepare = Run(async, s =>
			{
				ArrayList all = DiscFiles();
				s.Total = all.Count;
				foreach (string[] file in all)
				{
					if (s.Cancelled)
						throw Fail(HPODCoreErrorCode.HPODCoreErrorCancelled);
					if (!File.Exists(file[0]))
						throw Fail(HPODCoreErrorCode.HPODCoreErrorInvalidAsset);
					s.Done++;
				}
			});
		}

		public void Premaster()
		{
			premaster = Run(false, s =>
			{
				if (AlbumInfo == null)
					throw Fail(HPODCoreErrorCode.HPODCoreErrorNoAlbum);
				if (GetDiscSpaceUsed() > Capacity)
					throw Fail(HPODCoreErrorCode.HPODCoreErrorDiscFull);
				string file = Path.GetTempFileName();
				AlbumManifest.Save(AlbumInfo, file, Array.ConvertAll(Pictures().ToArray(), p => ((string[])p)[1]));
				manifest = file;
			});
		}

		public void Burn(int speed, bool burnExtraData, bool useFreespaceData)
		{
			// The burn speed is the smaller of the requested speed and any speed set earlier:
			// SetBurnSpeed(8) and then Burn(16) burns at 8. burnExtraData and useFreespaceData are
			// not used.
			burnSpeed = Math.Min(speed, burnSpeed > 0 ? burnSpeed : speed);
			burn = Run(true, s =>
			{
				// The speed only feeds the time estimate until the first file is copied; the files
				// themselves are copied as fast as the folder takes them.
				s.Rate = burnSpeed * 150000L;
				CheckDiscInDrive();
				ArrayList all = DiscFiles();
				foreach (string[] file in all)
					s.Total += new FileInfo(file[0]).Length;
				foreach (string[] file in all)
				{
					if (s.Cancelled)
						throw Fail(HPODCoreErrorCode.HPODCoreErrorCancelled);
					string target = Path.Combine(drive, file[1].Replace('\\', '/').TrimStart('/'));
					Directory.CreateDirectory(Path.GetDirectoryName(target));
					File.Copy(file[0], target, true);
					s.Done += new FileInfo(file[0]).Length;
				}
				string print = Directory.CreateDirectory(Path.Combine(drive, AlbumFolder + "PRINT/PDF")).FullName;
				foreach (string item in PrintItems)
					WritePrintItem(Path.Combine(print, item + ".PDF"), item);
			});
		}

		/// <summary>A one-page PDF of the album: its title, the date, the count and names of its pictures, the item's name.</summary>
		void WritePrintItem(string file, string item)
		{
			ArrayList lines = new ArrayList { AlbumInfo.ThreeLineTitleStill.TitleLine1, AlbumInfo.ThreeLineTitleStill.TitleLine2,
				DateTime.Now.ToShortDateString(), AlbumInfo.ForegroundAssetList.Count + " pictures:" };
			foreach (IHPODAIStillAudio asset in AlbumInfo.ForegroundAssetList)
				lines.Add(Path.GetFileName(asset.StillOriginalFile));
			lines.Add(item);
			StringBuilder text = new StringBuilder("BT /F1 12 Tf 72 756 Td 16 TL");
			foreach (string line in lines)
				text.Append(" (" + line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") '");
			text.Append(" ET");
			string[] objects = { "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
				"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
				"<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>", "<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream" };
			StringBuilder pdf = new StringBuilder("%PDF-1.4\n"), xref = new StringBuilder("xref\n0 6\n0000000000 65535 f \n");
			for (int i = 0; i < objects.Length; i++)
			{
				xref.Append(pdf.Length.ToString("0000000000") + " 00000 n \n");
				pdf.Append(i + 1 + " 0 obj\n" + objects[i] + "\nendobj\n");
			}
			File.WriteAllText(file, pdf.ToString() + xref + "trailer\n<< /Size 6 /Root 1 0 R >>\nstartxref\n" + pdf.Length + "\n%%EOF\n", Encoding.GetEncoding(28591));
		}

		public bool IsEncodeSlideShowDone() { return Finished(slides); }
		public bool IsEncodeAssetsDone() { return Finished(encode); }
		public bool IsPrepareAssetsDone() { return Finished(prepare); }
		public bool IsPremasterDone() { return Finished(premaster); }
		public bool IsBurnDone() { return Finished(burn); }
		public void EncodeSlideShowSucceeded() { Succeeded(slides); }
		public void EncodeAssetsSucceeded() { Succeeded(encode); }
		public void PrepareAssetsSucceeded() { Succeeded(prepare); }
		public void PremasterSucceeded() { Succeeded(premaster); }
		public void BurnSucceeded() { Succeeded(burn); }
		public int GetEncodeSlideShowProgressPercent() { return slides == null ? 0 : slides.Percent; }
		public int GetEncodeAssetsProgressPercent() { return encode == null ? 0 : encode.Percent; }
		public int GetPrepareAssetsProgressPercent() { return prepare == null ? 0 : prepare.Percent; }
		public int GetPremasterProgressPercent() { return premaster == null ? 0 : premaster.Percent; }
		public int GetBurnProgressPercent() { return burn == null ? 0 : burn.Percent; }
		public int GetEncodeSlideShowTimeRemaining() { return slides == null ? -1 : slides.Remaining; }
		public int GetEncodeAssetsTimeRemaining() { return encode == null ? -1 : encode.Remaining; }
		public int GetPrepareAssetsTimeRemaining() { return prepare == null ? -1 : prepare.Remaining; }
		public int GetPremasterTimeRemaining() { return premaster == null ? -1 : premaster.Remaining; }
		public int GetBurnTimeRemaining() { return burn == null ? -1 : burn.Remaining; }
		public int GetBurnElapsedTime() { return burn == null ? 0 : burn.Elapsed; }
		public void CancelPrepareAssets() { Cancel(prepare); }
		public void CancelPremaster() { Cancel(premaster); }
		public void CancelBurn() { Cancel(burn); }

		static bool Finished(Step s) { return s != null && s.Finished; }
		static void Cancel(Step s) { if (s != null) s.Cancelled = true; }

		void Succeeded(Step s)
		{
			if (!Finished(s))
				throw Fail(HPODCoreErrorCode.HPODCoreErrorBusy);
			if (s.Error != null)
				throw s.Error;
		}

		/// <summary>Runs a step's work, on a background thread when async; its failure is kept for ...Succeeded().</summary>
		Step Run(bool async, Action<Step> work)
		{
			Step s = new Step();
			ThreadStart body = delegate
			{
				try { work(s); }
				catch (COMException e) { s.Error = e; }
				catch (Exception e) { s.Error = Fail(HPODCoreErrorCode.HPODCoreErrorFailed, e.Message); }
				s.End = Environment.TickCount;
				s.Finished = true;
			};
			if (async)
				new Thread(body) { IsBackground = true }.Start();
			else
				body();
			return s;
		}

		class Step
		{
			public readonly int Start = Environment.TickCount;
			public int End;
			public long Done, Total, Rate;	// Rate: bytes a second
			public volatile bool Finished, Cancelled;
			public COMException Error;
			public int Percent { get { return Total > 0 ? (int)(100 * Done / Total) : Finished ? 100 : 0; } }
			/// <summary>Seconds.</summary>
			public int Elapsed { get { return ((Finished ? End : Environment.TickCount) - Start) / 1000; } }
			public int Remaining { get { return Finished ? 0 : Done > 0 ? (int)(Elapsed * (Total - Done) / Done) : Rate > 0 ? (int)(Total / Rate) : -1; } }
		}
		#endregion
	}

	/// <summary>
	/// The album manifest (.PVM) as the core writes it onto a disc and the mapper saves and reads it: XML with the title
	/// lines, the still duration and each asset's type, file and original file.
	/// </summary>
	public static class AlbumManifest
	{
		/// <param name="sources">The assets' files as written (relative to the manifest's folder); null for their own.</param>
		public static void Save(IHPODAlbumInfo album, string file, string[] sources)
		{
			using (XmlWriter w = XmlWriter.Create(file, new XmlWriterSettings { Indent = true }))
			{
				IHPODAI3LineTitleStill title = album.ThreeLineTitleStill;
				w.WriteStartElement("album");
				w.WriteAttributeString("title1", title == null ? "" : title.TitleLine1);
				w.WriteAttributeString("title2", title == null ? "" : title.TitleLine2);
				w.WriteAttributeString("stillDuration", album.GetAlbumParameters().StillDuration.ToString());
				int i = 0;
				foreach (IHPODAIStillAudio asset in album.ForegroundAssetList)
				{
					w.WriteStartElement("asset");
					w.WriteAttributeString("type", asset.AssetType.ToString());
					w.WriteAttributeString("source", sources == null ? asset.StillSourceFile : sources[i]);
					w.WriteAttributeString("original", asset.StillOriginalFile);
					w.WriteEndElement();
					i++;
				}
			}
		}

		/// <summary>Adds the manifest's assets to the album, their files made absolute from the manifest's folder.</summary>
		public static void Load(string file, A.IHPODAlbumInfo album)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			XmlElement root = doc.DocumentElement;
			IHPODAlbumInfo coreAlbum = album as IHPODAlbumInfo;
			if (coreAlbum != null)
			{
				coreAlbum.ThreeLineTitleStill = new HPODAI3LineTitleStillClass { TitleLine1 = root.GetAttribute("title1"), TitleLine2 = root.GetAttribute("title2") };
				coreAlbum.GetAlbumParameters().StillDuration = int.Parse(root.GetAttribute("stillDuration"));
			}
			string folder = Path.GetDirectoryName(Path.GetFullPath(file));
			foreach (XmlElement asset in root.GetElementsByTagName("asset"))
				album.ForegroundAssetList.AddStillAudio((tagHPODAssetType)Enum.Parse(typeof(tagHPODAssetType), asset.GetAttribute("type")),
					Path.Combine(folder, asset.GetAttribute("source")), asset.GetAttribute("original"), "", "", true, "", true, "", 0, null, null, null, null);
		}
	}
}

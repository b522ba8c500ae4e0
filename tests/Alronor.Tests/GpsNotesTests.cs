/*
 * Drives the workspace's GPS, map, shot-data and notes features end to end on small JPEG files
 * built in temporary folders. Jpeg writes a hand-built EXIF block into a saved image, and Locate
 * adds coordinates through libimage. Open loads a folder or file through the workspace's private
 * ProjectLocation and waits for the image. Handlers are then invoked through the fixture, and any
 * dialog they open is answered by the polling timer in Answer. Results are read back from the
 * files with GeBitmap, or from workspace fields and controls through reflection, so the private
 * member names here must match the workspace's.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using libimage.Managed;
using Xunit;

namespace Alronor.Tests
{
	/// <summary>
	/// GPS track embedding, the map commands, the shot data and Properties tab, and the image
	/// notes, through the workspace's own handlers on JPEG files with EXIF the tests make.
	/// </summary>
	[Collection("Workspace")]
	public class GpsNotesTests
	{
		/// <summary>
		/// Reflection flags that reach both private and public instance members; every lookup by
		/// name below uses them.
		/// </summary>
		private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
		private readonly WorkspaceFixture m_Fixture;
		private readonly ImaginaWorkspace m_Workspace;

		public GpsNotesTests(WorkspaceFixture fixture)
		{
			m_Fixture = fixture;
			m_Workspace = fixture.Workspace;
		}


		private static string NewFolder()
		{
			// Each call makes a fresh folder named by a GUID, so tests sharing the workspace
			// collection never see each other's images.
			string folder = Path.Combine(Path.GetTempPath(), "alronor-gps-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		private static byte[] Rational(int numerator, int denominator)
		{
			// Eight bytes of a TIFF RATIONAL: the numerator, then the denominator. Each is in
			// BitConverter's machine order, which has to match the little-endian II header the
			// block declares.
			return BitConverter.GetBytes(numerator).Concat(BitConverter.GetBytes(denominator)).ToArray();
		}

		// The EXIF date of a UTC time, written in local time as a camera does.
		private static object[] Taken(int hour, int minute, int second)
		{
			// An entry for the date-taken tag as ASCII with count 20: the 19 characters of the
			// yyyy:MM:dd HH:mm:ss format plus the terminating NUL. Converting to local time lets
			// the tests give their times in UTC.
			string date = new DateTime(2024, 5, 1, hour, minute, second, DateTimeKind.Utc).ToLocalTime().ToString("yyyy:MM:dd HH:mm:ss");
			return new object[] { 0x9003, 2, 20, Encoding.ASCII.GetBytes(date + "\0") };
		}

		// A JPEG whose APP1 holds a little-endian TIFF block: IFD0 pointing at an EXIF IFD of the
		// given entries (tag, type, count, value bytes; in tag order).
		private static string Jpeg(string folder, string name, params object[] entries)
		{
			string file = Path.Combine(folder, name);
			WorkspaceFixture.SaveImage(file, 64, 48, Color.Gray);
			// n is the entry count, at four objects per entry. data is the offset, counted from
			// the TIFF header, where values too long for an entry go. The 8 header bytes and an
			// 18-byte IFD0 put the EXIF IFD at 26. That IFD takes 2 count bytes, 12 per entry and
			// 4 for the next-IFD link, so with n = 1 data is 44.
			int n = entries.Length / 4, data = 26 + 2 + 12 * n + 4;
			MemoryStream tiff = new MemoryStream(), extra = new MemoryStream();
			BinaryWriter w = new BinaryWriter(tiff);
			// II marks little-endian byte order, 42 is the TIFF magic number, and 8 is the offset
			// of IFD0, right after this header.
			w.Write(new byte[] { (byte)'I', (byte)'I', 42, 0, 8, 0, 0, 0 });
			// IFD0 has a single entry: the EXIF IFD pointer tag as a LONG with count 1 and value
			// 26, where the EXIF IFD starts. A zero next-IFD link follows it.
			w.Write((ushort)1); w.Write((ushort)0x8769); w.Write((ushort)4); w.Write(1); w.Write(26); w.Write(0);
			w.Write((ushort)n);
			for (int i = 0; i < entries.Length; i += 4)
			{
				byte[] value = (byte[])entries[i + 3];
				w.Write((ushort)(int)entries[i]); w.Write((ushort)(int)entries[i + 1]); w.Write((int)entries[i + 2]);
				// Values of up to four bytes sit in the entry itself, zero-padded to four. Longer
				// ones, such as the 8-byte rationals or the 20-byte date, are appended to extra,
				// and the entry holds their offset, which grows as each is added.
				if (value.Length <= 4) w.Write(value.Concat(new byte[4 - value.Length]).ToArray());
				else { w.Write(data + (int)extra.Length); extra.Write(value, 0, value.Length); }
			}
			// A zero next-IFD link ends the EXIF IFD; the out-of-line values follow it, at the
			// offset data was computed for.
			w.Write(0);
			extra.WriteTo(tiff);
			byte[] jpeg = File.ReadAllBytes(file), block = tiff.ToArray();
			// The APP1 length counts its own two length bytes and the six bytes of Exif plus two
			// NULs, but not the FF E1 marker.
			int size = block.Length + 8;
			using (FileStream o = File.Create(file))
			{
				// The two-byte start-of-image marker stays first, APP1 goes after it, and the rest
				// of the saved JPEG follows unchanged.
				o.Write(jpeg, 0, 2);
				o.Write(new byte[] { 0xFF, 0xE1, (byte)(size >> 8), (byte)size, (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0 }, 0, 10);
				o.Write(block, 0, block.Length);
				o.Write(jpeg, 2, jpeg.Length - 2);
			}
			return file;
		}

		// Writes a location into the file through libimage.
		private static void Locate(string file, float latitude, float longitude)
		{
			using (GeBitmap bitmap = new GeBitmap(file))
			{
				bitmap.EXIFProperties().DecimalLatitude(latitude);
				bitmap.EXIFProperties().DecimalLongitude(longitude);
				Assert.True(bitmap.EXIFProperties().Save(file));
			}
		}

		private void Open(string location)
		{
			// Calls the workspace's private ProjectLocation(string), then fails the test unless
			// the fixture reports that the image loaded.
			typeof(ImaginaWorkspace).GetMethod("ProjectLocation", Any, null, new[] { typeof(string) }, null).Invoke(m_Workspace, new object[] { location });
			Assert.True(m_Fixture.WaitForImage());
		}

		private string Text(string field)
		{
			// The Text property is read through reflection, so the same helper works whatever
			// control or menu item type the field holds.
			object item = m_Fixture.Field<object>(field);
			return (string)item.GetType().GetProperty("Text").GetValue(item);
		}

		private bool Enabled(string field)
		{
			object item = m_Fixture.Field<object>(field);
			return (bool)item.GetType().GetProperty("Enabled").GetValue(item);
		}

		private static void Click(object owner, Type type, string button)
		{
			((Button)type.GetField(button, Any).GetValue(owner)).PerformClick();
		}

		/// <summary>
		/// Runs a call while a timer answers each dialog it opens; returns their type names.
		/// </summary>
		private List<string> Answer(Action call, Action<Form> answer)
		{
			// seen records each answered form's type name in the order answered. done keeps a form
			// that is still open on a later tick from being answered twice.
			List<string> seen = new List<string>();
			HashSet<Form> done = new HashSet<Form>();
			// A Windows Forms timer ticks on the UI thread, so it keeps firing while call blocks
			// inside a modal dialog's message loop. Every 200 ms it answers whichever new dialogs
			// are showing.
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += (s, e) =>
			{
				// The forms are copied to a list first, because answering may close a form and
				// change the open-forms collection mid-loop.
				foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
				{
					// The workspace itself, hidden forms, forms already answered and
					// ImageProcessing windows are not dialogs to answer.
					if (form == m_Workspace || !form.Visible || done.Contains(form) || form is Alronor.Forms.ImageProcessing) continue;
					done.Add(form);
					seen.Add(form.GetType().Name);
					answer(form);
				}
			};
			timer.Start();
			// The finally stops the timer even when the call throws, so it does not go on
			// answering forms in later tests.
			try { call(); }
			finally { timer.Stop(); }
			return seen;
		}

		// Mono's file dialog form answered with Open on the given name, or with Cancel.
		private static void FileDialog(Form form, string fileName)
		{
			// The visible form is the dialog's inner form; its owner field holds the FileDialog
			// object whose private controls are driven here.
			object dialog = form.GetType().GetField("owner", Any).GetValue(form);
			// A null name stands for cancelling the dialog.
			if (fileName == null)
			{
				Click(dialog, typeof(FileDialog), "cancelButton");
				return;
			}
			((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dialog)).Text = fileName;
			Click(dialog, typeof(FileDialog), "openSaveButton");
		}


		[Fact]
		public void GpsTrackEmbedsItsLocationIntoTheFolderImagesTakenOnItWithTheHoursBias()
		{
			string folder = NewFolder();
			// Taken at 11:00:05 UTC; less the one-hour bias that is 10:00:05, inside the track's
			// 10:00:00 to 10:00:20 span.
			string on = Jpeg(folder, "on.jpg", Taken(11, 0, 5));
			// Also inside the span, but this photo already has a location, so its 10.5 latitude is
			// expected to survive.
			string located = Jpeg(folder, "located.jpg", Taken(11, 0, 10));
			Locate(located, 10.5f, 20.25f);
			// 10:00:05 less the bias is 09:00:05, before the track begins, so this photo should
			// get no location.
			string off = Jpeg(folder, "off.jpg", Taken(10, 0, 5));
			// The track goes in a folder of its own, so it is not among the opened folder's
			// images.
			string track = Path.Combine(NewFolder(), "track.gpx");
			File.WriteAllText(track, "<?xml version=\"1.0\"?>\n<gpx version=\"1.1\" xmlns=\"http://www.topografix.com/GPX/1/1\"><trk><trkseg>" +
				"<trkpt lat=\"50.0\" lon=\"8.0\"><ele>100</ele><time>2024-05-01T10:00:00Z</time></trkpt>" +
				"<trkpt lat=\"50.002\" lon=\"8.004\"><ele>120</ele><time>2024-05-01T10:00:20Z</time></trkpt></trkseg></trk></gpx>");
			Open(folder);
			// Both don't-ask flags are cleared so the options dialog appears. The one-hour bias
			// puts the camera clock an hour ahead of the track's.
			m_Workspace.PersistentState().m_GPSOptions.m_DontAsk = false;
			m_Workspace.PersistentState().m_GPSOptions.m_DontAskTemporarily = false;
			m_Workspace.PersistentState().m_GPSOptions.m_Hours = 1;

			// The file dialog is answered with the track path and the options dialog with OK.
			List<string> seen = Answer(() => m_Fixture.Call("m_MenuFileOpenGPSTrack_Click", null, EventArgs.Empty), form =>
			{
				if (form is Alronor.Forms.GPSOptions) Click(form, form.GetType(), "m_OK");
				else FileDialog(form, track);
			});

			// The options dialog is expected as the last dialog, after the file dialog.
			Assert.Equal("GPSOptions", seen.Last());
			using (GeBitmap bitmap = new GeBitmap(on))
			{
				// 10:00:05 on the track (11:00:05 on the camera): a quarter of the way along.
				Assert.True(bitmap.EXIFProperties().HasLocation());
				// Interpolated at 5 s of 20 s, a fraction of 0.25: latitude 50.0 + 0.25 × 0.002 =
				// 50.0005, longitude 8.0 + 0.25 × 0.004 = 8.001, elevation 100 + 0.25 × 20 = 105.
				Assert.Equal(50.0005, bitmap.EXIFProperties().DecimalLatitude(), 4);
				Assert.Equal(8.001, bitmap.EXIFProperties().DecimalLongitude(), 4);
				Assert.Equal(105, bitmap.EXIFProperties().Altitude(), 2);
			}
			using (GeBitmap bitmap = new GeBitmap(located))
				Assert.Equal(10.5, bitmap.EXIFProperties().DecimalLatitude(), 4);
			using (GeBitmap bitmap = new GeBitmap(off))
				Assert.False(bitmap.EXIFProperties().HasLocation());
		}

		[Fact]
		public void CancellingTheGpsTrackDialogOnFirstUseEmbedsNothing()
		{
			string folder = NewFolder();
			string photo = Jpeg(folder, "photo.jpg", Taken(10, 0, 5));
			Open(folder);
			// Clearing the stored track file name and list puts the workspace in its first-use
			// state, with no track loaded.
			typeof(ImaginaWorkspace).GetField("m_GPSFileName", Any).SetValue(m_Workspace, null);
			typeof(ImaginaWorkspace).GetField("m_GPSTrack", Any).SetValue(m_Workspace, new ArrayList());

			// Every dialog is cancelled. Exactly one is expected, the file dialog, with no options
			// dialog following it.
			List<string> seen = Answer(() => m_Fixture.Call("m_MenuFileOpenGPSTrack_Click", null, EventArgs.Empty), form => FileDialog(form, null));

			Assert.Single(seen);
			Assert.Empty(m_Fixture.Field<ArrayList>("m_GPSTrack"));
			using (GeBitmap bitmap = new GeBitmap(photo))
				Assert.False(bitmap.EXIFProperties().HasLocation());
		}

		[Fact]
		public void MapCommandsHandTheShellAUrlOfThePhotoLocation()
		{
			string photo = Jpeg(NewFolder(), "pier.jpg", Taken(10, 0, 5));
			Locate(photo, 51.5f, -0.25f);
			Open(photo);
			// Both map buttons are expected to be enabled once the photo carries a location.
			Assert.True(Enabled("m_ButtonGoogleMaps") && Enabled("m_ButtonBingMaps"));

			// The shell launches show up as ShellExecuteEx lines on standard error, captured while
			// all five handlers run.
			string output = WorkspaceFixture.StandardError(() =>
			{
				foreach (string handler in new[] { "DoGoogleMapsSatellite", "DoGoogleMapsTopographic", "DoGoogleMapsEarth", "DoBingMapsSatellite", "DoBingMapsTopographic" })
					m_Fixture.Call(handler, null, EventArgs.Empty);
			});

			// The coordinates are concatenated as floats, so the expected text uses the same float
			// formatting as the URLs. The zoom is 15 and the file name appears in brackets.
			string google = "http://maps.google.com/maps?q=" + 51.5f + "," + -0.25f + "+(pier.jpg)&z=15&t=";
			string bing = "http://www.bing.com/maps/default.aspx?cp=" + 51.5f + "~" + -0.25f + "&lvl=15&style=";
			Assert.Equal(new[] { google + "k", google + "p", google + "e", bing + "a", bing + "r" },
				output.Split('\n').Where(line => line.StartsWith("ShellExecuteEx: verb=open file=")).Select(line => line.Substring(31, line.IndexOf(" params=") - 31)));
		}

		[Fact]
		public void MapCommandsAreOffAndDoNothingForAPhotoWithoutLocation()
		{
			Open(Jpeg(NewFolder(), "nowhere.jpg", Taken(10, 0, 5)));

			string output = WorkspaceFixture.StandardError(() =>
			{
				m_Fixture.Call("DoGoogleMapsSatellite", null, EventArgs.Empty);
				m_Fixture.Call("DoBingMapsSatellite", null, EventArgs.Empty);
			});

			// Without a location no handler launches anything, both buttons stay disabled and the
			// GPS label reads No GPS data.
			Assert.DoesNotContain("ShellExecuteEx", output);
			Assert.False(Enabled("m_ButtonGoogleMaps") || Enabled("m_ButtonBingMaps"));
			Assert.Equal("No GPS data", Text("m_PropertiesGPSLabel"));
		}

		[Fact]
		public void ShotDataAndPropertiesTabShowTheCameraExif()
		{
			// Entries go in ascending tag order, as the EXIF IFD requires: exposure time 1/125,
			// f-number 56/10, ISO 200, the date, and focal length 50/1. ISO is a two-byte SHORT
			// held inline, while the eight-byte rationals are stored after the IFD.
			Open(Jpeg(NewFolder(), "shot.jpg", new object[] { 0x829A, 5, 1, Rational(1, 125), 0x829D, 5, 1, Rational(56, 10), 0x8827, 3, 1, BitConverter.GetBytes((ushort)200) }
				.Concat(Taken(10, 0, 5)).Concat(new object[] { 0x920A, 5, 1, Rational(50, 1) }).ToArray()));

			// Lines are CRLF-separated, and the aperture uses the current culture's N2 format, so
			// 5.6 prints with two decimals.
			Assert.Equal("ISO: 200\r\nExposure Time: 1/125 s\r\nAperture F Stop: " + 5.6f.ToString("N2") + "\r\nFocal Length: 50 mm", Text("m_PropertiesShotLabel1"));
			Assert.StartsWith("Taken: " + new DateTime(2024, 5, 1, 10, 0, 5, DateTimeKind.Utc).ToLocalTime().ToString("f"), Text("m_PropertiesFileLabel"));
			using (ImageShotData shot = new ImageShotData())
			{
				// A separate ImageShotData form is read through its private label. It orders the
				// fields differently, adds blank lines between groups, and ends with a
				// colour-space line that reads unknown, since no colour-space entry is written.
				object label = typeof(ImageShotData).GetField("m_ShotInformation", Any).GetValue(shot);
				Assert.Equal("ISO: 200\r\nAperture F Stop: " + 5.6f.ToString("N2") + "\r\nFocal Length: 50 mm\r\n\r\nExposure Time: 1/125 s\r\n\r\nColour Space: unknown colour space",
					(string)label.GetType().GetProperty("Text").GetValue(label));
			}
		}

		[Fact]
		public void NotesAreWrittenIntoTheFileExifAndReadBack()
		{
			string photo = Jpeg(NewFolder(), "notes.jpg", Taken(10, 0, 5));
			Open(photo);
			m_Workspace.PersistentState().m_LRUIndex = 0;
			// m_SaveEnabled is set from m_LRUIndex < 20, which is true for the 0 just stored, so
			// the save flag is on.
			typeof(ImaginaWorkspace).GetField("m_SaveEnabled", Any).SetValue(m_Workspace, m_Workspace.PersistentState().m_LRUIndex < 20);

			Answer(() => m_Fixture.Call("m_MenuEditComments_Click", null, EventArgs.Empty), form =>
			{
				// Fills in the title, author and comments of the notes dialog, then presses OK.
				foreach (string[] edit in new[] { new[] { "m_TitleEdit", "Harbour view" }, new[] { "m_AuthorEdit", "Jane Doe" }, new[] { "m_CommentsEdit", "Seen from the pier" } })
					((TextBox)form.GetType().GetField(edit[0], Any).GetValue(form)).Text = edit[1];
				Click(form, form.GetType(), "m_OK");
			});
			// The notes label shows only the title and author; the comments are not on this label.
			Assert.Equal("Title: Harbour view\r\nAuthor: Jane Doe", Text("m_PropertiesNotesLabel"));
			// Saving must open no dialog. Any that does is closed, and its name in the returned
			// list fails the assertion.
			Assert.Empty(Answer(() => typeof(ImaginaWorkspace).GetMethod("FileSave", Any, null, Type.EmptyTypes, null).Invoke(m_Workspace, null), form => form.Close()));

			// Reading the file anew confirms that all three notes were written into its EXIF.
			using (GeBitmap bitmap = new GeBitmap(photo))
			{
				Assert.Equal("Harbour view", bitmap.EXIFProperties().Title());
				Assert.Equal("Jane Doe", bitmap.EXIFProperties().Author());
				Assert.Equal("Seen from the pier", bitmap.EXIFProperties().Comments());
			}
		}
	}
}

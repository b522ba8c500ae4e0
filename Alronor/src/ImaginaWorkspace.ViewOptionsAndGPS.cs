/*
 * Handles the view options, theme, update check, recent-file list and GPS track features of the
 * main workspace, and nearly all of it works through the state object returned by
 * PersistentState(). DoUpdateDetect has a background-worker signature and fills m_LatestDetected,
 * m_LatestVersion and m_LatestVersionURL, which DoUpdateCheck reads later to decide whether to
 * offer a download. Most view handlers write their choice into the persistent state and only
 * rebuild rendering resources or the viewport when m_Initialising is above 1; OnShown sets it to
 * 2, so events raised while the form is still starting up just record settings. A GPX file is read
 * by m_MenuFileOpenGPSTrack_Click into the time-sorted m_GPSTrack list, and LocateGPS interpolates
 * a position from that list for a given time.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Xml;
using System.Runtime.InteropServices;
using DevComponents.DotNetBar;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using BrasaBex;
using Alronor.Forms;
using libimage.Managed;

namespace Alronor
{
	// this is the main Alronor workspace window
	
	// it extends Office2007RibbonForm, the interface style found in Microsoft Word 2007, Excel 2007 and PowerPoint 2007 as part of the Office Suite
	
	// this object manages everything to do with the window - the controls in the form, the basic interface all use, handling the access to
	// the current file, the current display, the workspace display and all state saving
	
	// the basic format for the window layout is a 'ribbon' with all the tools listed in it, under headings in tabs

	public sealed partial class ImaginaWorkspace : Office2007RibbonForm
	{
		// ----------------------------------------------------------------
		// Main flow
		// ----------------------------------------------------------------
		
		#region Main Flow

		protected override bool IsInputKey(Keys key)
		{
			// Arrow keys return true so the form receives them as ordinary input instead of losing
			// them to focus navigation; every other key gets the base decision.
			switch (key)
			{
			case Keys.Left:
			case Keys.Right:
			case Keys.Up:
			case Keys.Down:
				break;
			default:
				return base.IsInputKey(key);
			}
			return true;
		}
		
		#endregion

		#region Ribbon bar

		/// <summary>
		/// Keeps the View menu check box in step with the ribbon's expanded state, wrapped in the
		/// size begin and end calls so the change is laid out like a resize;
		/// DoRibbonBarCheckedChanged does the reverse direction.
		/// </summary>
		private void UpdateScreenLayout(Object sender, EventArgs e)
		{
			Imagina_SizeBegin(sender, e);
			m_ViewRibbonBar.Checked=m_RibbonControl.Expanded;
			Imagina_SizeEnd(sender, e);
		}
		
		#endregion
		
		#region Detect latest version

		/// <summary>
		/// Reads version.xml from the update site. Each text node is stored against the name of the
		/// most recently opened element, so &lt;version&gt;1.3&lt;/version&gt; sets m_LatestVersion
		/// to 1.3 and the url element's text sets m_LatestVersionURL. Any exception, such as no
		/// network or a malformed version string, is swallowed.
		/// </summary>
		private void DoUpdateDetect(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			XmlTextReader reader=null;
			
			try
			{
				string url="http://www.updates.example/downloads/free/version.xml";
				reader=new XmlTextReader(url);
				// A null resolver stops the reader from fetching any external DTD or entity the
				// document refers to.
				reader.XmlResolver=null;
				reader.MoveToContent();
				string element="";
				// Only a document whose root element is "alronor" is read; any other root leaves
				// m_LatestDetected false.
				if ((reader.NodeType==XmlNodeType.Element)&&(reader.Name=="alronor"))
				{
					while (reader.Read())
					{
						if (reader.NodeType==XmlNodeType.Element)
							element=reader.Name;
						else
						{
							if ((reader.NodeType==XmlNodeType.Text)&&(reader.HasValue))
							{
								switch (element)
								{
									case "version": m_LatestVersion=new Version(reader.Value); break;
									case "url": m_LatestVersionURL=reader.Value; break;
								}
							}
						}
					}
					// Reached only if the whole loop finished without throwing, so a failure part
					// way can leave m_LatestVersion set while m_LatestDetected stays false.
					m_LatestDetected=true;
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				// Closing in finally releases the reader on both the success and the exception
				// path.
				if (reader!=null) reader.Close();
			}
		}
		
		private void DoUpdateCheck()
		{
			// The conditions short-circuit in order, so the question is only shown when detection
			// finished and the running assembly is older, e.g. 1.2 compared with 1.3 gives a
			// negative result and asks.
			if (m_LatestDetected && (m_LatestVersion!=null) && 
				(Assembly.GetExecutingAssembly().GetName().Version.CompareTo(m_LatestVersion)<0) &&
				(MessageBox.Show("A newer version of "+ProductName+" is available.\r\n\r\nWould you like to download it now?", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question)==DialogResult.Yes))
			{
				ShellExecuteInfo sei=new ShellExecuteInfo();
				// Size is filled from the marshalled size of the structure, as the Windows shell
				// call expects before it reads the other fields.
				sei.Size=Marshal.SizeOf(sei);
				sei.Mask=0x00000400; // SEE_MASK_FLAG_DDEWAIT
				sei.Verb="open";
				// The page opened is the site root plus the url text from version.xml plus
				// ".html".
				sei.File="http://www.updates.example/"+m_LatestVersionURL+".html";
				sei.Parameters="";
				sei.Show=1; // SW_SHOWNORMAL
				ShellExecuteEx(ref sei);
			}
		}

		#endregion

		// ----------------------------------------------------------------
		// Local Data
		// ----------------------------------------------------------------		

		#region Local Data
		
		// different delegates to call on the main worksp[ace thread to do various things in the background
		
		public delegate void StatusTextDelegate(string text);
		
		#endregion

		#region Constructor/Destructor
		
		/// <summary>
		/// Switches the ribbon style, then sets the three preference colours and checks the
		/// matching style button for each listed style; a style not in the switch keeps the
		/// previous colours and button but is still stored in m_RibbonStyle.
		/// </summary>
		private void ApplyTheme(eStyle style)
		{
			StyleManager.ChangeStyle(style, Color.Empty);
			switch (style)
			{
			case eStyle.Office2010Black:
				Preferences().m_BackgroundColour=Color.FromArgb(62, 62, 62);
				Preferences().m_WindowBackgroundColour=Color.FromArgb(183, 183, 183);
				Preferences().m_WindowForegroundColour=Color.FromArgb(0, 0, 0);
				m_ButtonStyleOffice2010Black.Checked=true;
				break;
			case eStyle.Office2010Blue:
				Preferences().m_BackgroundColour=Color.FromArgb(208, 208, 208);
				Preferences().m_WindowBackgroundColour=Color.FromArgb(234, 243, 251);
				Preferences().m_WindowForegroundColour=Color.FromArgb(30, 57, 91);
				m_ButtonStyleOffice2010Blue.Checked=true;
				break;
			case eStyle.Office2010Silver:
				Preferences().m_BackgroundColour=Color.FromArgb(208, 208, 208);
				Preferences().m_WindowBackgroundColour=Color.FromArgb(250, 250, 250);
				Preferences().m_WindowForegroundColour=Color.FromArgb(59, 59, 59);
				m_ButtonStyleOffice2010Silver.Checked=true;
				break;
			case eStyle.Office2007VistaGlass:
				Preferences().m_BackgroundColour=Color.FromArgb(57, 62, 77);
				Preferences().m_WindowBackgroundColour=Color.FromArgb(192, 206, 222);
				Preferences().m_WindowForegroundColour=Color.FromArgb(0, 0, 0);
				m_ButtonStyleVistaGlass.Checked=true;
				break;
			case eStyle.Office2007Black:
				Preferences().m_BackgroundColour=Color.FromArgb(78, 78, 78);
				Preferences().m_WindowBackgroundColour=Color.FromArgb(202, 206, 212);
				Preferences().m_WindowForegroundColour=Color.FromArgb(0, 0, 0);
				m_ButtonStyleOffice2007Black.Checked=true;
				break;
			case eStyle.Office2007Blue:
				Preferences().m_BackgroundColour=Color.FromArgb(181, 207, 241);
				Preferences().m_WindowBackgroundColour=Color.FromArgb(212, 226, 244);
				Preferences().m_WindowForegroundColour=Color.FromArgb(21, 66, 139);
				m_ButtonStyleOffice2007Blue.Checked=true;
				break;
			case eStyle.Office2007Silver:
				Preferences().m_BackgroundColour=Color.FromArgb(197, 200, 209);
				Preferences().m_WindowBackgroundColour=Color.FromArgb(224, 232, 240);
				Preferences().m_WindowForegroundColour=Color.FromArgb(51, 51, 51);
				m_ButtonStyleOffice2007Silver.Checked=true;
				break;
			case eStyle.Windows7Blue:
				Preferences().m_BackgroundColour=Color.FromArgb(185, 194, 204);
				Preferences().m_WindowBackgroundColour=Color.FromArgb(234, 241, 250);
				Preferences().m_WindowForegroundColour=Color.FromArgb(37, 66, 100);
				m_ButtonStyleWindows7Blue.Checked=true;
				break;
			}
			Preferences().m_RibbonStyle=(int)style;
			// Only m_ImageWindow is tested; the other three windows are told of the change
			// whenever it is set.
			if (m_ImageWindow!=null)
			{
				m_ImageWindow.ThemeChanged();
				m_ZoomNavigatorWindow.ThemeChanged();
				m_ThumbnailsWindow.ThemeChanged();
				m_PropertiesWindow.ThemeChanged();
			}
			// The histogram is redrawn last because ToBitmap draws with m_WindowForegroundColour,
			// which the switch may just have changed.
			UpdateHistogram();
		}
		
		private Bitmap ToBitmap(GeBitmap bitmap)
		{
			// A 32-bit ARGB bitmap the same size as the source; Preview fills its whole area from
			// the origin using the window foreground colour.
			Bitmap result=new Bitmap(bitmap.Width, bitmap.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			bitmap.Preview(0, 0, bitmap.Width, bitmap.Height, result, 0, 0, Preferences().m_WindowForegroundColour.ToArgb());
			return result;			
		}
		
		private void UpdateHistogram()
		{
			// With no rendering or no histogram the previous histogram image is left in place.
			if (m_CurrentRendering!=null && m_CurrentRendering.HistogramBitmap!=null)
				m_HistogramBitmap.Image=ToBitmap(m_CurrentRendering.HistogramBitmap);
		}
		
		#endregion

		#region Applications
		
		private void AntiAliasing(object sender, DevComponents.DotNetBar.CheckBoxChangeEventArgs e)
		{
			// Both the active and the custom value take the check box state, and smoothing choice
			// 3 marks the settings as custom.
			PersistentState().m_MultiSampleAntiAliasing=PersistentState().m_CustomMultiSampleAntiAliasing=m_AntiAliasing.Checked;
			PersistentState().m_SmoothingChoice=3; // custom choice - note this shortcut isn't permitted in the preferences file, there the checkbox must be on or off
			// force the preferences
			PersistentState().m_CustomUseMipMaps=PersistentState().m_UseMipMaps;
			PersistentState().m_CustomSmoothMipMaps=PersistentState().m_SmoothMipMaps;
			PersistentState().m_CustomMipmapDetailBias=PersistentState().m_MipmapDetailBias;
			// After startup the whole 3D device is torn down and recreated for the new setting to
			// apply, bracketed by the working indicator and a status message; during startup only
			// the state is stored.
			if (m_Initialising>1)
			{
				StatusText("Recreating rendering resources ...");			
				ImageManipulation.StartWorking();
				Destroy3DDeviceFull();
				Create3DDeviceFull(false);
				ImageManipulation.FinishWorking();
				StatusText("");
			}
			UpdateScreen();
		}
		
		private void FilterZoomingIn(object sender, DevComponents.DotNetBar.CheckBoxChangeEventArgs e)
		{
			// Same pattern as AntiAliasing, but a redraw is enough here, so the device is not
			// recreated.
			PersistentState().m_SmoothMagnification=PersistentState().m_CustomSmoothMagnification=m_FilterZoomingIn.Checked;
			PersistentState().m_SmoothingChoice=3; // custom choice - note this shortcut isn't permitted in the preferences file, there the checkbox must be on or off
			// force the preferences
			PersistentState().m_CustomUseMipMaps=PersistentState().m_UseMipMaps;
			PersistentState().m_CustomSmoothMipMaps=PersistentState().m_SmoothMipMaps;
			PersistentState().m_CustomMipmapDetailBias=PersistentState().m_MipmapDetailBias;
			UpdateScreen();
		}
		
		private void FilterZoomingOut(object sender, DevComponents.DotNetBar.CheckBoxChangeEventArgs e)
		{
			// Same pattern for minification, again with only a redraw.
			PersistentState().m_SmoothMinification=PersistentState().m_CustomSmoothMinification=m_FilterZoomingOut.Checked;
			PersistentState().m_SmoothingChoice=3; // custom choice - note this shortcut isn't permitted in the preferences file, there the checkbox must be on or off
			// force the preferences
			PersistentState().m_CustomUseMipMaps=PersistentState().m_UseMipMaps;
			PersistentState().m_CustomSmoothMipMaps=PersistentState().m_SmoothMipMaps;
			PersistentState().m_CustomMipmapDetailBias=PersistentState().m_MipmapDetailBias;
			UpdateScreen();
		}

		private void AppCommandCropRatio_Executed(object sender, EventArgs e)
		{
		    // A string parameter such as "3/2" splits at the last slash, so slashAt is 1 and
		    // m_CropRatio becomes 3 divided by 2, giving 1.5; a non-string parameter changes
		    // nothing.
		    ICommandSource command=sender as ICommandSource;
		    if (command.CommandParameter is string)
		    {
			    string ratio=command.CommandParameter as string;
			    int slashAt=ratio.LastIndexOf('/');
			    m_CropRatio=Convert.ToSingle(ratio.Substring(0, slashAt))/Convert.ToSingle(ratio.Substring(slashAt+1));
				// Runs the restricted-crop menu handler so the new ratio takes effect the same way
				// as choosing that menu item.
				m_MenuEditCropRestricted_Click(sender, e); // run the same handler that was used to select this menu item in the first place
		    }
		}
		
		private void DoRibbonBarCheckedChanged(object sender, DevComponents.DotNetBar.CheckBoxChangeEventArgs e)
		{
			m_RibbonControl.Expanded=m_ViewRibbonBar.Checked;
		}
		
		/// <summary>
		/// The button's Tag holds the full path. For an existing file the current work is checked
		/// for saving and the current file name is added to the list before moving, so the place
		/// being left stays in the list; a missing file is dropped and the menu rebuilt.
		/// </summary>
		private void DoLRUFile(object sender, EventArgs e)
		{
			ButtonItem button=sender as ButtonItem;
			if (button!=null)
			{
				string fileName=button.Tag as string;
				if (File.Exists(fileName))
				{
					CheckSave();
					PersistentState().AddLRUFile(m_FileName);
					ProjectLocation(fileName);
				}
				else
				{
					PersistentState().RemoveLRUFile(fileName);
					UpdateLRUFiles();
				}
			}
		}
		
		public void UpdateLRUFiles()
		{
			// Items are removed from the end so the first sub-item, which is kept, never moves.
			while (m_LRUFilesContainer.SubItems.Count>1)
			{
				m_LRUFilesContainer.SubItems.RemoveAt(m_LRUFilesContainer.SubItems.Count-1);
			}
			int count=1;
			// Each label is the last folder segment plus the file name, e.g. if FolderOnly returns
			// C:\Photos\Trip the text is Trip\ followed by the file name.
			foreach (string fileName in PersistentState().m_LRUFiles)
			{
				ButtonItem button=new ButtonItem();
				button.Name="LRUFile"+(count++);
				button.Tag=fileName;
				string folderName=FolderOnly(fileName);
				if (folderName.Length>0)
				{
					int slashAt=folderName.LastIndexOfAny(new char[] { '\\', '/' });
					if (slashAt>=0)
						folderName=folderName.Substring(slashAt+1);
					button.Text=folderName+"\\"+FileNameOnly(fileName);				
				}
				else 
					button.Text=FileNameOnly(fileName);				
				button.Click+=new EventHandler(DoLRUFile);
				m_LRUFilesContainer.SubItems.Add(button);
				// count is 2 after the first button and 19 after the eighteenth, so at most 18
				// entries are listed.
				if (count>18) break;
			}
		}
		
		private void DoStatusBarCheckedChanged(object sender, DevComponents.DotNetBar.CheckBoxChangeEventArgs e)
		{
			// Showing or hiding the status bar changes the space left for drawing, so after
			// startup the viewport is set up again before redrawing.
			m_MainStatusBar.Visible=m_ViewStatusBar.Checked;
			if (m_Initialising>1)
			{
				SetupViewport(true);
				UpdateScreen();
			}
		}

		/// <summary>
		/// The three thumbnail modes map to the two flags as off (false, false), browsing (true,
		/// false) and always (true, true); turning off also resets the navigation timer and starts
		/// the window fading out from transparency 0.
		/// </summary>
		private void DoViewThumbnailsOff(object sender, DevComponents.DotNetBar.CheckBoxChangeEventArgs e)
		{
			PersistentState().m_ViewThumbnails=false;
			PersistentState().m_ViewThumbnailsAlways=false;
			m_ThumbnailsNavTimer=0;
			m_ThumbnailsWindow.Transparency=0;
			m_ThumbnailsWindow.FadeDirection=-1;
			UpdateWindows(false);
			UpdateScreen();
		}
		
		private void DoViewThumbnailsBrowsing(object sender, DevComponents.DotNetBar.CheckBoxChangeEventArgs e)
		{
			PersistentState().m_ViewThumbnails=true;
			PersistentState().m_ViewThumbnailsAlways=false;
			UpdateWindows(false);
			UpdateScreen();
		}
		
		private void DoViewThumbnailsAlways(object sender, DevComponents.DotNetBar.CheckBoxChangeEventArgs e)
		{
			PersistentState().m_ViewThumbnails=true;
			PersistentState().m_ViewThumbnailsAlways=true;
			UpdateWindows(false);
			UpdateScreen();
		}

		private void DoViewColourManagementOff(object sender, DevComponents.DotNetBar.CheckBoxChangeEventArgs e)
		{
			// Colour management levels are 0 off, 1 normal and 2 high quality. The texture rebuild
			// runs only after startup and only for the item now checked, since a changed event
			// also fires when an item is unchecked.
			PersistentState().m_Preferences.m_ColourManagement=0;
			if ((m_Initialising>1)&&(sender as DevComponents.DotNetBar.CheckBoxItem).Checked)
			{
				// Shows a modal progress dialog that runs RenewRenderingTextures under the given
				// title and message.
				new ImageProcessing("", null, null, new BackgroundProcessImageDelegate(ImaginaWorkspace.Instance.RenewRenderingTextures), null, false, false, false, "Update Colours", "Updating image colours, please wait ...").ShowDialog(this);
			}
		}
		
		private void DoViewColourManagementNormalQuality(object sender, DevComponents.DotNetBar.CheckBoxChangeEventArgs e)
		{
			PersistentState().m_Preferences.m_ColourManagement=1;
			if ((m_Initialising>1)&&(sender as DevComponents.DotNetBar.CheckBoxItem).Checked)
			{
				new ImageProcessing("", null, null, new BackgroundProcessImageDelegate(ImaginaWorkspace.Instance.RenewRenderingTextures), null, false, false, false, "Update Colours", "Updating image colours, please wait ...").ShowDialog(this);
			}
		}
		
		private void DoViewColourManagementHighQuality(object sender, DevComponents.DotNetBar.CheckBoxChangeEventArgs e)
		{
			PersistentState().m_Preferences.m_ColourManagement=2;
			if ((m_Initialising>1)&&(sender as DevComponents.DotNetBar.CheckBoxItem).Checked)
			{
				new ImageProcessing("", null, null, new BackgroundProcessImageDelegate(ImaginaWorkspace.Instance.RenewRenderingTextures), null, false, false, false, "Update Colours", "Updating image colours, please wait ...").ShowDialog(this);
			}
		}
		
		// Embed GPS information

		public class GPSPoint: IComparable 
		{
			/// <summary>
			/// One sample of a GPS track: position, altitude and the time it was recorded.
			/// </summary>
			public double m_Latitude;
			public double m_Longitude;
			public double m_Altitude;
			public DateTime m_DateTime;
			
			/// <summary>
			/// Orders points by tick count only, which is what ArrayList.Sort uses for the track;
			/// an object that is not a GPSPoint compares as equal.
			/// </summary>
			public int CompareTo(Object obj)
			{
				if (obj is GPSPoint)
				{
					GPSPoint test=(GPSPoint)obj;
					if (m_DateTime.Ticks>test.m_DateTime.Ticks) return 1;
					if (m_DateTime.Ticks<test.m_DateTime.Ticks) return -1;
				}
				return 0;
			}
			
			// Constructor 
			public GPSPoint(double latitude, double longitude, double altitude, DateTime dateTime)
			{ 
				m_Latitude=latitude;
				m_Longitude=longitude;
				m_Altitude=altitude;
				m_DateTime=dateTime;
			} 
		}
		
		private class SaveParams
		{
			/// <summary>
			/// Values for a save operation, with success for the outcome.
			/// </summary>
			public bool newFile;
			public float compression;
			public int newOrientation;
			public int degrees;
			public bool success;
		}
		
		private void m_MenuFileOpenGPSTrack_Click(object sender, EventArgs e)
		{
			// The start menu is closed and any playing movie paused while the dialog is open, then
			// resumed afterwards.
			m_StartButton.Expanded=false;
			if (m_CurrentRendering!=null) m_CurrentRendering.PauseMovie();
			OpenFileDialog dlg=new OpenFileDialog();
		    dlg.Reset(); 
		    dlg.Filter="GPS Track Files (*.gpx)|";
	        dlg.Filter+="*.gpx";

		    // Without an earlier GPS file the dialog starts in the project location; otherwise it
		    // starts in that file's folder with its name filled in.
		    if (m_GPSFileName==null)
		    {
			    dlg.FileName="";
			    dlg.InitialDirectory=ProjectLocation();
			}
			else
		    {
			    dlg.FileName=m_GPSFileName;
			    dlg.InitialDirectory=FolderOnly(m_GPSFileName);
			}
				
		    dlg.AddExtension=true;
		    dlg.AutoUpgradeEnabled=true;
		    dlg.CheckPathExists=true;
		    dlg.DefaultExt="gpx";
		    dlg.DereferenceLinks=true;
		    dlg.FilterIndex=0;
		    dlg.Multiselect=false;
		    dlg.RestoreDirectory=true;
		    dlg.Title="Open GPS Track";
		    dlg.ValidateNames=true;
		    
		    if (dlg.ShowDialog(this)==DialogResult.OK)
		    {
		        m_GPSFileName=dlg.FileName;
		    	// A fresh list replaces any earlier track, so a read error leaves only the points
		    	// parsed before it.
		    	m_GPSTrack=new ArrayList();
				XmlTextReader reader=null;			
				try
				{
					reader=new XmlTextReader(m_GPSFileName);
					reader.XmlResolver=null;
					reader.MoveToContent();
					string element="";
					// Latitude and longitude come from the first and second trkpt attributes by
					// position, and altitude starts at -1 and keeps its last ele value. A point is
					// only added when a time text node is read, so each point uses whatever
					// position and altitude were seen before its time.
					if ((reader.NodeType==XmlNodeType.Element)&&(reader.Name=="gpx"))
					{
						double latitude=0;
						double longitude=0;
						double altitude=-1;
						while (reader.Read())
						{
							if (reader.NodeType==XmlNodeType.Element)
							{
								element=reader.Name;
								if ((element=="trkpt")&&(reader.AttributeCount>=2))
								{
									latitude=Convert.ToDouble(reader.GetAttribute(0), CultureInfo.InvariantCulture);
									longitude=Convert.ToDouble(reader.GetAttribute(1), CultureInfo.InvariantCulture);
								}
							}
							else
							{
								if ((reader.NodeType==XmlNodeType.Text)&&(reader.HasValue))
								{
									if (element=="ele")
										altitude=Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture);
									else if (element=="time")
									{
										char[] splitter={'T'};
										string[] parts=reader.Value.Split(splitter);
										if (parts.Length>=2)
										{
									    	string date=parts[0];
									    	string time=parts[1];
									    	time=time.Replace("Z", "");
									    	// The date must have at least 10 characters and the
									    	// time at least 8 after removing Z; year, month and
									    	// day come from positions 0, 5 and 8, and hour, minute
									    	// and second from 0, 3 and 6, so fractional seconds
									    	// are ignored.
									    	if ((date.Length>=10)&&(time.Length>=8))
									    	{
									    		DateTime dateTime=new DateTime(Convert.ToInt32(date.Substring(0, 4)), Convert.ToInt32(date.Substring(5, 2)), Convert.ToInt32(date.Substring(8, 2)), Convert.ToInt32(time.Substring(0, 2)), Convert.ToInt32(time.Substring(3, 2)), Convert.ToInt32(time.Substring(6, 2)), DateTimeKind.Utc);
									    		// SpecifyKind relabels the value as local without
									    		// shifting its clock time, so stored times keep the
									    		// file's clock values and LocateGPS's biasHours is
									    		// what shifts them.
									    		dateTime=DateTime.SpecifyKind(dateTime, DateTimeKind.Local);
												m_GPSTrack.Add(new GPSPoint(latitude, longitude, altitude, dateTime));
											}
										}
									}
								}
							}
						}
					}
				}
				catch (Exception)
				{
				}
				finally
				{
					if (reader!=null) reader.Close();
				}
				// Sorting by time is needed because LocateGPS stops at the first point later than
				// the requested time.
				m_GPSTrack.Sort();
			}
			if (m_CurrentRendering!=null) m_CurrentRendering.ResumeMovie();
			if (m_GPSTrack.Count>0)
				EmbedGPSInformation();
		}

		public bool InvalidateImage(string fileName)
		{
			// The file is dropped from the image cache, and a pending next rendering for the same
			// name (exact match) is disposed. True is returned when the current rendering holds a
			// valid bitmap of that file (case-insensitive match), telling the caller the shown
			// image is affected.
			ImageCache.Invalidate(fileName);
			if (m_NextRendering!=null)
			{
				if (m_NextRendering.m_WaitingFor==fileName)
				{
					m_NextRendering.Dispose();
					m_NextRendering=null;
				}
			}
			if ((CurrentRendering!=null) && (m_CurrentRendering.BitmapIsValid()) && (m_CurrentRendering.m_WaitingFor.ToLower().Equals(fileName.ToLower())))
				return true;
			return false; // no action was taken
		}

		// NOTE: THIS MIGHT BE OFF BY AN HOUR DUE TO SUMMER TIME ISSUES!!
		public GPSPoint LocateGPS(DateTime at, int biasHours)
		{
			// under ends as the last point whose biased time is at or before the requested time,
			// and over as the first one after it. For points at 10:00 and 10:10, bias 0 and a
			// request at 10:04, factor is 0.4, so each value is 0.6 of the first point plus 0.4 of
			// the second. Equal times cannot both be chosen, so the divisor is never zero.
			int under=-1;
			int over=-1;
			// Each track time is moved by biasHours before comparing, e.g. a bias of 2 treats a
			// point recorded at 10:00 as 12:00.
			TimeSpan bias=new TimeSpan(biasHours, 0, 0); // could give time-zone bias here if needed
			for (int count=0; count<m_GPSTrack.Count; count++)
			{
				GPSPoint test=m_GPSTrack[count] as GPSPoint;
				if (test.m_DateTime+bias<=at)
					under=count;
				if (test.m_DateTime+bias>at)
				{
					over=count;
					break;
				}
			}
			// A time before the first point, or at or after the last, leaves one index unset and
			// returns null.
			if ((under!=-1) && (over!=-1))
			{
				GPSPoint testA=m_GPSTrack[under] as GPSPoint;
				GPSPoint testB=m_GPSTrack[over] as GPSPoint;
				double factor=((double)at.Ticks-(double)(testA.m_DateTime+bias).Ticks)/((double)(testB.m_DateTime+bias).Ticks-(double)(testA.m_DateTime+bias).Ticks);
				double latitude=testA.m_Latitude*(1-factor)+testB.m_Latitude*factor;
				double longitude=testA.m_Longitude*(1-factor)+testB.m_Longitude*factor;
				double altitude=testA.m_Altitude*(1-factor)+testB.m_Altitude*factor;
				return new GPSPoint(latitude, longitude, altitude, at);
			}
			return null; // no GPS data - either outside the time range, or something else is wrong
		}
		
		private void m_RibbonBarColourManagement_LaunchDialog(object sender, EventArgs e)
		{
			// The options are captured before the dialog so the textures are rebuilt only in
			// high-quality mode and only when the dialog changed them.
			libimage.Managed.ColourManagement.Options oldOptions=PersistentState().ColourManagementOptions();
			new ImaginaColourManagement().ShowDialog(this);
			if ((PersistentState().m_Preferences.m_ColourManagement==2) && (oldOptions!=PersistentState().ColourManagementOptions()))
				new ImageProcessing("", null, null, new BackgroundProcessImageDelegate(ImaginaWorkspace.Instance.RenewRenderingTextures), null, false, false, false, "Update Colours", "Updating image colours, please wait ...").ShowDialog(this);
		}
		
		private void DoViewShotData(object sender, EventArgs e)
		{
			// Shot data is only shown when a current rendering holds a valid bitmap.
			if (CurrentRendering!=null && CurrentRendering.BitmapIsValid())
				new ImageShotData().ShowDialog(this);
		}
		
		// if a major error occurs during operation that cannot be recovered from (graphics initialisation, library error, memory allocation etc,
		// this can be called, it will display an error to the user and then shut down causing the program to exit
		
		public void ReportFatalError()
		{
			// With no m_FatalError message set this does nothing; otherwise the error is shown and
			// the window closed.
			if (m_FatalError!=null)
			{
				MessageBox.Show(m_FatalError, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Close();
			}
		}
		#endregion
		

		#region General Methods

		private void m_StartButton_Click(object sender, EventArgs e)
		{
		
		}

		#endregion

		#region Data
		
		private void AlronorLoad(object sender, System.EventArgs e)
		{
			// Forces the ribbon and layout to settle, marks the rendering window for repaint and
			// pumps pending messages so the first paint happens now.
			m_RibbonControl.Refresh();
			Imagina_SizeChanged(null, null);
			RenderingWindow().Invalidate();
			Application.DoEvents();
		}

		private void OnShown(object sender, EventArgs e)
		{
			// Opens the start location and, if it has no files, asks for a folder. Setting
			// m_Initialising to 2 at the end is what lets the guarded view handlers rebuild
			// resources from now on.
			ProjectLocation(m_StartLocation);
			if (FileNames().Count==0) m_MenuFileSelectFolder_Click(null, new EventArgs());
			RenderingWindow().Invalidate();
			Application.DoEvents();
			m_Initialising=2; // the starting phase is compleate
		}

		#endregion
	}
}

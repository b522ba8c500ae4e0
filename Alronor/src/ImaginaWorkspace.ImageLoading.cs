/*
 * Picks a folder or file to browse, builds the sorted list of viewable files, and loads the
 * selected entry into the current rendering while a neighbouring file is preloaded into a next
 * rendering. Three renderings share state: LoadImage retires the current one into
 * m_PreviousRendering or disposes it. It then either promotes m_NextRendering when its file
 * matches or starts a new rendering waiting on ImageCache. LoadCurrentRendering and
 * LoadNextRendering poll the cache and move renderings on to texture upload. CheckSave runs before
 * navigation leaves a modified image, and the key handlers drive navigation, including held-key
 * repeat.
 */
namespace Alronor 
{
	public sealed partial class ImaginaWorkspace : DevComponents.DotNetBar.Office2007RibbonForm {
		/// <summary>
		/// A path the bitmap library can open, or a movie, makes its folder the location and
		/// remembers the file to select. A directory selects no file. Any other path leaves both
		/// fields unchanged, but still resets all renderings and lists below.
		/// </summary>
		private void ProjectLocation(string location) 
		{
			if (libimage.Managed.GeBitmap.CanOpen(location) || IsMovie(location)) 
			{
				m_ProjectLocation = FolderOnly(location);
				m_SelectFile = location;
				// The extension is lowercased, matching the lowercase extension ReadFileNames
				// later passes to BrowseFileName.
				PersistentState().BrowseFileType(ExtensionOnly(location).ToLower(), true);
			}
			else if (System.IO.Directory.Exists(location))
			{
				m_ProjectLocation = location;
				m_SelectFile = null;
			}

			// All three renderings are disposed so nothing from the old location stays on screen.
			// The indexes are zeroed because the file lists are emptied here.
			if (m_NextRendering != null) 
			{
				m_NextRendering.Dispose();
				m_NextRendering = null;
			}

			if (m_CurrentRendering != null) 
			{
				m_CurrentRendering.Dispose();
				m_CurrentRendering = null;
			}

			if (m_PreviousRendering != null) 
			{
				m_PreviousRendering.Dispose();
				m_PreviousRendering = null;
			}

			m_FileNames.Clear();
			m_KeepFileNames.Clear();
			m_CurrentImage = m_ThumbnailImage = m_ThumbnailRenderImage = 0;

			if (m_ProjectLocation != null)
			{
				ImageCache.Clear();
				
				m_ProjectLocationChanged = false;
				
				// A remembered location that no longer exists gets no watcher and no file list, so
				// the view stays empty.
				if (System.IO.Directory.Exists(m_ProjectLocation))
				{
					// Only creation, deletion and renaming are watched, and all three events go to
					// UpdateProjectLocation. Changes to a file's contents raise nothing here.
					m_DirectoryWatcher = new System.IO.FileSystemWatcher(m_ProjectLocation);
					
					m_DirectoryWatcher.Created += new System.IO.FileSystemEventHandler(UpdateProjectLocation);
					m_DirectoryWatcher.Deleted += new System.IO.FileSystemEventHandler(UpdateProjectLocation);
					m_DirectoryWatcher.Renamed += new System.IO.RenamedEventHandler(UpdateProjectLocation);
					m_DirectoryWatcher.EnableRaisingEvents = true;
	
					// Reloads the list, clears the tagged list and shows the selected or first
					// file.
					ReadFileNames(true, true);
				}
			}

			// Runs in every case, so the toolbar also reflects an empty or unchanged location.
			SetupToolbar();
		}

		#region Image Management
		/// <summary>
		/// Rebuilds m_FileNames from the location's files in sorted order. A file is kept when the
		/// bitmap library can open it or it has a movie extension, and it is also on
		/// m_KeepFileNames or accepted by BrowseFileName. The entry equal to m_SelectFile becomes
		/// the current index.
		/// </summary>
		private void ReadFileNames(bool loadImage, bool clearTaggedList) 
		{
			m_FileNames.Clear();
			
			if (clearTaggedList) 
			{
				m_TaggedList.Clear();
			}
			
			// Pending thumbnail work is dropped before the indexes it refers to change.
			ImageThumbnails.AbandonUngeneratedThumbnails();

			// When loading, the index restarts at 0, so a missing m_SelectFile shows the first
			// file. Otherwise the old index is kept and clamped below.
			if (loadImage) 
			{
				m_CurrentImage = 0;
			}

			// Any exception, such as a vanished folder or denied access, is swallowed. The list
			// keeps whatever was added before the failure.
			try 
			{
				string[] files = System.IO.Directory.GetFiles(ProjectLocation());
				System.Array.Sort(files);
		
				foreach (string file in files) 
				{
					// After the scan, c equals the keep-list count when nothing matched. Matching
					// ignores case: a keep entry "A.JPG" matches file "a.jpg" with c = 0.
					int c = 0;

					for (c = 0; c < m_KeepFileNames.Count; c++) 
					{
						string keep = m_KeepFileNames[c] as string;
						
						if (keep.ToLower().Equals(file.ToLower()))
						{
							break;
						}
					}
						
					string extension = ExtensionOnly(file).ToLower();
					
					if (libimage.Managed.GeBitmap.CanOpen(file) || IsMovieExtension(extension)) 
					{
						if (c < m_KeepFileNames.Count || PersistentState().BrowseFileName(file, extension))
						{
							m_FileNames.Add(file);

							// Unlike the keep list, this comparison is case-sensitive.
							if (m_SelectFile != null && m_SelectFile.Equals(file)) 
							{
								m_CurrentImage = m_FileNames.Count - 1;
							}
						}
					}
				}

				// Only set when the whole listing succeeded.
				m_RereadThumbnails = true;
			}

			catch 
			{
			}

			// Clamps into range. With 5 files and index 7 this gives 4. With no files Min gives -1
			// and Max lifts it to 0, so LoadImage must handle index 0 of an empty list.
			m_CurrentImage = System.Math.Min(m_CurrentImage, m_FileNames.Count - 1);
			m_CurrentImage = System.Math.Max(m_CurrentImage, 0);
			m_ThumbnailImage = m_ThumbnailRenderImage = m_CurrentImage;
			ImageCache.NumImages(m_FileNames.Count);

			if (loadImage) 
			{
				// Direction 1 marks forward navigation, and this overload also runs CheckSave.
				LoadImage(1);
			}
		}
		#endregion

		#region Check for save
		/// <summary>
		/// A movie never needs saving. Otherwise pending comments, undo history changes or a
		/// changed orientation all count.
		/// </summary>
		public bool NeedsSave() 
		{
			if (m_CurrentRendering == null)
			{
				return false;
			}

			if ((m_SaveComments || m_UndoRedo.HasChanged() || m_CurrentRendering.ChangedOrientation()) && !m_CurrentRendering.IsMovie()) 
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Replaces m_CurrentRendering by reference with the revert entry from the undo history. A
		/// failure is reported, but the steps below still run on whatever rendering is then held.
		/// It returns true on every path.
		/// </summary>
		private bool RevertCurrentRendering(libimage.Managed.GeBitmap bitmap, object baseArguments) 
		{
			try 
			{
				m_UndoRedo.RetrieveRevertUndo(ref m_CurrentRendering);
			}

			catch 
			{
				SomethingBadHappened();
			}

			m_CurrentRendering.Bitmap.ResetCancelled();
			m_CurrentRendering.ResetOrientation();
			
			SetupUndoInterface();
			SetupToolbar();
			
			// The best-fit scale is worked out before the device resources are rebuilt for the
			// restored bitmap.
			CalculateBestFitScale(m_CurrentRendering, m_ImageWindow);
			UpdateBitmapResources(m_D3DDevice);
			
			return true;
		}

		/// <summary>
		/// If either the permanent or the temporary don't-ask flag is set, the stored answer
		/// decides and FileSave is used. Otherwise the user is asked and FileSaveAs(true) is used.
		/// When nothing was saved, the cache entry for m_FileName is invalidated.
		/// </summary>
		public void CheckSave() 
		{
			if (NeedsSave()) 
			{
				bool save = false;

				if (PersistentState().m_DontAskSave || PersistentState().m_DontAskTemporarilySave) 
				{
					if (PersistentState().m_AutoSaveAnswer) 
					{
						save = FileSave();
					}
				}

				else 
				{
					// Orientation and comment changes only choose the message when there are no
					// undo edits. A rotated and edited image therefore gets the general question.
					bool changed = m_UndoRedo.HasChanged();
					bool orientation = !changed && m_CurrentRendering.ChangedOrientation();
					bool comments = !changed && m_SaveComments;
					string text = "";
					
					if (orientation && comments) 
					{
						text = "You have made changes to the orientation and comments of the current image, do you want to save those changes?";
					}

					else if (orientation) 
					{
						text = "You have made changes to the orientation of the current image, do you want to save those changes?";
					}

					else if (comments) 
					{
						text = "You have made changes to the comments of the current image, do you want to save those changes?";
					}

					else 
					{
						text = "You have made changes to the current image, do you want to save those changes?";
					}

					Alronor.Forms.QuestionYesNo dialogue = new Alronor.Forms.QuestionYesNo("Save Image Changes", text, PersistentState().m_DontAskSave, PersistentState().m_DontAskTemporarilySave, true);
					// The Yes or No answer becomes the stored answer. Result then writes the
					// dialog's don't-ask choices back by reference, so ticking one makes later
					// calls skip the dialog and reuse this answer.
					Instance.PersistentState().m_AutoSaveAnswer = (dialogue.ShowDialog(this) == System.Windows.Forms.DialogResult.Yes);
					dialogue.Result(ref PersistentState().m_DontAskSave, ref PersistentState().m_DontAskTemporarilySave);
					
					if (Instance.PersistentState().m_AutoSaveAnswer) 
					{
						save = FileSaveAs(true);
					}
				}

				if (!save)
				{
					ImageCache.Invalidate(m_FileName);
				}

				// Comment changes are forgotten whether or not the save succeeded.
				m_SaveComments = false;
			}
		}
		#endregion

		#region File System Utilities
		public static string FolderOnly(string fullFileName) 
		{
			// Both '\\' and '/' are separators. A path with no separator is returned unchanged.
			int s = fullFileName.LastIndexOfAny(new char[] { '\\', '/' });
			
			// "C:\pics\a.jpg" gives "C:\pics". A trailing separator, as in "C:\pics\", gives
			// "C:\pics".
			if (s >= 0)
			{
				return fullFileName.Substring(0, s);
			}

			return fullFileName;
		}

		/// <summary>
		/// Takes the text after the last '\' or '/'. "C:\pics\a.jpg" gives "a.jpg", and a path
		/// ending in a separator gives an empty string.
		/// </summary>
		public static string FileNameOnly(string fullFileName) 
		{
			int s = fullFileName.LastIndexOfAny(new char[] { '\\', '/' });
			
			if (s >= 0)
			{
				return fullFileName.Substring(s + 1);
			}

			return fullFileName;
		}

		/// <summary>
		/// Takes the text after the last dot anywhere in the path, with case kept, so callers
		/// lowercase it. "a.tar.gz" gives "gz", no dot gives "", and a dot in a folder name also
		/// counts.
		/// </summary>
		public static string ExtensionOnly(string fullFileName) 
		{
			int d = fullFileName.LastIndexOf('.');
			
			if (d >= 0)
			{
				return fullFileName.Substring(d + 1);
			}

			return "";
		}
		#endregion

		#region Load Current Image
		/// <summary>
		/// Acts only while the current rendering waits on the cache. A controlled load keeps
		/// polling every 10 ms until the rendering reaches texture loading or is gone. Otherwise
		/// one poll is made per call. It returns false only when a controlled load's development
		/// dialog is cancelled.
		/// </summary>
		private bool LoadCurrentRendering(bool updateTextureImmediately, bool controlledLoad) 
		{
			if (m_CurrentRendering != null && m_CurrentRendering.LoadState == ImageRendering.LoadingState.WaitingForCache) 
			{
				do 
				{
					int orientation = 0;
					bool requiresExposure = false;
					ImageCached.LoadState loadState = ImageCached.LoadState.Unknown;
					libimage.Managed.GeBitmap histogramBitmap = null;
					libimage.Managed.GeBitmap image = ImageCache.LoadedImage(m_CurrentRendering.m_WaitingFor, ref orientation, ref requiresExposure, ref loadState, ref histogramBitmap);
					
					// The cache holds nothing for this file yet, so a load is requested. An empty
					// file name is just marked loaded, which ends the polling.
					if (loadState == ImageCached.LoadState.Unknown) 
					{
						if (m_CurrentRendering.m_WaitingFor.Length > 0)
						{
							ImageCache.LoadImage(m_CurrentRendering.m_WaitingFor, m_CurrentImage, true, m_FrameCount);
						}

						else
						{
							m_CurrentRendering.LoadState = ImageRendering.LoadingState.Loaded;
						}
					}

					else if (loadState >= ImageCached.LoadState.Loaded) 
					{
						m_CurrentRendering.Orientation(orientation);
						m_CurrentRendering.HistogramBitmap = histogramBitmap;

						// A raw or high dynamic range file first needs development into a fresh
						// empty bitmap. With a don't-ask flag set, the stored development settings
						// are applied. Otherwise the raw dialog or the HDR dialog is shown, chosen
						// by file format.
						if (loadState == ImageCached.LoadState.LoadRequiresDevelopment) 
						{
							m_CurrentRendering.SetBitmap(new libimage.Managed.GeBitmap(), false);
							m_CurrentRendering.m_RequiresExposure = false;
							
							bool giveColour = true;
							libimage.Managed.GeBitmap.GeFileFormat format = libimage.Managed.GeBitmap.FileFormat(m_CurrentRendering.m_WaitingFor);
							
							if (PersistentState().m_DontAskRaw || PersistentState().m_DontAskTemporarilyRaw)
							{
								m_CurrentRendering.Bitmap.RawDevelopment(PersistentState().m_RawDevelopment);
							}
							
							else 
							{
								if (format == libimage.Managed.GeBitmap.GeFileFormat.FILE_FORMAT_RAW) 
								{
									giveColour = (new Alronor.Forms.ImageDevelopment(m_CurrentRendering.Bitmap, m_CurrentRendering, m_CurrentRendering.m_WaitingFor, controlledLoad, false, false).ShowDialog(this) == System.Windows.Forms.DialogResult.OK);
								}
								
								else 
								{
									giveColour = (new Alronor.Forms.ImageHDRDevelopment(m_CurrentRendering.Bitmap, m_CurrentRendering, m_CurrentRendering.m_WaitingFor, controlledLoad, false, false).ShowDialog(this) == System.Windows.Forms.DialogResult.OK);
								}

								if (giveColour) 
								{
									// After the dialog is accepted, the stored development
									// settings are handed to the cache as well.
									ImageCache.RawDevelopment(PersistentState().m_RawDevelopment, m_FrameCount);
								}

								// In a controlled load a cancel returns at once. An uncontrolled
								// load falls through to skipping the file below.
								if (!giveColour && controlledLoad) 
								{ 
									return false; 
								}
							}

							if (giveColour) 
							{
								Render(false);
								Alronor.Forms.ImageManipulation.StartWorking();
								
								// The file is only read here if development left the bitmap
								// invalid. Exposure is needed only when both the bitmap and the
								// file are high dynamic range.
								if (!m_CurrentRendering.Bitmap.IsValid) 
								{
									m_CurrentRendering.Bitmap.Load(m_CurrentRendering.m_WaitingFor);
									m_CurrentRendering.m_RequiresExposure = (m_CurrentRendering.Bitmap.IsHighDynamicRange && libimage.Managed.GeBitmap.IsFileHighDynamicRange(m_CurrentRendering.m_WaitingFor));
									
									if (format != libimage.Managed.GeBitmap.GeFileFormat.FILE_FORMAT_RAW) 
									{
										// For non-raw files, with freezing on and no asking, the
										// bitmap is exposed once. The exposure is then fixed at
										// point 0.5 and range 1.0, so no live exposure is
										// required. A failed exposure reports an error and leaves
										// the flag set.
										if (Instance.PersistentState().m_ExposureFreezeOnLoad && (PersistentState().m_DontAskRaw || PersistentState().m_DontAskTemporarilyRaw)) 
										{
											if (!ImageTexture.ExposeBitmap(m_CurrentRendering.Bitmap, true, false, false)) 
											{
												GeneralError();
											}
											
											else 
											{
												m_CurrentRendering.m_RequiresExposure = false;
												m_CurrentRendering.Bitmap.ExposurePoint = 0.5f;
												m_CurrentRendering.Bitmap.ExposureRange = 1.0f;
											}
										}
									}
								}
	
								m_CurrentRendering.CreatePhysics();
								NewCurrentRendering(updateTextureImmediately);
								Alronor.Forms.ImageManipulation.FinishWorking();
							}
							
							else 
							{
								// On a cancel the file is skipped in the navigation direction,
								// with wrap-around. With 10 files, index 9 and direction 1 gives
								// 0. Index 0 and direction -1 gives 9.
								m_CurrentRendering.DisposeBitmap(false);
			
								if (m_CurrentRendering.m_WaitingFor.Length > 0) 
								{
									StatusText("Cancelling " + FileNameOnly(m_CurrentRendering.m_WaitingFor));
								}
							
								m_CurrentImage += m_NavigationDirection;
							
								if (m_CurrentImage < 0) 
								{
									m_CurrentImage = System.Math.Max(0, m_FileNames.Count - 1);
								}
								
								else if (m_CurrentImage >= m_FileNames.Count) 
								{
									m_CurrentImage = 0;
								}
								
								// The next file is loaded through the normal path, save check
								// included.
								LoadImage(m_NavigationDirection);
							}
							
							SetupToolbar();
						}

						else if (loadState == ImageCached.LoadState.Loaded && image != null && image.IsValid) 
						{
							// An ordinary cached image is used directly, with the exposure flag
							// the cache reported.
							m_CurrentRendering.SetBitmap(image, true);
							m_CurrentRendering.m_RequiresExposure = requiresExposure;
							NewCurrentRendering(updateTextureImmediately);
						}

						else 
						{
							// A failure is still marked loaded so that polling stops on this file.
							if (m_CurrentRendering.m_WaitingFor.Length > 0) 
							{
								StatusText("Unable to load " + FileNameOnly(m_CurrentRendering.m_WaitingFor) + " (load failed)");
							}
							
							m_CurrentRendering.LoadState = ImageRendering.LoadingState.Loaded;
						}
					}
					
					if (m_CurrentRendering != null && m_CurrentRendering.LoadState < ImageRendering.LoadingState.WaitingForTextures && controlledLoad) 
					{
						System.Threading.Thread.Sleep(10);
					}
				}

				while (m_CurrentRendering != null && m_CurrentRendering.LoadState < ImageRendering.LoadingState.WaitingForTextures && controlledLoad);
			}
			
			return true;
		}

		/// <summary>
		/// First creates the next rendering once a preload is queued, the current rendering is
		/// loaded and no previous rendering remains. Later calls, made only while the current
		/// rendering isn't animating, poll the cache for it and then upload its textures step by
		/// step.
		/// </summary>
		private void LoadNextRendering() 
		{
			if (m_NextRendering == null && m_PreloadingFileName.Length != 0 && m_PreviousRendering == null && m_CurrentRendering.LoadState == ImageRendering.LoadingState.Loaded) 
			{
				m_NextRendering = new ImageRendering(Vb2DAllocator, Vb3DAllocator, TextureAllocator);
				m_NextRendering.m_WaitingFor = m_PreloadingFileName;
				m_NextRendering.LoadState = ImageRendering.LoadingState.WaitingForCache;
				// Backward navigation fades in from dark, and any other direction fades in
				// plainly.
				m_NextRendering.m_Fading.m_FadeInType = (m_NavigationDirection == -1) ? ImageFading.FadeInType.FadeInFromDark : ImageFading.FadeInType.FadeInPlain;
				m_PreloadingFileName = "";
			}

			else if (m_NextRendering != null && (m_CurrentRendering == null || !m_CurrentRendering.IsAnimating(PersistentState().m_3DVisuals))) 
			{
				if (m_NextRendering.LoadState == ImageRendering.LoadingState.WaitingForCache) 
				{
					int orientation = 0;
					bool requiresExposure = false;
					ImageCached.LoadState loadState = ImageCached.LoadState.Unknown;
					libimage.Managed.GeBitmap histogramBitmap = null;
					libimage.Managed.GeBitmap image = ImageCache.LoadedImage(m_NextRendering.m_WaitingFor, ref orientation, ref requiresExposure, ref loadState, ref histogramBitmap);
					
					// The cache no longer knows the file, so the preload is dropped.
					if (loadState == ImageCached.LoadState.Unknown)
					{
						AbortNextRendering();
					}

					else if (loadState >= ImageCached.LoadState.Loaded) 
					{
						m_NextRendering.Orientation(orientation);
						m_NextRendering.HistogramBitmap = histogramBitmap;
						
						if (loadState == ImageCached.LoadState.Loaded && image != null && image.IsValid) 
						{
							m_NextRendering.SetBitmap(image, true);
							m_NextRendering.m_RequiresExposure = (image.IsHighDynamicRange && libimage.Managed.GeBitmap.IsFileHighDynamicRange(m_NextRendering.m_WaitingFor));
							m_NextRendering.LoadState = ImageRendering.LoadingState.WaitingForTextures;
							// Alpha starts at 0 so the rendering can fade in once it becomes
							// current.
							m_NextRendering.m_Alpha = 0.0f;
							UpdateTexture(m_NextRendering, m_D3DDevice, false, m_NextRendering.HistogramBitmap);
						}
					}
				}

				else if (m_NextRendering.LoadState == ImageRendering.LoadingState.WaitingForTextures) 
				{
					m_NextRendering.UpdateTextures(m_D3DDevice, m_FrameTime, PersistentState().m_3DVisuals, false);
				}
			}
		}

		/// <summary>
		/// The alpha and colour channel buttons are enabled only for a bitmap loaded with alpha.
		/// When they are disabled, all channels are forced on so the view isn't left on an
		/// unavailable channel. A rendering below texture loading is moved up, and its texture
		/// upload starts at zero alpha.
		/// </summary>
		private void NewCurrentRendering(bool updateTextureImmediately) 
		{
			m_ButtonAlphaChannel.Enabled = m_CurrentRendering.BitmapIsValid() && m_CurrentRendering.Bitmap.LoadedUsingAlpha;
			m_ButtonColourChannels.Enabled = m_ButtonAlphaChannel.Enabled;
			
			if (!m_ButtonAlphaChannel.Enabled && !m_ButtonAllChannels.Checked) 
			{
				m_ButtonAllChannels.Checked = true;
			}

			if (m_CurrentRendering.LoadState < ImageRendering.LoadingState.WaitingForTextures) 
			{
				m_CurrentRendering.LoadState = ImageRendering.LoadingState.WaitingForTextures;
				
				if (m_CurrentRendering.Bitmap.IsValid) 
				{
					m_CurrentRendering.m_Alpha = 0.0f;
					UpdateTexture(m_CurrentRendering, m_D3DDevice, updateTextureImmediately, m_CurrentRendering.HistogramBitmap);
				}
			}

			if (!m_CurrentRendering.Bitmap.IsValid) 
			{
				StatusText("Unable to load " + FileNameOnly(m_FileName) + " (bitmap not valid)");
			}

			// The finishing step runs here only when the rendering is already in the Loaded state.
			if (m_CurrentRendering.LoadState == ImageRendering.LoadingState.Loaded) 
			{
				FinishNewCurrentRendering();
			}
		}

		/// <summary>
		/// Publishes file properties, histogram, zoom and status for the new current rendering. A
		/// texture failure is reported instead of the usual display message.
		/// </summary>
		private void FinishNewCurrentRendering() 
		{
			FileProperties(m_CurrentRendering.m_WaitingFor, m_CurrentRendering.Bitmap, m_CurrentRendering);
			UpdateHistogram();
			
			if (PersistentState().m_3DVisuals) 
			{
				m_CurrentRendering.ResetZoom();
				m_CurrentRendering.ResetPosition(true, false, false);
			}

			ResetRenderingZoom(true);
			UpdateImageStatusStatistics();
			SetupToolbar();

			if (m_CurrentRendering.TexturesFailed) 
			{
				GeneralErrorStatus();
			}

			else if (m_CurrentRendering.Bitmap.IsValid) 
			{
				if (m_ShortFileProperties != null) 
				{
					StatusText("Displaying " + FileNameOnly(m_FileName) + " - " + m_ShortFileProperties);
				}

				else 
				{
					StatusText("Displaying " + FileNameOnly(m_FileName));
				}
			}			
		}
		#endregion

		#region Miscellaneous
		public static bool IsMovie(string fileName) 
		{
			return IsMovieExtension(ExtensionOnly(fileName).ToLower());
		}

		/// <summary>
		/// Compares exactly, so the case matters, against each supported video format. Callers
		/// lowercase the extension first.
		/// </summary>
		public static bool IsMovieExtension(string extension) 
		{
			for (int i = 0; i < NumSupportedVideoFormats(); i++) 
			{
				if (extension.Equals(SupportedVideoFormat(i))) 
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Clearing the preload name lets AttemptLoadNextImage queue a new preload.
		/// </summary>
		private void AbortNextRendering() 
		{
			if (m_NextRendering != null) 
			{
				m_NextRendering.Dispose();
				m_NextRendering = null;
			}

			m_PreloadingFileName = "";
		}

		private void LoadImage(int direction) 
		{
			LoadImage(direction, true);
		}

		/// <summary>
		/// Navigates to m_CurrentImage. It runs the save check and resets undo, drops list entries
		/// whose files are gone, and retires the old rendering. Then it starts a movie, promotes a
		/// matching preload or requests the file from the cache, and queues the next preload.
		/// </summary>
		private void LoadImage(int direction, bool checkSave) 
		{
			ResetMode();

			if (checkSave) 
			{
				CheckSave();
			}

			AccurateTimer timer = new AccurateTimer();
			timer.Start();

			m_UndoRedo.Reset();
			SetupUndoInterface();
			UpdateScreen();
			m_NavigationDirection = direction;
			
			// Missing files are removed at the current index. For [a,b,c] at index 2 with c gone,
			// c is removed and the index drops to 1 so b is checked. An empty list stops at index
			// 0.
			while (m_CurrentImage < m_FileNames.Count) 
			{
				m_FileName = m_FileNames[m_CurrentImage] as string;

				if (System.IO.File.Exists(m_FileName))
				{
					break;
				}

				m_FileNames.RemoveAt(m_CurrentImage);
				ImageCache.NumImages(m_FileNames.Count);

				if (m_CurrentImage >= m_FileNames.Count) 
				{
					if (--m_CurrentImage < 0) 
					{
						m_CurrentImage = 0;
						break;
					}
				}
			}
			
			// Kept only so the new rendering can inherit its appearance.
			ImageRendering previousCurrentRendering = m_CurrentRendering;

			if (m_CurrentRendering != null) 
			{
				// A fully loaded rendering is kept as the previous one only when single-image
				// viewing is off and memory allows. Any older previous rendering is disposed
				// first, and a movie is stopped. Otherwise it is disposed.
				if (m_CurrentRendering.LoadState == ImageRendering.LoadingState.Loaded && !Preferences().m_SingleImageViewing && SomeMemory()) 
				{
					if (m_PreviousRendering != null) 
					{
						m_PreviousRendering.Dispose();
						m_PreviousRendering = null;
					}

					m_PreviousRendering = m_CurrentRendering;
					
					if (m_PreviousRendering.IsMovie())
					{
						m_PreviousRendering.m_MovingImage.Stop();
					}
				}

				else 
				{
					m_CurrentRendering.Dispose();
				}

				m_CurrentRendering = null;
			}

			timer.Stop();
			double duration = timer.Duration;
			
			// Diagnostic check: reports when this first phase took over 0.25 seconds.
			if (m_Doodads && duration > 0.25) 
			{
				System.Windows.Forms.MessageBox.Show("Bad timing in LoadImage 1");
			}

			GarbageCollect(!GoodAmountOfMemory());
			timer.Start();
			m_PreloadingFileName = "";

			if (m_FileNames.Count > 0) 
			{
				// The shown number is 1-based, for example "3 of 10".
				m_StatusBarFileNumber.Text = string.Format("{0} of {1}", m_CurrentImage + 1, m_FileNames.Count);
			}
			else 
			{
				m_StatusBarFileNumber.Text = "";
			}

			if (m_CurrentImage < m_FileNames.Count) 
			{
				m_FileName = m_FileNames[m_CurrentImage] as string;
				
				// The file vanished after the check above, so the title falls back to the product
				// name.
				if (!System.IO.File.Exists(m_FileName)) 
				{
					m_FileName = null;
					Text = base.ProductName;
				}
				
				else 
				{
					// A movie is streamed straight into a new rendering that counts as loaded at
					// once. It needs no cache or preload.
					if (IsMovie(m_FileName)) 
					{
						AbortNextRendering();
						StatusText("Streaming " + FileNameOnly(m_FileName));
						m_CurrentRendering = new ImageRendering(Vb2DAllocator, Vb3DAllocator, TextureAllocator);
						m_CurrentRendering.Movie(m_D3DDevice, m_FileName);
						m_CurrentRendering.CreatePhysics();
						m_CurrentRendering.m_Alpha = 0.0f;
						m_CurrentRendering.LoadState = ImageRendering.LoadingState.Loaded;
						m_CurrentRendering.m_Fading.m_FadeInType = (m_NavigationDirection == -1) ? ImageFading.FadeInType.FadeInFromDark : ImageFading.FadeInType.FadeInPlain;
						m_CurrentRendering.InheritAppearance(previousCurrentRendering, true);
						
						if (PersistentState().m_3DVisuals) 
						{
							m_CurrentRendering.ResetZoom();
							m_CurrentRendering.ResetPosition(true, false, false);
						}
						
						Activate();
						Focus();
						FileProperties(m_FileName, null, m_CurrentRendering);
						ResetRenderingZoom(true);
						UpdateImageStatusStatistics();
					}
					
					else 
					{
						StatusText("Loading " + FileNameOnly(m_FileName));
						
						// A preload of this very file becomes the current rendering. If its
						// textures were already started it is finished now. Otherwise it still
						// waits on the cache for LoadCurrentRendering.
						if (m_NextRendering != null && m_NextRendering.m_WaitingFor.Equals(m_FileName)) 
						{
							m_CurrentRendering = m_NextRendering;
							m_NextRendering = null;
							m_CurrentRendering.InheritAppearance(previousCurrentRendering, false);
										
							if (m_CurrentRendering.LoadState >= ImageRendering.LoadingState.WaitingForTextures) 
							{
								NewCurrentRendering(false);
							}
						}
						
						else if (m_NextRendering != null) 
						{
							AbortNextRendering();
						}

						// The new rendering waits on the cache, and the load is requested with
						// priority.
						if (m_CurrentRendering == null) 
						{
							m_CurrentRendering = new ImageRendering(Vb2DAllocator, Vb3DAllocator, TextureAllocator);
							m_CurrentRendering.m_WaitingFor = m_FileName;
							m_CurrentRendering.LoadState = ImageRendering.LoadingState.WaitingForCache;
							m_CurrentRendering.m_Fading.m_FadeInType = (m_NavigationDirection == -1) ? ImageFading.FadeInType.FadeInFromDark : ImageFading.FadeInType.FadeInPlain;
							m_CurrentRendering.InheritAppearance(previousCurrentRendering, false);
							ImageCache.LoadImage(m_FileName, m_CurrentImage, true, m_FrameCount);
						}
						
						else 
						{
							// A promoted rendering is already cached, so only the current index is
							// passed on.
							ImageCache.CurrentImage(m_CurrentImage);
						}

						AttemptLoadNextImage();
					}

					m_StatusBarProgress.Visible = false;
				}
			}

			else 
			{
				m_FileName = null;
				Text = base.ProductName;
				StatusText("");
			}

			timer.Stop();
			duration = timer.Duration;
			
			if (m_Doodads && duration > 0.25) 
			{
				System.Windows.Forms.MessageBox.Show("Bad timing in LoadImage 2");
			}

			previousCurrentRendering = null;
			SetupToolbar();
			// Restarts the thumbnail navigation countdown from the preferences after each load.
			m_ThumbnailsNavTimer = PersistentState().m_Preferences.m_ThumbnailTime;
			ResetTimer();
		}

		/// <summary>
		/// Queues a low-priority cache load of the neighbour in the navigation direction, with
		/// wrap-around. With 5 files, index 4 and direction 1, it preloads index 0. Nothing is
		/// queued while a preload is pending, when memory is low, or when the neighbour is the
		/// current file, as with a single file.
		/// </summary>
		private void AttemptLoadNextImage() 
		{
			if (m_PreloadingFileName.Length == 0) 
			{
				int next = m_CurrentImage + m_NavigationDirection;
				
				if (next < 0) 
				{
					next = m_FileNames.Count - 1;
				}
				
				else if (next >= m_FileNames.Count) 
				{
					next = 0;
				}

				if (GoodAmountOfMemory() && next != m_CurrentImage) 
				{
					string loadNext = m_FileNames[next] as string;
					
					if (System.IO.File.Exists(loadNext)) 
					{
						ImageCache.LoadImage(loadNext, next, false, m_FrameCount);
						m_PreloadingFileName = loadNext;
					}
				}
			}
		}

		/// <summary>
		/// A failed upload marks the rendering, and FinishNewCurrentRendering reports it.
		/// </summary>
		private static bool UpdateTexture(ImageRendering rendering, Microsoft.DirectX.Direct3D.Device device, bool immediately, libimage.Managed.GeBitmap histogramBitmap) 
		{
			if (!ImageTexture.UpdateTexture(rendering, device, Instance.m_ViewChannels, rendering.m_RequiresExposure, immediately, histogramBitmap)) 
			{
				rendering.TexturesFailed = true;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Shows the size and megapixels of the current image or movie, for example 4000 by 3000
		/// gives 12 mpx. The tag is HDR when exposure is needed, IDR for a high dynamic range
		/// bitmap that needs none, and LDR otherwise.
		/// </summary>
		public void UpdateImageStatusStatistics() 
		{
			string status = "";

			if (m_CurrentRendering != null) 
			{
				if (m_CurrentRendering.BitmapIsValid() || m_CurrentRendering.IsMovie()) 
				{
					int width = 0, height = 0;
					m_CurrentRendering.WidthHeight(ref width, ref height);
					status = string.Format("Width: {0}, Height: {1}, {2:0.##} mpx", width, height, (width * height) / 1000000.0f);
				
					if (m_CurrentRendering.m_RequiresExposure)
					{
						status = status + " [HDR]";
					}

					else if (m_CurrentRendering.BitmapIsValid() && m_CurrentRendering.Bitmap.IsHighDynamicRange)
					{
						status = status + " [IDR]";
					}

					else
					{
						status = status + " [LDR]";
					}
				}
			}

			// The status text is only assigned when it changes.
			if (!m_StatusBarDimensions.Text.Equals(status))
			{
				m_StatusBarDimensions.Text = status;
			}
		}

		/// <summary>
		/// Leaves any active window operation. It undoes any rotation preview, refits in best-fit
		/// mode and restores the cursor. It returns whether a mode was active.
		/// </summary>
		private bool ResetMode() 
		{
			if (m_WindowOperation != WindowOperation.None) 
			{
				m_WindowOperation = WindowOperation.None;

				if (m_CurrentRendering != null) 
				{
					m_CurrentRendering.ResetRotation(false);
				}

				if (m_ViewScale == ViewScaleType.BestFit) 
				{
					PerformBestFit();
				}

				RenderingWindow().Cursor = System.Windows.Forms.Cursors.Default;
				StatusText("");
				SetupToolbar();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Ctrl with Left or Right rotates when no operation is active, and Ctrl+Z cancels an
		/// active one.
		/// </summary>
		private void Imagina_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) 
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Escape) 
			{
				ResetMode();
			}

			if (m_Diagnostics && e.KeyCode == System.Windows.Forms.Keys.F1) 
			{
				GarbageCollect(true);
			}

			if (e.Control) 
			{
				if (m_WindowOperation == WindowOperation.None) 
				{
					if (e.KeyCode == System.Windows.Forms.Keys.Left) 
					{
						m_MenuEditAntiClockwise_Click(sender, e);
					}
					
					if (e.KeyCode == System.Windows.Forms.Keys.Right) 
					{
						m_MenuEditRotateClockwise_Click(sender, e);
					}
				}

				else 
				{
					if (e.KeyCode == System.Windows.Forms.Keys.Z) 
					{
						ResetMode();
					}
				}
			}

			else if (m_WindowOperation == WindowOperation.None) 
			{
				// The first press moves once and marks the key down. Auto-repeated presses mark it
				// as held and move on every second repeat. Five key-downs from one hold move on
				// the first press and on repeats 0 and 2.
				if (e.KeyCode == System.Windows.Forms.Keys.Space || e.KeyCode == System.Windows.Forms.Keys.Right || e.KeyCode == System.Windows.Forms.Keys.Down || (e.KeyCode == System.Windows.Forms.Keys.MediaNextTrack && Preferences().m_UseMediaKeys) || e.KeyCode == System.Windows.Forms.Keys.Enter || e.KeyCode == System.Windows.Forms.Keys.Return) 
				{
					if (m_NavNextDown == 0) 
					{
						m_NavNextDown = 1;
						m_NavIndex = 0;							
						NextImage(false, false);
					}
					
					else 
					{
						m_NavNextDown = 2;
						
						if ((m_NavIndex++) % 2 == 0) 
						{	
							NextImage(true, false);
						}
					}
				}

				if (e.KeyCode == System.Windows.Forms.Keys.Back || e.KeyCode == System.Windows.Forms.Keys.Left || e.KeyCode == System.Windows.Forms.Keys.Up || (e.KeyCode == System.Windows.Forms.Keys.MediaPreviousTrack && Preferences().m_UseMediaKeys)) 
				{
					if (m_NavPrevDown == 0) 
					{
						m_NavPrevDown = 1;
						m_NavIndex = 0;							
						PrevImage(false, false);
					}
					
					else 
					{
						m_NavPrevDown = 2;
						
						if ((m_NavIndex++) % 2 == 0) 
						{	
							PrevImage(true, false);
						}
					}
				}

				// With media keys enabled, the play keys control a movie, or start the slide show
				// when no movie is shown.
				if (Preferences().m_UseMediaKeys) 
				{
					if (m_CurrentRendering != null && m_CurrentRendering.IsMovie()) 
					{
						if (e.KeyCode == System.Windows.Forms.Keys.Pause) 
						{
							m_CurrentRendering.PauseMovie();
						}
						
						if (e.KeyCode == System.Windows.Forms.Keys.Play) 
						{
							m_CurrentRendering.ResumeMovie();
						}
						
						if (e.KeyCode == System.Windows.Forms.Keys.MediaPlayPause) 
						{
							m_CurrentRendering.PauseResumeMovie();
						}
					}

					else if (e.KeyCode == System.Windows.Forms.Keys.Play || e.KeyCode == System.Windows.Forms.Keys.MediaPlayPause) 
					{
						m_MenuViewSlideShow_Click(sender, e);
					}
				}

				if (e.KeyCode == System.Windows.Forms.Keys.Add || e.KeyCode == System.Windows.Forms.Keys.Oemplus) 
				{
					m_MenuViewZoomIn_Click(this, new System.EventArgs());
				}

				if (e.KeyCode == System.Windows.Forms.Keys.Subtract || e.KeyCode == System.Windows.Forms.Keys.OemMinus) 
				{
					m_MenuViewZoomOut_Click(this, new System.EventArgs());
				}

				// Saves if needed, drops the cached image and the folder's thumbnails, rereads the
				// file names and reloads in the same direction.
				if (e.KeyCode == System.Windows.Forms.Keys.F5) 
				{
					CheckSave();
					ImageCache.Invalidate(m_FileName);

					if (m_FileName != null) 
					{
						ImageThumbnails.DestroyThumbnails(FolderOnly(m_FileName));
					}

					UpdateFileNames();
					LoadImage(m_NavigationDirection);
				}

				if (e.KeyCode == System.Windows.Forms.Keys.F8) 
				{
					ColourManageCheck();
					
					if (CheckBitmapExposure()) 
					{
						// With Shift the merge form is only constructed and never shown as a
						// dialog.
						if (ShiftPressed) 
						{
							new Alronor.Forms.ImageMergeBackground(true, m_CurrentRendering.Bitmap, m_CurrentRendering, m_CurrentRendering.m_RequiresExposure, true);
						}
						
						else 
						{
							new Alronor.Forms.ImageMergeBackground(false, m_CurrentRendering.Bitmap, m_CurrentRendering, m_CurrentRendering.m_RequiresExposure, true).ShowDialog(this);
						}
	
						// The alpha buttons now follow whether the merged bitmap uses alpha.
						m_ButtonAlphaChannel.Enabled = m_CurrentRendering.BitmapIsValid() && m_CurrentRendering.Bitmap.UsesAlpha;
						m_ButtonColourChannels.Enabled = m_ButtonAlphaChannel.Enabled;
					}
				}
			}
		}

		/// <summary>
		/// When a navigation key was held into repeats, release makes one final move, with the true
		/// flag passed. The media track keys count here even when media keys are disabled.
		/// </summary>
		private void Imagina_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) 
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Space || e.KeyCode == System.Windows.Forms.Keys.Right || e.KeyCode == System.Windows.Forms.Keys.Down || e.KeyCode == System.Windows.Forms.Keys.MediaNextTrack || e.KeyCode == System.Windows.Forms.Keys.Enter || e.KeyCode == System.Windows.Forms.Keys.Return) 
			{
				if (m_NavNextDown == 2) 
				{							
					NextImage(false, true);
				}
				
				m_NavNextDown = 0;
			}

			if (e.KeyCode == System.Windows.Forms.Keys.Back || e.KeyCode == System.Windows.Forms.Keys.Left || e.KeyCode == System.Windows.Forms.Keys.Up || e.KeyCode == System.Windows.Forms.Keys.MediaPreviousTrack) 
			{
				if (m_NavPrevDown == 2) 
				{
					PrevImage(false, true);
				}

				m_NavPrevDown = 0;
			}
		}
		#endregion
	}
}

/*
 * Keeps an on-disk cache of small RGBA thumbnails for image files and serves them to a Direct3D
 * view, grouping the cache files by source folder. An index file in the per-user application data
 * folder maps each source folder to a randomly named subfolder that holds one ".thumb" file per
 * image. GetThumbnail finds or creates an ImageThumbnail. If no usable cache file can be read at
 * once, the entry shows a placeholder icon and is queued. A background LoadingThread takes the
 * queued entry with the largest LoadingSort, decodes and shrinks the source image, writes the
 * cache file and moves the entry into the loaded list. The queue and the lists are shared between
 * threads under a writer lock. Released renderings are parked in static lists and disposed later
 * by ReleaseRenderings. The destroy and compact operations first wait for the loader thread to
 * acknowledge m_Compacting.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Alronor
{
    /// <summary>
    /// Owns the folder index, the three thumbnail lists and the loader thread; create one instance
    /// and call Stop to end the thread and persist the index.
    /// </summary>
    public class ImageThumbnails
    {
        /// <summary>
        /// One entry of the folder index. Only the source folder name and the cache subfolder name
        /// are serialized, so a deserialized folder starts with an empty thumbnail list and entries
        /// are re-added as they are looked up again.
        /// </summary>
        [Serializable]
        public class ImageThumbnailFolder : ISerializable
        {
            /// <summary>
            /// Source folder path as written to the index; lookups compare it case-insensitively.
            /// </summary>
            public string m_FolderName;
            /// <summary>
            /// Name of the cache subfolder under the cache root; the constructor sets it to a
            /// random number as a string.
            /// </summary>
            public string m_ThumbnailFolder;
            private ArrayList m_Thumbnails = new ArrayList();

            /// <summary>
            /// Keeps drawing random numbers until no cache subfolder of that name exists, then
            /// creates the subfolder, so two index entries don't share a directory on this machine.
            /// </summary>
            public ImageThumbnailFolder(string folderName)
            {
                m_FolderName = folderName;
                do
                {
                    m_ThumbnailFolder = ImaginaWorkspace.m_Random.Next().ToString();
                } while (Directory.Exists(ImageThumbnails.ThumbnailFolder(this, false)));

                Directory.CreateDirectory(ImageThumbnails.ThumbnailFolder(this, false));
            }

            /// <summary>
            /// Deserialization constructor used by BinaryFormatter; it must read the same keys that
            /// GetObjectData writes.
            /// </summary>
            public ImageThumbnailFolder(SerializationInfo info, StreamingContext ctxt)
            {
                m_FolderName = (string)info.GetValue("FolderName", typeof(string));
                m_ThumbnailFolder = (string)info.GetValue("ThumbnailFolder", typeof(string));
            }

            public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
            {
                info.AddValue("FolderName", m_FolderName);
                info.AddValue("ThumbnailFolder", m_ThumbnailFolder);
            }

            public ArrayList Thumbnails() { return m_Thumbnails; }
        }

        /// <summary>
        /// Limits what the index stream may contain: only the full type name of
        /// ImageThumbnailFolder is accepted, whatever assembly name is given, and any other type
        /// throws SerializationException. ReadFolders catches that and keeps the folders read
        /// before it.
        /// </summary>
        private sealed class FolderIndexBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(ImageThumbnailFolder).FullName)
                {
                    return typeof(ImageThumbnailFolder);
                }
                throw new SerializationException("Unexpected type in thumbnail folder index: " + typeName);
            }
        }

        /// <summary>
        /// Cache entry for one source file. It holds a current rendering and a "last good"
        /// rendering, and Rendering() prefers the last good one. A placeholder or older picture
        /// therefore stays on screen until a new bitmap has arrived and a later update lookup calls
        /// RemoveLastGoodRenderingIfRequired.
        /// </summary>
        public class ImageThumbnail
        {
            /// <summary>
            /// Unknown is only the field's initial value; the constructor starts every entry as
            /// Queued, the loader sets Loading, and generation or reading sets Loaded.
            /// </summary>
            public enum LoadState { Queued, Loading, Loaded, Unknown };

            /// <summary>
            /// Renderings released with saveBitmap true, which is when the FileNotDoable flag was
            /// set, as it is while a shared icon bitmap is attached. ReleaseRenderings calls
            /// DisassociateBitmap on these before Dispose.
            /// </summary>
            static private ArrayList m_ReleaseRenderings = new ArrayList();
            /// <summary>
            /// Renderings released with saveBitmap false; ReleaseRenderings disposes them directly.
            /// </summary>
            static private ArrayList m_ReleaseRenderingsWithBitmaps = new ArrayList();
            /// <summary>
            /// Static lock shared by every entry. It guards only the two release lists and is
            /// separate from the outer class's queue lock.
            /// </summary>
            static private System.Threading.ReaderWriterLock m_QueueLock = new System.Threading.ReaderWriterLock();

            private string m_FileName;
            private DateTime m_FileDateTime;
            private bool m_FileNotDoable = false;
            /// <summary>
            /// The FileNotDoable value that applied when the last good rendering was stored, so
            /// releasing that rendering later picks the same release list it would have used
            /// before.
            /// </summary>
            private bool m_LastGoodFileNotDoable = false;
            /// <summary>
            /// Set when a new current rendering arrives while a last good one exists; the removal
            /// itself happens in RemoveLastGoodRenderingIfRequired.
            /// </summary>
            private bool m_RemoveLastGoodRendering = false;
            /// <summary>
            /// Raised by Invalidate while the entry is queued or loading; the loader thread reads
            /// and clears it through GenerationAborted after generation.
            /// </summary>
            private bool m_AbortGeneration = false;
            private ImageRendering m_Rendering = null;
            private ImageRendering m_LastGoodRendering = null;
            private LoadState m_LoadState = LoadState.Unknown;
            private long m_LastUsed = 0;
            private int m_Priority = 0;
            /// <summary>
            /// Queue order key built by StampTime; the loader thread picks the largest value.
            /// </summary>
            private long m_LoadingSort = 0;
            private float m_SelectAmount = 0;
            private ImageThumbnailFolder m_Folder = null;
            
            /// <summary>
            /// Records the source's last write time once, at creation. With priority 0, StampTime
            /// leaves the timestamp and the sort key at 0.
            /// </summary>
            public ImageThumbnail(ImageThumbnailFolder folder, string fileName, int priority)
            {
                m_LoadState = LoadState.Queued;
                m_FileName = fileName;
                m_FileDateTime = new FileInfo(fileName).LastWriteTime;
                m_FileNotDoable = false;
                m_SelectAmount = 0;
                m_Rendering = null;
                m_LastGoodRendering = null;
                m_Folder = folder;

                StampTime(priority);
            }
            
			public bool IsQueued()
			{
				return m_LoadState == LoadState.Queued;
			}
			
			/// <summary>
			/// Counts Queued as loading too, which is what Invalidate uses to choose between
			/// re-queuing the entry and only flagging an abort.
			/// </summary>
			public bool IsLoading()
			{
				return m_LoadState == LoadState.Queued || m_LoadState == LoadState.Loading;
			}
			
			public void SetLoadState(LoadState loadState)
			{
				m_LoadState = loadState;
			}

            public string FileName() { return m_FileName; }
            /// <summary>
            /// Only the file name part of the source is used, so sources with the same name in
            /// different folders land in different cache subfolders. The ".thumb" suffix is six
            /// characters, which CompactThumbnails strips off.
            /// </summary>
            public string ThumbnailFileName() { return ImageThumbnails.ThumbnailFolder(Folder(), true) + ImaginaWorkspace.FileNameOnly(FileName()) + ".thumb"; }
            public DateTime FileDateTime() { return m_FileDateTime; }
            public bool FileNotDoable() { return m_FileNotDoable; }
			public void FileNotDoable(bool fileNotDoable) { m_FileNotDoable = fileNotDoable; }
			/// <summary>
			/// Returns the last good rendering while one exists, otherwise the current one, which
			/// may be null.
			/// </summary>
			public ImageRendering Rendering()
			{
				if (m_LastGoodRendering == null)
				{
					return m_Rendering;
				}
				return m_LastGoodRendering;
			}
            public bool HasLastGoodRendering() { return m_LastGoodRendering != null; }
			public float SelectAmount() { return m_SelectAmount; }
			/// <summary>
			/// Rises ten times faster than DecrementSelected falls: from 0 it reaches 1 after frame
			/// times summing to 0.1, while falling back from 1 to 0 takes a sum of 0.5.
			/// </summary>
			public void IncrementSelected(float frameTime)
			{
				m_SelectAmount += frameTime * 10f;
				if (m_SelectAmount > 1.0f) m_SelectAmount = 1.0f;
			}

            public void DecrementSelected(float frameTime)
			{
				m_SelectAmount -= frameTime * 2f;
				if (m_SelectAmount < 0.0f) m_SelectAmount = 0.0f;
			}

            public bool IsAnimating() { return m_SelectAmount > 0.0f && m_SelectAmount < 1.0f; }
			
			public void Render(Microsoft.DirectX.Direct3D.Device device, System.Windows.Forms.Control window, ImaginaWindow subWindow, Microsoft.DirectX.Direct3D.Texture texture)
			{
				// Eases the hover scale along a quarter sine wave: SelectAmount 0 gives 0, 0.5
				// gives about 0.354, and 1 gives 0.5.
				float scale = (float)System.Math.Sin(m_SelectAmount * Math.PI * 0.5) * 0.5f;
				ImaginaWorkspace.RenderThumbnail(Rendering(), device, window, subWindow, scale);
			}

            /// <summary>
            /// Byte count of the current rendering's pixels only, ignoring the last good one. A
            /// result of 0 means no valid bitmap, which makes Write skip the file and
            /// AddLoadedThumbnail skip the entry.
            /// </summary>
            public int Size() 
			{ 
				if (m_Rendering != null && m_Rendering.BitmapIsValid())
				{
					return m_Rendering.Bitmap.NumPixelBytes; 
				}
				return 0;
			}
			public bool IsValid() { return m_Rendering != null && m_Rendering.BitmapIsValid(); }
			/// <summary>
			/// Priority 0 is not a stamp: the entry's recency and sort key stay as they were, so
			/// lookups through the five-argument overload don't refresh them. The frame count fills
			/// the high bits and 4096 minus the priority fills the low 12 bits. For example, frame
			/// 100 with priority 1 gives 409600 + 4095 = 413695. A newer frame always outranks an
			/// older one, and within a frame a priority between 1 and 4096 sorts higher the smaller
			/// it is.
			/// </summary>
			public void StampTime(int priority)
			{
				if (priority != 0)
				{
					m_LastUsed  = ImaginaWorkspace.Instance.FrameCount();
					m_Priority = priority;
					m_LoadingSort = (m_LastUsed << 12) + ((4096 - m_Priority) & 0x0fff);
				}
			}
            public long TimeStamp() { return m_LastUsed; }
            public int Priority() { return m_Priority; }
            public long LoadingSort() { return m_LoadingSort; }
            /// <summary>
            /// GetThumbnail maps a priority of -1 to this value, and GenerateThumbnail treats it as
            /// a request only to make sure the cache file exists.
            /// </summary>
            public static int SpeculativePriority() { return 9999; }
			
			/// <summary>
			/// Renderings are not disposed here but parked for ReleaseRenderings. Passing false
			/// keeps the last good rendering so the entry still has something to draw. The
			/// pending-removal flag is cleared only when a current rendering was actually dropped.
			/// </summary>
			public void ReleaseResources(bool includeLastGoodRendering)
			{
				if (includeLastGoodRendering && m_LastGoodRendering != null)
				{
					ReleaseRendering(m_LastGoodRendering, m_LastGoodFileNotDoable);
					m_LastGoodRendering = null;
				}
				if (m_Rendering != null)
				{
					ReleaseRendering(m_Rendering, m_FileNotDoable);
					m_Rendering = null;
					m_RemoveLastGoodRendering = false;
				}
			}

            /// <summary>
            /// Frees only the renderings' 3D resources, immediately and without the deferred
            /// release lists; the renderings stay attached.
            /// </summary>
            public void Release3DResources()
            {
                if (m_LastGoodRendering != null) m_LastGoodRendering.Release3DResources();
                if (m_Rendering != null) m_Rendering.Release3DResources();
            }
			
			/// <summary>
			/// Replaces the current rendering with a new one wrapping the given bitmap. With null
			/// the entry is left with no current rendering. Any last good rendering is marked to be
			/// removed at the next update lookup.
			/// </summary>
			public void Bitmap(libimage.Managed.GeBitmap bitmap)
			{
				ReleaseResources(false);
				if (bitmap != null)
				{
					m_Rendering = new ImageRendering(ImaginaWorkspace.Instance.Vb2DAllocator, ImaginaWorkspace.Instance.Vb3DAllocator, ImaginaWorkspace.Instance.TextureAllocator);
					m_Rendering.SetBitmap(bitmap, false);
					m_Rendering.GenerateHistogram = false;
					m_Rendering.LoadState = ImageRendering.LoadingState.Loaded;

					RemoveLastGoodRenderingWhenReady();
				}
			}
			
			/// <summary>
			/// Returns true only when the cache file exists and its write time differs from the
			/// source's, or when reading either file's info throws. A missing cache file does not
			/// count here, since the loader generates one anyway.
			/// </summary>
			public bool ThumbnailFileRequiresRegeneration()
			{
				if (FileNotDoable())               return false;
				if (!File.Exists(FileName()))      return false;
				
				if (File.Exists(ThumbnailFileName()))
				{
					try
					{
						FileInfo fileInfo = new FileInfo(FileName());
						FileInfo thumbnailInfo = new FileInfo(ThumbnailFileName());
						if (fileInfo != null && thumbnailInfo != null && fileInfo.LastWriteTime != thumbnailInfo.LastWriteTime)
						{
							return true;
						}
					}
					catch 
					{
						return true;
					}
				}
				return false;
			}
			
			/// <summary>
			/// Write stamps the cache file with the source's write time, so equal times mean the
			/// cache file was written for this version of the source.
			/// </summary>
			public bool ThumbnailFileIsPresentAndValid()
			{
				if (!File.Exists(FileName()))      return false;
				
				if (File.Exists(ThumbnailFileName()))
				{
					try
					{
						FileInfo fileInfo = new FileInfo(FileName());
						FileInfo thumbnailInfo = new FileInfo(ThumbnailFileName());
						if (fileInfo != null && thumbnailInfo != null && fileInfo.LastWriteTime == thumbnailInfo.LastWriteTime)
						{
							return true;
						}
					}
					catch 
					{
						return false;
					}
				}
				return false;
			}
			
			/// <summary>
			/// Assembles a little-endian 32-bit value; for example the bytes 0x01, 0x02, 0x00, 0x00
			/// give 0x0201, which is 513. A top byte of 0x80 or more yields a negative int.
			/// </summary>
			unsafe private int IntFromByteArray(byte[] byteArray, int startIndex)
			{
				int result = byteArray[startIndex++];
				result |= byteArray[startIndex++] << 8;
				result |= byteArray[startIndex++] << 16;
				result |= byteArray[startIndex] << 24;
				return result;
			}
			
			/// <summary>
			/// Writes the low byte first, matching IntFromByteArray.
			/// </summary>
			unsafe private void IntToByteArray(int value, byte[] byteArray, int startIndex)
			{
				byteArray[startIndex++] = (byte)value;
				byteArray[startIndex++] = (byte)(value >> 8);
				byteArray[startIndex++] = (byte)(value >> 16);
				byteArray[startIndex++] = (byte)(value >> 24);
			}
			
			public void AbortGeneration()
			{
				m_AbortGeneration = true;
			}
			
			/// <summary>
			/// Reports the abort request once and clears it, so a second call returns false until
			/// AbortGeneration is called again.
			/// </summary>
			public bool GenerationAborted()
			{
				bool result = m_AbortGeneration;
				m_AbortGeneration = false;
				return result;
			}
			
			/// <summary>
			/// Reads the whole cache file into memory and rebuilds a 32-bit RGBA bitmap from it. It
			/// returns false for an unrecognised header or any exception, and true otherwise.
			/// </summary>
			unsafe public bool Read()
			{
				try
				{
					Stream dataStream = OpenDataStream(false);
					if (dataStream != null)
					{
						dataStream.Position = 0;
						byte[] byteArray = new byte[dataStream.Length];
						dataStream.Read(byteArray, 0, (int) dataStream.Length);
						// Drops the current rendering before the pixels are copied; a last good
						// rendering stays visible until the next update lookup.
						ReleaseResources(false);
						
						int v       = IntFromByteArray(byteArray, 0);
						
						int orientation = -1;
						int width = 0;
						int height = 0;
						int readPos = 0;

						// The tagged layout that Write produces: a tag, then orientation, width
						// and height, then pixels from byte 16.
						if (v == 195887105)
						{
							orientation = IntFromByteArray(byteArray, 4);
							width       = IntFromByteArray(byteArray, 8);
							height      = IntFromByteArray(byteArray, 12);

							readPos     = 16;
						}
						else if (v < 4096) // old style with no EXIF orientation to store
						{
							width       = IntFromByteArray(byteArray, 0);
							height      = IntFromByteArray(byteArray, 4);
							
							readPos     = 8;
						}
						else
						{
							CloseDataStream(dataStream);
							return false;
						}
						
						libimage.Managed.GeBitmap bitmap = new libimage.Managed.GeBitmap();
						bitmap.Create(libimage.Managed.GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, width, height);
						// Four bytes per RGBA pixel, so a 252 x 189 thumbnail copies 190,512
						// bytes.
						int numBytes = width * height * 4;
						unsafe
						{
							byte* pixelData = bitmap.Pixels();
							for (int i = 0; i < numBytes; ++i)
							{
								*pixelData++ = byteArray[i + readPos];
							}
						}
						
						if (m_Rendering == null)
						{
							m_Rendering = new ImageRendering(ImaginaWorkspace.Instance.Vb2DAllocator, ImaginaWorkspace.Instance.Vb3DAllocator, ImaginaWorkspace.Instance.TextureAllocator);
						}
						
						// Orientation is restored onto the bitmap's EXIF properties before the
						// rendering takes the bitmap.
						bitmap.EXIFProperties().Orientation(orientation);
						m_Rendering.SetBitmap(bitmap, false);

						m_Rendering.GenerateHistogram = false;
						m_Rendering.LoadState = ImageRendering.LoadingState.Loaded;

						RemoveLastGoodRenderingWhenReady();

						CloseDataStream(dataStream);
					}
						
					return true;
				}
				catch
				{
					return false;
				}
			}
			
			/// <summary>
			/// Layout: a 16-byte header of tag, EXIF orientation, width and height, then the raw
			/// pixels, so the tagged branch of Read can parse it. With no pixels (Size is 0)
			/// nothing is written, and the method still returns true; any exception returns false.
			/// </summary>
			unsafe public bool Write()
			{
				try
				{
					int numBytes = Size();
					if (numBytes != 0)
					{
						// Opened with OpenOrCreate, so an older and longer file is reused;
						// SetLength after writing cuts off its leftover bytes.
						Stream dataStream = OpenDataStream(true);
						if (dataStream != null) 
						{
							// The source's FileInfo is taken before writing so its write time can
							// be copied onto the cache file once the file is closed.
							FileInfo fileInfo = new FileInfo(FileName());
							
							dataStream.Position = 0;
							byte[] byteArray = new byte[numBytes+16];
							{
								byte* pixelData;
		                        
								if (m_Rendering != null && m_Rendering.BitmapIsValid())
								{
									pixelData = m_Rendering.Bitmap.Pixels();
									for (int i = 0; i < numBytes; ++i)
									{
										byteArray[16+i] = *pixelData++;
									}
								}
								else
								{
									for (int i = 0; i < numBytes+8; ++i)
									{
										byteArray[i] = 0;
									}
								}
							}
							
							int width = m_Rendering.Bitmap.Width;
							int height = m_Rendering.Bitmap.Height;
							IntToByteArray(195887105, byteArray, 0);
							IntToByteArray(m_Rendering.Bitmap.EXIFProperties().Orientation(), byteArray, 4);
							IntToByteArray(width, byteArray, 8);
							IntToByteArray(height, byteArray, 12);
							
							dataStream.Write(byteArray, 0, byteArray.Length);
							dataStream.SetLength(dataStream.Position);
							CloseDataStream(dataStream);

    						// Copying the source's write time onto the cache file is what lets
    						// ThumbnailFileIsPresentAndValid accept it later and
    						// ThumbnailFileRequiresRegeneration reject it once the source changes.
    						if (File.Exists(FileName()))
							{
                        	    FileInfo thumbnailInfo = new FileInfo(ThumbnailFileName());
    							if (fileInfo != null && thumbnailInfo != null)
								{
									thumbnailInfo.LastWriteTime = fileInfo.LastWriteTime;
								}
							}
						}
					}
					
					return true;
				}
				catch
				{
					return false;
				}
			}
			
			/// <summary>
			/// Returns null instead of throwing when the file can't be opened. Writing creates the
			/// cache subfolder if needed and locks the file exclusively; reading requires the file
			/// to exist and allows other readers.
			/// </summary>
			private Stream OpenDataStream(bool writeAccess)
			{
				Stream dataStream = null;
				
				string fileName = ThumbnailFileName();

				try
				{
					if (writeAccess)
					{
						dataStream = ImageThumbnails.FileOpen(fileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
					}
					else
					{
						dataStream = ImageThumbnails.FileOpen(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
					}
				}
				catch
				{
				}
				return dataStream;
			}
			
			private void CloseDataStream(Stream stream)
			{
				if (stream != null)
				{
					try
					{
						stream.Close();
					}
					finally
					{
						stream = null;
					}
				}
			}
			
			/// <summary>
			/// Moves the cache file within the same cache subfolder. Errors from File.Move
			/// propagate to the caller; otherwise the method returns true.
			/// </summary>
			public bool Rename(string toFileName)
			{
				string fromName = ThumbnailFileName();
				if (File.Exists(fromName))
				{
					// The name changes only if a thumbnail file exists to move.
					m_FileName = toFileName;
					string toName = ThumbnailFileName();
					File.Move(fromName, toName);
				}
				return true;
			}
			
			public ImageThumbnailFolder Folder() { return m_Folder; }
			
			/// <summary>
			/// Moves a valid current rendering into the last good slot, releasing any previous one
			/// first. The FileNotDoable flag moves with it and is reset for the now-empty current
			/// slot. Without a valid current rendering nothing changes.
			/// </summary>
			public void StoreLastGoodRendering()
			{
				if (m_Rendering != null && m_Rendering.BitmapIsValid())
				{
					if (m_LastGoodRendering != null)
					{
						ReleaseRendering(m_LastGoodRendering, m_LastGoodFileNotDoable);
						m_LastGoodRendering = null;
					}

					m_LastGoodRendering = m_Rendering;
					m_RemoveLastGoodRendering = false;
					m_Rendering = null;
					m_LastGoodFileNotDoable = m_FileNotDoable;
					m_FileNotDoable = false;
				}
			}

			/// <summary>
			/// Performs the removal requested by RemoveLastGoodRenderingWhenReady;
			/// RetrieveThumbnail calls it on each update lookup, after which Rendering() returns
			/// the current rendering.
			/// </summary>
			public void RemoveLastGoodRenderingIfRequired()
			{
				if (m_RemoveLastGoodRendering)
				{
					if (m_LastGoodRendering != null)
					{
						ReleaseRendering(m_LastGoodRendering, m_LastGoodFileNotDoable);
						m_LastGoodRendering = null;
					}
					m_RemoveLastGoodRendering = false;
				}
			}

            /// <summary>
            /// Requests removal only when a last good rendering exists; otherwise it clears any
            /// earlier request.
            /// </summary>
            public void RemoveLastGoodRenderingWhenReady()
            {
                m_RemoveLastGoodRendering = m_LastGoodRendering != null;
            }

            /// <summary>
            /// A timeout of -1 waits indefinitely.
            /// </summary>
            private static void Lock() 
            { 
                m_QueueLock.AcquireWriterLock(-1); 
            }

            private static void Unlock() 
            { 
                m_QueueLock.ReleaseWriterLock(); 
            }

			/// <summary>
			/// May be called from the loader thread or the caller's thread; the lists are only
			/// filled here and are emptied by ReleaseRenderings.
			/// </summary>
			private static void ReleaseRendering(ImageRendering rendering, bool saveBitmap)
			{
				Lock();
				try
				{
					if (saveBitmap)
					{
						m_ReleaseRenderings.Add(rendering);
					}
					else
					{
						m_ReleaseRenderingsWithBitmaps.Add(rendering);
					}
				}
				finally
				{
					Unlock();
				}
			}
			
			/// <summary>
			/// Disposes every parked rendering on the calling thread and empties both lists.
			/// Rationalise, Stop and Pause call it.
			/// </summary>
			public static void ReleaseRenderings()
			{
				Lock();
				try
				{
					foreach (ImageRendering rendering in m_ReleaseRenderings) 
					{ 
						rendering.DisassociateBitmap();
						rendering.Dispose();
					}
					m_ReleaseRenderings.Clear();
					
					foreach (ImageRendering rendering in m_ReleaseRenderingsWithBitmaps) 
					{ 
						rendering.Dispose();
					}
					m_ReleaseRenderingsWithBitmaps.Clear();
				}
				finally
				{
					Unlock();
				}
			}
        }

        /// <summary>
        /// Stored directly under the cache root, next to the per-folder subfolders.
        /// </summary>
        static private string m_FolderIndexFileName = "Imagina Thumbnail Folders Index.bin";

        /// <summary>
        /// Source file the loader thread is decoding right now, or empty; other code can read it
        /// through LockedImageFile.
        /// </summary>
        string m_LockedImageFile = "";
        /// <summary>
        /// Status text shown first in Diagnostics; GenerateThumbnail updates it step by step.
        /// </summary>
        string m_Doing = "Thumbnails\r\n";
        Thread m_Thread;
        /// <summary>
        /// Guards m_LoadingQueue, m_LoadingThumbnails and m_LoadedThumbnails, which both the
        /// caller's thread and the loader thread change.
        /// </summary>
        ReaderWriterLock m_QueueLock = new ReaderWriterLock();
        
        /// <summary>
        /// While set, the loader thread does no generation, and each Unlock calls SuspendThread.
        /// </summary>
        bool m_SuspendThread;
        bool m_Running = true;
        
        /// <summary>
        /// Entries waiting for the loader thread, picked by LoadingSort rather than in queue order.
        /// </summary>
        ArrayList m_LoadingQueue = new ArrayList();
        ArrayList m_Folders = new ArrayList();
        /// <summary>
        /// Entries created by CreateThumbnail that have not yet been moved to the loaded list.
        /// </summary>
        ArrayList m_LoadingThumbnails = new ArrayList();
        /// <summary>
        /// Entries that hold pixels; Rationalise trims this list to 25.
        /// </summary>
        ArrayList m_LoadedThumbnails = new ArrayList();
        
        /// <summary>
        /// Target length in pixels of a thumbnail's longer side.
        /// </summary>
        int m_ThumbnailSize = 252;
        /// <summary>
        /// The folder of the last successful lookup, checked before scanning m_Folders; ReadFolders
        /// and CompactThumbnails reset it.
        /// </summary>
        ImageThumbnailFolder m_LastFolder = null;
        /// <summary>
        /// Index in the folder's list of the last thumbnail found, used by GetThumbnail's two
        /// shortcut checks.
        /// </summary>
        int m_LastThumbnail = 0;
        long m_LastFrameCount = 0;
        
        /// <summary>
        /// Source file the loader took from the queue, reported by Diagnostics.
        /// </summary>
        string m_LoadingThumbnailFileName = "";
        
        /// <summary>
        /// Handshake for the destroy and compact operations: the caller sets m_Compacting and spins
        /// until the loader thread sets m_CompactOK, after which the loader only yields until
        /// m_Compacting is cleared.
        /// </summary>
        bool m_Compacting = false;
        bool m_CompactOK = false;
        
        /// <summary>
        /// Pause handshake: Pause sets m_Paused and waits until the loader thread sets
        /// m_PauseHonoured at the end of a loop pass.
        /// </summary>
        bool m_Paused = false;
        bool m_PauseHonoured = false;
        
        ImageThumbnail m_SelectedThumbnail = null;
        bool m_IsAnimating = false;
        
		/// <summary>
		/// Priority the loader thread runs at while decoding; GenerateThumbnail switches back to
		/// Normal for writing and on exit.
		/// </summary>
		System.Threading.ThreadPriority m_Priority = System.Threading.ThreadPriority.BelowNormal;
        
        /// <summary>
        /// Placeholder bitmaps shared by every entry that has no thumbnail yet or whose file can't
        /// be decoded: one for movies, one for everything else.
        /// </summary>
        libimage.Managed.GeBitmap m_ImaginaIcon;
        libimage.Managed.GeBitmap m_FilmIcon;
        
        /// <summary>
        /// Makes sure the cache root exists, loads the folder index read-only, and starts the
        /// loader thread, so lookups can be served immediately.
        /// </summary>
        public ImageThumbnails(libimage.Managed.GeBitmap imaginaIcon, libimage.Managed.GeBitmap filmIcon)
        {
            m_ImaginaIcon = imaginaIcon;
            m_FilmIcon    = filmIcon;
            System.IO.Directory.CreateDirectory(ImageThumbnails.ThumbnailFolder(false));
            
            ReadFolders(null);
            
            Start();
        }

        ~ImageThumbnails()
        {
        }
        
        public string LockedImageFile()
        {
			return m_LockedImageFile;
        }
        
        /// <summary>
        /// Registers the entry as loading before anything else. With readNow and a cache file that
        /// matches the source, it reads the file on this thread and, if that gives pixels, returns
        /// without queueing. Otherwise the entry gets a placeholder and goes to the loader queue.
        /// Either way it is added to the folder's list, so later lookups find it.
        /// </summary>
        private ImageThumbnail CreateThumbnail(string fileName, int priority, ImageThumbnailFolder folder, bool readNow)
        {
			ImageThumbnail thumbnail = new ImageThumbnail(folder, fileName, priority);
			Lock();
			try
			{
				m_LoadingThumbnails.Add(thumbnail);
			}
			finally
			{
				Unlock();
			}

            if (thumbnail != null)
            {
                if (readNow && thumbnail.ThumbnailFileIsPresentAndValid())
                {
                    ReadThumbnail(thumbnail);
                    if (thumbnail.IsValid())
                    {
						folder.Thumbnails().Add(thumbnail);
                        return thumbnail;
                    }
                }
                // The placeholder is stored as the last good rendering, so it stays on screen
                // until generation supplies a real bitmap and a later update lookup removes it.
                thumbnail.FileNotDoable(true);
                thumbnail.Bitmap(ImaginaWorkspace.IsMovie(thumbnail.FileName()) ? m_FilmIcon : m_ImaginaIcon);
                thumbnail.StoreLastGoodRendering();

				folder.Thumbnails().Add(thumbnail);

				Lock();
				try
				{
				    m_LoadingQueue.Add(thumbnail);
				}
				finally
				{
					Unlock();
				}
            }
            return thumbnail;
        }
        
        /// <summary>
        /// Runs on the loader thread for one dequeued entry. There are four outcomes: the cache
        /// file is already there, it is read, the image is generated from the source, or a
        /// placeholder is left when the file can't be handled.
        /// </summary>
        private void GenerateThumbnail(ImageThumbnail thumbnail)
        {
            System.Threading.Thread.CurrentThread.Priority = m_Priority;
            try
            {
                m_Doing = "Thumbnails\r\n";
                bool thumbnailPresent = thumbnail.ThumbnailFileIsPresentAndValid();
                if (thumbnailPresent)
                {
                    // A speculative request only needs the cache file to exist. Clearing
                    // FileNotDoable and marking the entry Loaded makes the next update lookup of
                    // this entry read the file through RetrieveThumbnail.
                    if (thumbnail.Priority() == ImageThumbnail.SpeculativePriority())
                    {
                        // nothing to do as thumbnail is already there.
                        thumbnail.FileNotDoable(false);
                        thumbnail.SetLoadState(ImageThumbnail.LoadState.Loaded);
                        return;
                    }
                }

                if (thumbnailPresent)
                {
                    ReadThumbnail(thumbnail);
                    return;
                }
                else if (File.Exists(thumbnail.FileName()) && libimage.Managed.GeBitmap.CanOpen(thumbnail.FileName()))
                {
                    libimage.Managed.GeBitmap bitmap = new libimage.Managed.GeBitmap();
                    // Sleep(0) only yields the time slice, so this waits actively until the main
                    // thread releases the file.
                    while (ImaginaWorkspace.Instance.ImageFileLocked(thumbnail.FileName()))
					{
						System.Threading.Thread.Sleep(0);  // don't load a file that is being loaded by the main thread.
					}
                    // Published so other code can see through LockedImageFile which source file
                    // the loader is decoding.
                    m_LockedImageFile = thumbnail.FileName();
                    m_Doing = "Thumbnails: loading image\r\n";
                    bitmap.Load(thumbnail.FileName());
                    m_LockedImageFile = "";
                    if (bitmap.IsValid)
                    {
                        // Scales the longer side to m_ThumbnailSize. For example, 1000 x 750 gives
                        // a factor of 0.252 and a 252 x 189 result. A 100 x 50 image gives a
                        // factor of 2.52, but the resize step below only ever shrinks, so it stays
                        // 100 x 50.
                        float resize = 1.0f;
                        if (bitmap.Width > bitmap.Height)
                        {
                            resize = (float)m_ThumbnailSize / (float)bitmap.Width;
                        }
                        else
                        {
                            resize = (float)m_ThumbnailSize / (float)bitmap.Height;
                        }
                        int newWidth  = (int)System.Math.Round(bitmap.Width  * resize);
                        int newHeight = (int)System.Math.Round(bitmap.Height * resize);
                        // Very thin images can round to zero: 10000 x 10 gives 252 x 0, which is
                        // clamped to 252 x 1.
                        if (newWidth  < 1) newWidth  = 1;
                        if (newHeight < 1) newHeight = 1;
                        
                        m_Doing = "Thumbnails: converting image\r\n";
                        // Converted to the same 32-bit RGBA layout that Read recreates, so the raw
                        // pixel bytes can be written and read back as they are.
                        bitmap.Convert(libimage.Managed.GeBitmap.GeConversionQuality.QUALITY_LOW, 
							libimage.Managed.GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, 0xff0000, 0xff00, 0xff, 0xff000000);
                        if ((newWidth  < bitmap.Width) || (newHeight < bitmap.Height))
                        {
                            m_Doing = "Thumbnails: resizing image "  + bitmap.Width + " x " + bitmap.Height + " to " + newWidth + " x " + newHeight + "\r\n";
                            bitmap.Resize(newWidth, newHeight, libimage.Managed.GeBitmap.GeResizeMethod.RESIZE_OPTIMAL_THUMBNAILS);
                        }
                        // The order matters: Bitmap installs the pixels that Write saves and that
                        // AddLoadedThumbnail checks through Size.
                        thumbnail.Bitmap(bitmap);
                        System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Normal;
                        m_Doing = "Thumbnails: writing thumbnail\r\n";
                        thumbnail.Write();
                        thumbnail.FileNotDoable(false);
                        thumbnail.SetLoadState(ImageThumbnail.LoadState.Loaded);
                        AddLoadedThumbnail(thumbnail);
                        m_Doing = "Thumbnails\r\n";
                        return;
                    }
                }

                // cannot handle image - eg bggd.
                thumbnail.FileNotDoable(true);
                thumbnail.Bitmap(ImaginaWorkspace.IsMovie(thumbnail.FileName()) ? m_FilmIcon : m_ImaginaIcon);
                thumbnail.SetLoadState(ImageThumbnail.LoadState.Loaded);
            }
            catch
            {
                // stop asking for troube
                thumbnail.FileNotDoable(true);
                thumbnail.Bitmap(m_ImaginaIcon);
                thumbnail.SetLoadState(ImageThumbnail.LoadState.Loaded);
            }
			finally
			{
				System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Normal;
			}
        }
        
        /// <summary>
        /// Matches the folder part of the path case-insensitively, first against the cached
        /// m_LastFolder and then against every index entry. With create, a miss rereads the index
        /// with this folder name, which appends a new entry if it is still absent, and a second
        /// pass looks again. Without create, a miss returns null after one pass.
        /// </summary>
        private ImageThumbnailFolder GetThumbnailFolder(string fileName, bool create)
        {
            string folderName = ImaginaWorkspace.FolderOnly(fileName);
            
            if (m_LastFolder != null && m_LastFolder.m_FolderName.ToLower().Equals(folderName.ToLower()))
            {
                return m_LastFolder;
            }
            
            for (int pass = 0; pass < 2; ++pass)
            {
                foreach (ImageThumbnailFolder folder in m_Folders)
                {
                    if (folder.m_FolderName.ToLower().Equals(folderName.ToLower()))
                    {
                        m_LastFolder = folder;
                        return folder;
                    }
                }
                if (create && pass == 0) // maybe file was concurrently created so let readFolders attempt to re-find it
                {
                    ReadFolders(folderName);
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Moves the cache file of the first entry whose name matches case-insensitively; lookup
        /// and file errors are all swallowed.
        /// </summary>
        public void Rename(string fromFileName, string toFileName)
        {
			try
			{
		        string fileName = fromFileName.ToLower();
		        ImageThumbnailFolder folder = GetThumbnailFolder(fileName, false);
		        if (folder != null)
		        {
		       		foreach (ImageThumbnail thumbnail in folder.Thumbnails()) 
		       		{
		       			if (thumbnail.FileName().ToLower().Equals(fileName))
		       			{
		       				thumbnail.Rename(toFileName);
		       				break;
		       			}
		       		}
		        }
		    }
		    catch
		    {
			}
		}
        
        /// <summary>
        /// With remove the entry leaves its folder's list; otherwise it is queued for regeneration.
        /// Errors are swallowed.
        /// </summary>
        public void Invalidate(string fileName, bool remove)
        {
			try
			{
		        string fileNameLower = fileName.ToLower();
		        ImageThumbnailFolder folder = GetThumbnailFolder(fileNameLower, false);
		        if (folder != null)
		        {
		       		foreach (ImageThumbnail thumbnail in folder.Thumbnails()) 
		       		{
		       			if (thumbnail.FileName().ToLower().Equals(fileNameLower))
		       			{
		       				Invalidate(thumbnail, remove);
		       				break;
		       			}
		       		}
		        }
		    }
		    catch
		    {
			}
        }

        /// <summary>
        /// Three cases. With remove, the entry only leaves its folder's list. An idle entry keeps
        /// its current picture as last good, gets a placeholder and goes back into the queue. A
        /// queued or generating entry is only flagged; the loader thread then calls this again
        /// after GenerateThumbnail returns, when the entry is Loaded and takes the re-queue path.
        /// </summary>
        private void Invalidate(ImageThumbnail thumbnail, bool remove)
        {
            ImageThumbnailFolder folder = GetThumbnailFolder(thumbnail.FileName(), false);
            if (folder != null)
            {
				if (remove)
				{
					folder.Thumbnails().Remove(thumbnail);
				}
				else if (!thumbnail.IsLoading())
				{
					thumbnail.StoreLastGoodRendering();
					thumbnail.ReleaseResources(false);
					thumbnail.FileNotDoable(true);
					thumbnail.Bitmap(ImaginaWorkspace.IsMovie(thumbnail.FileName()) ? m_FilmIcon : m_ImaginaIcon);
					thumbnail.SetLoadState(ImageThumbnail.LoadState.Queued);
					
					// With no earlier good picture to keep, the placeholder itself becomes the
					// last good rendering, so the entry still draws something after
					// RemoveLoadedThumbnail below drops the current rendering.
					if (!thumbnail.HasLastGoodRendering())
					{
						thumbnail.StoreLastGoodRendering();
					}
	
					Lock();
					try
					{
						m_LoadingQueue.Add(thumbnail);
					}
					finally
					{
						Unlock();
					}
				}
				else
				{
					thumbnail.AbortGeneration();
					return;
				}
            }
            
            // Runs on every path except a queued or generating thumbnail, releasing the current
            // rendering and dropping the thumbnail from the loaded list.
            RemoveLoadedThumbnail(thumbnail);
        }
        
        /// <summary>
        /// Builds a throwaway entry that isn't added to any folder list or queue, showing only the
        /// placeholder. Its priority of 0 means it is never stamped.
        /// </summary>
        private ImageThumbnail DefaultThumbnail(string fileName)
        {
            string defaultFileName = fileName.ToLower();
			ImageThumbnailFolder defaultFolder = GetThumbnailFolder(defaultFileName, false);
			ImageThumbnail thumbnail = new ImageThumbnail(defaultFolder, defaultFileName, 0);
			thumbnail.FileNotDoable(true);
			thumbnail.Bitmap(ImaginaWorkspace.IsMovie(thumbnail.FileName()) ? m_FilmIcon : m_ImaginaIcon);
			thumbnail.StoreLastGoodRendering();
			return thumbnail;
        }
        
		public ImageThumbnail GetThumbnail(string fileName, bool create, bool readNow, bool update)
		{
			return GetThumbnail(fileName, create, readNow, update, 0);
		}
		
        /// <summary>
        /// A priority of -1 asks for speculative generation. With create, a missing folder gets an
        /// index entry and a missing thumbnail gets a new entry. Any exception, a pause, or a miss
        /// without create returns a throwaway default entry instead of null.
        /// </summary>
        public ImageThumbnail GetThumbnail(string fileName, bool create, bool readNow, bool update, int priority)
        {
            if (m_Paused) 
            {
				return DefaultThumbnail(fileName);
			}
			
			if (priority == -1)
			{
				priority = ImageThumbnail.SpeculativePriority();
			}
            
            try
            {
                string fileNameLower = fileName.ToLower();
                ImageThumbnailFolder folder = GetThumbnailFolder(fileName, create);
                m_LastFrameCount = ImaginaWorkspace.Instance.FrameCount();
                if (folder != null)
                {
                    ArrayList thumbnails = folder.Thumbnails();

                    // optimisation 1: this is very like the last one queried
                    m_LastThumbnail = m_LastThumbnail + 1;
                    if (m_LastThumbnail >= 0 && m_LastThumbnail < thumbnails.Count)
                    {
                        ImageThumbnail thumbnail = thumbnails[m_LastThumbnail] as ImageThumbnail;
                        if (thumbnail != null && thumbnail.FileName().ToLower().Equals(fileNameLower)) 
                        {
                            return RetrieveThumbnail(thumbnail, fileName, priority, update);
                        }
                    }
                    
                    // optimisation 2: spereate getThumbnail calls for a is sequence
                    m_LastThumbnail = m_LastThumbnail - 2;
                    if (m_LastThumbnail >= 0 && m_LastThumbnail < thumbnails.Count)
                    {
                        ImageThumbnail thumbnail = thumbnails[m_LastThumbnail] as ImageThumbnail;
                        if (thumbnail != null && thumbnail.FileName().ToLower().Equals(fileNameLower)) 
                        {
                            return RetrieveThumbnail(thumbnail, fileName, priority, update);
                        }
                    }

                    // start from begining .... non-optimised.
                    m_LastThumbnail = 0;
                    foreach (ImageThumbnail thumbnail in thumbnails) 
                    {
                        if (thumbnail.FileName().ToLower().Equals(fileNameLower)) 
                        {
                            return RetrieveThumbnail(thumbnail, fileName, priority, update);
                        }
                        ++m_LastThumbnail;
                    }
                    
                    // not found ... if in folder then create
                    if (create)
                    {
                            return CreateThumbnail(fileName, priority, folder, readNow);
                    }
                }
            }
            catch
            {
                // ignore any problems with this cache function.
            }
            return DefaultThumbnail(fileName);
        }
        
        /// <summary>
        /// Does nothing unless update is set. It then refreshes recency, applies any pending swap
        /// to the new rendering, and for an idle entry without pixels either re-queues it when the
        /// source changed (returning a default for now) or reads the cache file.
        /// </summary>
        private ImageThumbnail RetrieveThumbnail(ImageThumbnail thumbnail, string fileName, int priority, bool update)
		{
			if (update)
			{
				thumbnail.StampTime(priority);
				thumbnail.RemoveLastGoodRenderingIfRequired();
				if (!thumbnail.IsValid() && !thumbnail.IsLoading())
				{
					if (thumbnail.ThumbnailFileRequiresRegeneration())
					{
						Invalidate(thumbnail, false);
						return DefaultThumbnail(fileName);
					}
					if (!thumbnail.FileNotDoable())
					{
						ReadThumbnail(thumbnail);
					}
				}
				else if (thumbnail.IsValid())
				{
					if (thumbnail.IsLoading())
					{
						// thumbnail was loaded since last tested, client should use this one
					}
				}
			}
			return thumbnail;
		}	        

        /// <summary>
        /// Read's result isn't checked: the entry is marked Loaded either way, and
        /// AddLoadedThumbnail moves it only if pixels were actually read.
        /// </summary>
        private void ReadThumbnail(ImageThumbnail thumbnail)
        {
			thumbnail.Read();
			thumbnail.FileNotDoable(false);
			thumbnail.SetLoadState(ImageThumbnail.LoadState.Loaded);
			AddLoadedThumbnail(thumbnail);
		}
		
        /// <summary>
        /// Only entries with pixels move from the loading list to the loaded list, at most once
        /// each thanks to the Contains check; each move asks the workspace to redraw.
        /// </summary>
        private void AddLoadedThumbnail(ImageThumbnail thumbnail)
        {
            if (thumbnail.Size() != 0)
            {
                Lock();
                try
                {
                    if (!m_LoadedThumbnails.Contains(thumbnail))
                    {
                        m_LoadingThumbnails.Remove(thumbnail);
                        m_LoadedThumbnails.Add(thumbnail);
						ImaginaWorkspace.Instance.UpdateScreen(true);
                    }
                }
                finally
                {
                    Unlock();
                }
            }
        }
        
        /// <summary>
        /// Releases only the current rendering, so any last good rendering remains drawable after
        /// the entry leaves the loaded list.
        /// </summary>
        private void RemoveLoadedThumbnail(ImageThumbnail thumbnail)
        {
            Lock();
            try
            {
        		thumbnail.ReleaseResources(false);
                if (m_LoadedThumbnails.Contains(thumbnail)) m_LoadedThumbnails.Remove(thumbnail);
            }
            finally
            {
                Unlock();
            }
        }
        
        /// <summary>
        /// ReaderWriterLock allows the thread that holds the writer lock to take it again, which
        /// nested paths such as AbandonUngeneratedThumbnails to Invalidate to RemoveLoadedThumbnail
        /// rely on.
        /// </summary>
        private void Lock() 
        { 
            m_QueueLock.AcquireWriterLock(-1); 
        }

        /// <summary>
        /// While a suspension is requested, each release calls SuspendThread again to keep the
        /// loader thread's priority lowered.
        /// </summary>
        private void Unlock() 
        { 
            m_QueueLock.ReleaseWriterLock(); 
            if (m_SuspendThread)
            {
                SuspendThread();
            }
        }
        
        /// <summary>
        /// Cache root: a fixed subfolder of the per-user application data folder.
        /// </summary>
        static private string ThumbnailFolder(bool appendSlash)
        {
            string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            folder += Path.DirectorySeparatorChar + "Imagina";
            if (appendSlash) folder += Path.DirectorySeparatorChar;
            return folder;
        }

        /// <summary>
        /// Cache subfolder of one index entry, under the same root as the overload above.
        /// </summary>
        static private string ThumbnailFolder(ImageThumbnailFolder folder, bool appendSlash)
        {
            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            path = path + Path.DirectorySeparatorChar + "Imagina" + Path.DirectorySeparatorChar + folder.m_ThumbnailFolder;
            if (appendSlash) path += Path.DirectorySeparatorChar;
            return path;
        }

        /// <summary>
        /// Rebuilds m_Folders from the index stream. With a null name the file is opened for
        /// reading with sharing, and every folder is a fresh object with an empty thumbnail list.
        /// With a name the file is locked for read and write, and folders matching an existing
        /// object on both names reuse it, so loaded entries survive. If no entry matches the name
        /// case-insensitively, one is appended at the end of the stream. Failures leave whatever
        /// was read; the result is always true.
        /// </summary>
        private bool ReadFolders(string folderName)
        {
            ArrayList knownFolders = new ArrayList(m_Folders);
            m_Folders.Clear();
            m_LastFolder = null;
            try
            {
                bool addIt = folderName != null;
                // OpenOrCreate with plain Read access still gets null from FileOpen when no index
                // exists yet, which leaves m_Folders empty.
                Stream stream = FileOpen(ThumbnailFolder(true) + m_FolderIndexFileName, FileMode.OpenOrCreate, addIt ? FileAccess.ReadWrite : FileAccess.Read, addIt ? FileShare.None : FileShare.ReadWrite);
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new FolderIndexBinder();
                if (stream != null)
                {
                    while (stream.Position < stream.Length)
                    {
                        ImageThumbnailFolder folder = (ImageThumbnailFolder) formatter.Deserialize(stream);
                        foreach (ImageThumbnailFolder knownFolder in knownFolders)
                        {
                            if (folderName != null && knownFolder.m_FolderName.Equals(folder.m_FolderName) && knownFolder.m_ThumbnailFolder.Equals(folder.m_ThumbnailFolder))
                            {
                                folder = knownFolder;
                                break;
                            }
                        }
                        m_Folders.Add(folder);
                        if (folderName != null && folder.m_FolderName.ToLower().Equals(folderName.ToLower()))
                        {
                            addIt = false;
                        }
                    }
                
                    if (addIt)
                    {
                        ImageThumbnailFolder folder = new ImageThumbnailFolder(folderName);
                        m_Folders.Add(folder);
                        formatter.Serialize(stream, folder);
                    }
                    
                    stream.Close();
                }
            }
            catch
            {
            }
                
            return true;
        }
        
        /// <summary>
        /// Retries only on IOException, such as a sharing violation, sleeping 10 ms each time for
        /// up to about one second: a lock held for 50 ms costs five retries, and after 100 failures
        /// the result is null. A read of a missing file returns null at once; a write first creates
        /// the parent folder; any other exception also returns null.
        /// </summary>
        static public Stream FileOpen(string fileName, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
        {
            bool tryAgain = true;
            Stream stream = null;
            int totalWaitTime = 0;
            do 
            { 
                try
                {
					if (fileAccess == FileAccess.Read && !File.Exists(fileName))
					{
						break;
					}
					if (fileAccess == FileAccess.Write && !Directory.Exists(ImaginaWorkspace.FolderOnly(fileName)))
					{
				        Directory.CreateDirectory(ImaginaWorkspace.FolderOnly(fileName));
				        if (!Directory.Exists(ImaginaWorkspace.FolderOnly(fileName)))
				        {
							break;
						}
					}
                    stream = File.Open(fileName, fileMode, fileAccess, fileShare);
                    tryAgain = false;
                }
                catch (IOException)
                {
                    Thread.Sleep(10);
                    totalWaitTime += 10;
                }
                catch 
                {
                    tryAgain = false;
                }
            }
            while (tryAgain && totalWaitTime < 1000);
            return stream;
        }

        /// <summary>
        /// FileMode.Create truncates the index, so the file ends up holding exactly the entries now
        /// in m_Folders. Errors are swallowed and the result is always true.
        /// </summary>
        private bool WriteFolders()
        {
            try
            {
                Stream stream = FileOpen(ThumbnailFolder(true) + m_FolderIndexFileName, FileMode.Create, FileAccess.Write, FileShare.None);
                BinaryFormatter formatter = new BinaryFormatter();
                if (stream != null)
                {
                    foreach (ImageThumbnailFolder folder in m_Folders) 
                    {
                        formatter.Serialize(stream, folder);
                    }
                    stream.Close();
                }
            }
            catch
            {
            }

            return true;
        }
        
        /// <summary>
        /// m_CompactOK is cleared before m_Compacting is set, so a stale acknowledgement from an
        /// earlier call can't end the wait early. The wait happens only while a loader thread
        /// exists. The first folder matching case-insensitively has its cache subfolder emptied by
        /// deleting and recreating it. The index is then reread, which drops every folder's loaded
        /// entries.
        /// </summary>
        public bool DestroyThumbnails(string folder)
        {
            m_CompactOK = false;
            m_Compacting = true;
            if (m_Thread != null)
            {
                while (!m_CompactOK)
                {
                    System.Threading.Thread.Sleep(0);
                }
            }
            
            folder = folder.ToLower();
            foreach (ImageThumbnailFolder thumbnailFolder in m_Folders)
            {
                if (thumbnailFolder.m_FolderName.ToLower().Equals(folder))
                {
                    string folderName = ImageThumbnails.ThumbnailFolder(thumbnailFolder, false);
                    try
                    {
                        Directory.Delete(folderName, true);
                        Directory.CreateDirectory(folderName);
                        break;
                    }
                    catch
                    {
                        break;
                    }
                }
            }

            ReadFolders(null);
            
            m_Compacting = false;
            return true;
        }         
        
        /// <summary>
        /// Deletes the whole cache root, index included, then recreates an empty root; the reread
        /// index then has no folders.
        /// </summary>
        public bool DestroyThumbnails()
        {
            m_CompactOK = false;
            m_Compacting = true;
            if (m_Thread != null)
            {
                while (!m_CompactOK)
                {
                    System.Threading.Thread.Sleep(0);
                }
            }
            
            RemoveThumbnails();
            System.IO.Directory.CreateDirectory(ImageThumbnails.ThumbnailFolder(false));

            ReadFolders(null);
            
            m_Compacting = false;
            return true;
        }         
        
        /// <summary>
        /// Prunes the cache against the file system. Folders whose source directory still exists
        /// lose cache files whose source file is gone. Folders whose source directory is gone lose
        /// their cache subfolder and their index entry. The result is written back to the index.
        /// </summary>
        public bool CompactThumbnails()
        {
            m_CompactOK = false;
            m_Compacting = true;
            if (m_Thread != null)
            {
                while (!m_CompactOK)
                {
                    System.Threading.Thread.Sleep(0);
                }
            }
            
            ReadFolders(null);
            
            ArrayList dontWantFolders = new ArrayList();
            foreach (ImageThumbnailFolder folder in m_Folders)
            {
                if (Directory.Exists(folder.m_FolderName))
                {
                    try
                    {
                        CompactThumbnails(folder);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    try
                    {
                        string folderName = ImageThumbnails.ThumbnailFolder(folder, false);
                        if (Directory.Exists(folderName))
                        {
                            Directory.Delete(folderName, true);
                        }
                    }
                    catch
                    {
                    }
                    dontWantFolders.Add(folder);
                }
            }
            
            // Removal happens after the scan because a list can't be changed while foreach walks
            // it.
            foreach (ImageThumbnailFolder dontWantFolder in dontWantFolders)
            {
			    m_Folders.Remove(dontWantFolder);
		    }
			dontWantFolders.Clear();
            
            m_LastFolder = null;
            
            WriteFolders();

            m_Compacting = false;
            return true;
        }
        
        /// <summary>
        /// Rebuilds each source path from the folder name and the cache file name minus six
        /// characters, so "photo.jpg.thumb" maps back to "photo.jpg", and deletes cache files whose
        /// source is missing.
        /// </summary>
        private bool CompactThumbnails(ImageThumbnailFolder folder)
        {
			string [] thumbFilePaths = Directory.GetFiles(ImageThumbnails.ThumbnailFolder(folder, false), "*.*");
			foreach (string thumbFilePath in thumbFilePaths)
			{
				string filePath = folder.m_FolderName + "\\" + ImaginaWorkspace.FileNameOnly(thumbFilePath);
				filePath = filePath.Substring(0, filePath.Length - 6);
				if (!File.Exists(filePath) && File.Exists(thumbFilePath))
				{
					File.Delete(thumbFilePath);
				}
			}
			return true;
		}
		
		/// <summary>
		/// Removes every queued entry from its folder's list and empties the queue, all under the
		/// lock; the nested locking in Invalidate works because the writer lock can be taken again
		/// by the same thread.
		/// </summary>
		public void AbandonUngeneratedThumbnails()
        {
            Lock();

            try
            {
                foreach (ImageThumbnail thumbnail in m_LoadingQueue)
                {
                    Invalidate(thumbnail, true);
                }
                m_LoadingQueue.Clear();
             }
            finally
            {
                Unlock();
            }
        }
        
        public void Release3DResources()
        {
            Lock();
            try
            {
                foreach (ImageThumbnail thumbnail in m_LoadedThumbnails)
                {
                    thumbnail.Release3DResources();
                }
                foreach (ImageThumbnail thumbnail in m_LoadingThumbnails)
                {
                    thumbnail.Release3DResources();
                }
            }
            finally
            {
                Unlock();
            }
        }

		/// <summary>
		/// Evicts the entry with the greatest age (current frame minus its stamp) until at most 25
		/// remain, releasing both of its renderings. For example, at frame 500 with stamps 480, 490
		/// and 500 the one stamped 480 goes first. Entries of age 0 are never picked, so the loop
		/// stops if only current ones remain. Disposal happens after the lock is released.
		/// </summary>
		public void Rationalise()
		{
			Lock();
			try
			{
				while (m_LoadedThumbnails.Count > 25)
				{
                	long oldestTime = 0;
                	long frameTime = ImaginaWorkspace.Instance.FrameCount();
                	ImageThumbnail oldestThumbnailToRelease = null;
                    foreach (ImageThumbnail thumbnail in m_LoadedThumbnails)
                    {
                    	if (oldestTime < frameTime - thumbnail.TimeStamp())
                    	{
	                    	oldestTime = frameTime - thumbnail.TimeStamp();
	                    	oldestThumbnailToRelease = thumbnail;
                    	}
                    }
                    
                    if (oldestThumbnailToRelease == null) 
                    {
                    	break;
                    }
                 	
                    oldestThumbnailToRelease.ReleaseResources(true);
				    m_LoadedThumbnails.Remove(oldestThumbnailToRelease);
				}
			}
            finally
            {
                Unlock();
            }
            ImageThumbnail.ReleaseRenderings();
		}

        /// <summary>
        /// Deletes the cache root and everything under it, ignoring errors; the result is always
        /// true.
        /// </summary>
        public static bool RemoveThumbnails()
        {
            try
            {
                System.IO.Directory.Delete(ImageThumbnails.ThumbnailFolder(false), true);
            }
            catch
            {
            }
            return true;
        }
        
        /// <summary>
        /// Advances the hover animation, which rises while the pointer is over a selectable
        /// thumbnail and falls otherwise, and records the hovered one as selected. m_IsAnimating
        /// stays true for the rest of the frame once any thumbnail is mid-animation, until
        /// ResetSelectedThumbnail clears it.
        /// </summary>
        public bool Render(ImageThumbnail thumbnail, Microsoft.DirectX.Direct3D.Device device, System.Windows.Forms.Control window, ImaginaWindow subWindow, Microsoft.DirectX.Direct3D.Texture texture, bool selectable)
        {
			bool mousedIn = false;
			if (selectable && thumbnail.Rendering().MouseIn(device, window, subWindow, false, 0))
			{
				thumbnail.IncrementSelected(ImaginaWorkspace.Instance.FrameTime());
				this.m_SelectedThumbnail = thumbnail;
				mousedIn = true;
			}
			else
			{
				thumbnail.DecrementSelected(ImaginaWorkspace.Instance.FrameTime());
			}
			thumbnail.Render(device, window, subWindow, texture);
			m_IsAnimating |= thumbnail.IsAnimating();
			return mousedIn;
		}
        
        /// <summary>
        /// Reports whether the selection amount will still change: it is still rising while the
        /// pointer is over the thumbnail and below 1, and still falling while it is off and above
        /// 0.
        /// </summary>
        public bool IsAnimating(ImageThumbnail thumbnail, Microsoft.DirectX.Direct3D.Device device, System.Windows.Forms.Control window, ImaginaWindow subWindow)
        {
			if (thumbnail.Rendering().MouseIn(device, window, subWindow, false, 0))
			{
				return thumbnail.SelectAmount() < 1.0f;
			}
			else
			{
				return thumbnail.SelectAmount() > 0.0f;
			}
        }
        
        public void ResetSelectedThumbnail ()   { this.m_SelectedThumbnail = null; this.m_IsAnimating = false; }
        public ImageThumbnail SelectedThumbnail () { return this.m_SelectedThumbnail; }
        
        public bool IsAnimating() { return this.m_IsAnimating; }
        
        /// <summary>
        /// Must run only once per instance; the constructor calls it.
        /// </summary>
        private void Start()
        {
            m_Thread = new System.Threading.Thread(new System.Threading.ThreadStart(this.LoadingThread));
            m_Thread.Name="ImageThumbnails";
            m_Thread.Start();
        }

        /// <summary>
        /// Clearing m_Running lets the loop end; raising the priority helps the thread reach that
        /// check. After 5 seconds it is aborted, and LoadingThread catches the
        /// ThreadAbortException. Every entry's renderings are then released and disposed, and the
        /// index is written back.
        /// </summary>
        public void Stop()
        {
            if (m_Thread != null)
            {
                m_Running = false;
                m_Thread.Priority = System.Threading.ThreadPriority.Normal;
                m_Thread.Join(5000);
                if (m_Thread.IsAlive) m_Thread.Abort();
                m_Thread = null;
            }

            Lock();
            try
            {
                foreach (ImageThumbnail thumbnail in m_LoadedThumbnails)
                {
                    thumbnail.ReleaseResources(true);
                }
                m_LoadedThumbnails.Clear();
                
                foreach (ImageThumbnail thumbnail in m_LoadingThumbnails)
                {
                    thumbnail.ReleaseResources(true);
                }
                m_LoadingThumbnails.Clear();
            }
            finally
            {
                Unlock();
            }
            
            ImageThumbnail.ReleaseRenderings();
            WriteFolders();
        }
        
        /// <summary>
        /// Pausing blocks in 10 ms steps until the loader finishes a loop pass with the flag set,
        /// or until the loader stops running. While paused, GetThumbnail returns defaults.
        /// Unpausing doesn't wait.
        /// </summary>
        public void Pause(bool paused)
        {
			m_PauseHonoured = false;
			m_Paused = paused;
			while (m_Running && m_Paused && !m_PauseHonoured)
			{
				System.Threading.Thread.Sleep(10);
			}
			ImageThumbnail.ReleaseRenderings();
		}
		
		/// <summary>
		/// Takes only a reader lock, since it just reads counts and strings.
		/// </summary>
		public string Diagnostics()
		{
			m_QueueLock.AcquireReaderLock(-1);

			string diag = m_Doing;
			if (m_LoadingQueue.Count > 0) 			diag += "Queued " + m_LoadingQueue.Count + " thumbnails\r\n";
			if (m_LoadedThumbnails.Count > 0)    diag += "Loaded " + m_LoadedThumbnails.Count + " thumbnails\r\n";
			if (m_LoadingThumbnailFileName.Length > 0) diag += "Loading " + ImaginaWorkspace.FileNameOnly(m_LoadingThumbnailFileName) + "\r\n";
			
			m_QueueLock.ReleaseReaderLock();
               
			return diag;
		} 
        
        
        /// <summary>
        /// Lowers the loader's priority and requests that it skip work. If the calling thread still
        /// holds the writer lock, for instance inside a nested Lock, the loader is kept at Normal
        /// instead.
        /// </summary>
        public void SuspendThread()
        {
			if (m_Running)
			{
				m_SuspendThread = true;
				m_Thread.Priority = System.Threading.ThreadPriority.Lowest;
				if (m_QueueLock.IsWriterLockHeld)
				{
					m_Thread.Priority = System.Threading.ThreadPriority.Normal;
				}
			}
        }
        
        /// <summary>
        /// Restores the decoding priority and lets the loader pick up work again.
        /// </summary>
        public void ResumeThread()
        {
			if (m_Running)
			{
				m_SuspendThread = false;
				m_Thread.Priority = m_Priority;
			}
        }
        
		/// <summary>
		/// Loader loop. While compacting it only acknowledges and yields. Otherwise, when not
		/// paused or suspended, no main image load is pending and thumbnails are shown, it dequeues
		/// one entry and generates it outside the lock. It sleeps 10 ms when the application is
		/// active and 100 ms when not, whenever the queue was empty or no work was attempted.
		/// </summary>
		unsafe private void LoadingThread()
		{
			try
			{
				// Half the processors for the image library's own threads, but at least one: 8
				// processors give 4, and 1 gives 0, which is raised to 1.
				uint nThreads = System.Math.Max(1, (uint)System.Environment.ProcessorCount / 2);
				libimage.Managed.GeBitmap.MaxThreads(nThreads, true);
				while (m_Running)
				{
					bool loadingQueueIsEmpty = true;
					if (m_Compacting)
					{
						m_CompactOK = true;
						System.Threading.Thread.Sleep(0);
					}
					else
					{
						if (!m_Paused && !m_SuspendThread && !ImaginaWorkspace.Instance.WaitingForImage) // no point in interfering with image loading as image loading probably pre-empted by thumbmail requests
						{
							if (ImaginaWorkspace.Instance.PersistentState().m_ViewThumbnailsAlways || ImaginaWorkspace.Instance.PersistentState().m_ViewThumbnails)
							{
								ImageThumbnail thumbnail = null;
								Lock();
								try
								{
									long maxLoadingSort = 0;
									loadingQueueIsEmpty = m_LoadingQueue.Count == 0;
									foreach (ImageThumbnail qThumbnail in m_LoadingQueue)
									{
										// Skips sources the main thread has locked. Because of the
										// <= comparison, the last of several equal keys wins, and
										// entries with a key of 0 can still be picked.
										if (maxLoadingSort <= qThumbnail.LoadingSort() && !ImaginaWorkspace.Instance.ImageFileLocked(qThumbnail.FileName()))
										{
											maxLoadingSort = qThumbnail.LoadingSort();
											thumbnail = qThumbnail;
										}
									}
									if (thumbnail != null)
									{
										m_LoadingQueue.Remove(thumbnail);
										this.m_LoadingThumbnailFileName = thumbnail.FileName();
									}
									else
									{
										this.m_LoadingThumbnailFileName = "";
									}
								}
								finally
								{
									Unlock();
								}
								try
								{
									if (thumbnail != null)
									{
										thumbnail.SetLoadState(ImageThumbnail.LoadState.Loading);
										GenerateThumbnail(thumbnail);
										// An Invalidate that arrived during generation is replayed
										// now that the entry is Loaded, which puts it back in the
										// queue.
										if (thumbnail.GenerationAborted())
										{
											Invalidate(thumbnail, false);
										}
									}
								}
								catch
						    	{
						    	}
							}
						}
						// Set even when work was skipped, so Pause only waits for the current pass
						// to finish.
						m_PauseHonoured = true;
						if (loadingQueueIsEmpty)
						{
							System.Threading.Thread.Sleep(ImaginaWorkspace.Instance.IsActive(false, false) ? 10 : 100);
						}
					}
				}
			}
			catch (System.Threading.ThreadAbortException)
			{
			}
		}
        
    }
}

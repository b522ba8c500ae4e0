/*
 * Keeps decoded bitmaps for a numbered list of image files and loads them on a background thread,
 * so a viewer can ask for an image by file name and get it once it is ready. LoadImage registers
 * entries and queues them. Immediate requests go to a queue that the thread drains first, and
 * background requests go to a stack that is served newest first. The thread takes the queue writer
 * lock, picks one entry and decodes it in LoadImageCached, which drops the lock during the slow
 * read and takes it back afterwards. LoadedImage, Invalidate and the other callers share the entry
 * list under the same lock, and ExpungeCache trims the entries farthest from the current index
 * after each load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

using libimage.Managed;

namespace Alronor
{
  public class ImageCache
  {
    /// <summary>
    /// Passes the given raw development settings to Assign on the instance created by the field
    /// initializer, so the cache starts with its own settings object.
    /// </summary>
    public ImageCache( GeBitmap.GeRawDevelopment rawDevelopment )
    { m_RawDevelopment.Assign( rawDevelopment ); }

    public string LockedImageFile()
    { return m_LockedImageFile; }

    /// <summary>
    /// Runs LoadingThread at below-normal priority; m_Running is already true from its initializer,
    /// so the loop starts at once.
    /// </summary>
    public void Start()
    {
      m_Thread = new Thread( LoadingThread );
      m_Thread.Priority = ThreadPriority.BelowNormal;
      m_Thread.Name = "ImageCache";
      m_Thread.Start();
    }

    public void Stop()
    {
      if ( m_Thread != null )
      {
        m_Running = false;
        ElevatePriority();
        // Waits up to five seconds for the loop to see m_Running false; a thread still alive after
        // that is aborted, and LoadingThread swallows the resulting ThreadAbortException.
        m_Thread.Join( 5000 );
        if ( m_Thread.IsAlive )
        { m_Thread.Abort(); }
        m_Thread = null;
      }
    }

    /// <summary>
    /// When pausing, blocks in 10 ms steps until the loader sets m_PauseHonoured after finishing a
    /// pass, so no load is in progress when this returns. Unpausing, or a stopped cache, returns at
    /// once because the loop condition is false.
    /// </summary>
    public void Pause( bool paused )
    {
      m_PauseHonoured = false;
      m_Paused = paused;
      while ( m_Running && m_Paused && !m_PauseHonoured )
      { System.Threading.Thread.Sleep( 10 ); }
    }

    public void ElevatePriority()
    {
      if ( m_Thread != null && m_Running )
      { m_Thread.Priority = ThreadPriority.Normal; }
    }

    public void LowerPriority()
    {
      if ( m_Thread != null && m_Running )
      { m_Thread.Priority = ThreadPriority.BelowNormal; }
    }

    /// <summary>
    /// ExpungeCache(true) disposes the loaded entries farthest from the current index for as long
    /// as the workspace reports memory is not good.
    /// </summary>
    public void ReclaimMemory()
    {
      // Careful, we're going to wipe out the allocs underneath images.
      m_QueueLock.AcquireWriterLock( -1 );
      ExpungeCache( true );
      m_QueueLock.ReleaseWriterLock();
    }

    /// <summary>
    /// Runs with the queue writer lock held. Only the newest immediate request is loaded. Older
    /// requests are dequeued and dropped from the cache list, unless the same entry is queued again
    /// later.
    /// </summary>
    private void LoadImmediateImage()
    {
      while ( m_Running && m_ImmediateStack.Count > 0 )
      {
        ImageCached imageCached = null;
        while ( m_ImmediateStack.Count > 1 )
        {
          imageCached = m_ImmediateStack.Dequeue();
          if ( !m_ImmediateStack.Contains( imageCached ) )
          { m_CachedImages.Remove( imageCached ); }
        }

        imageCached = m_ImmediateStack.Peek();
        // The newest request is dequeued only when the workspace does not report its file as
        // locked; otherwise it stays at the head of the queue.
        if ( !ImaginaWorkspace.Instance.ImageFileLocked( imageCached.m_FileName ) )
        {
          imageCached = m_ImmediateStack.Dequeue();
          LoadImageCached( imageCached );
        }
      }
    }

    private void LoadingThread()
    {
      try
      {
        while ( m_Running )
        {
          if ( !m_Paused )
          {
            m_QueueLock.AcquireWriterLock( -1 );
            try
            {
              // Is there anything to do?
              if ( m_Running )
              {
                if ( m_ImmediateStack.Count > 0 || m_LoadingStack.Count > 0 )
                {
                  // Immediate requests are served first; after that, at most one background entry
                  // is loaded per pass, taken from the top of the stack.
                  LoadImmediateImage();
                  if ( m_LoadingStack.Count > 0 )
                  {
                    ImageCached imageCached = m_LoadingStack.Peek();
                    if ( !ImaginaWorkspace.Instance.ImageFileLocked( imageCached.m_FileName ) )
                    {
                      imageCached = m_LoadingStack.Pop();
                      LoadImageCached( imageCached );
                    }
                  }
                }
              }
            }
            finally
            {
              m_QueueLock.ReleaseWriterLock();
            }
          }
          // Tells Pause that a full pass has ended, whether or not the loop was paused.
          m_PauseHonoured = true;
          // Polls every 10 ms while the workspace reports itself active, and every 100 ms
          // otherwise.
          Thread.Sleep( ImaginaWorkspace.Instance.IsActive( false, false ) ? 10 : 100 );
        }
      }
      catch ( ThreadAbortException )
      {
      }
    }

    /// <summary>
    /// Entered with the queue writer lock held, and returns with it held. The lock is released only
    /// for the decode, so readers and LoadImage can run while a file is read.
    /// </summary>
    private void LoadImageCached( ImageCached imageCached )
    {
      bool bWriterLocked = false;
      try
      {
        // Whilst we were waiting to get lock others might have been renderded into this one prematurely.
        if ( imageCached.m_LoadState == ImageCached.LoadState.Queued )
        {
          if ( imageCached.m_Immediate )
          {
            // Memory is freed before an immediate load, because the requested image matters more
            // than the cached neighbours.
            ExpungeCache( true );
          }

          imageCached.m_LoadAborted = false;
          // Published so that LoadImage can call AbortLoading on this entry if another image is
          // requested immediately.
          m_CurrentlyLoading = imageCached;
          m_QueueLock.ReleaseWriterLock();
          // The flag records that the lock was given up here and must be taken again in finally.
          bWriterLocked = true;

          GeBitmap.GeFileFormat format = GeBitmap.FileFormat( imageCached.m_FileName );
          if ( format == GeBitmap.GeFileFormat.FILE_FORMAT_EXR || format == GeBitmap.GeFileFormat.FILE_FORMAT_RAW )
          {
            // EXR and RAW files are decoded only if the persistent state allows it, either
            // permanently or for now.
            if ( ImaginaWorkspace.Instance.PersistentState().m_DontAskRaw || ImaginaWorkspace.Instance.PersistentState().m_DontAskTemporarilyRaw )
            {
              // The file info is kept so that LoadImage can later compare its LastWriteTime and
              // reload a changed file.
              imageCached.m_FileInfo = new System.IO.FileInfo( imageCached.m_FileName );
              imageCached.m_Bitmap = new GeBitmap();
              imageCached.m_RequiresExposure = false;
              // A reader lock on m_RawLock stops RawDevelopment from swapping the settings while
              // they are applied.
              m_RawLock.AcquireReaderLock( -1 );
              imageCached.m_Bitmap.RawDevelopment( m_RawDevelopment );
              m_RawLock.ReleaseReaderLock();

              // LockedImageFile reports this name while the decode runs, and an empty string
              // otherwise.
              m_LockedImageFile = imageCached.m_FileName;
              imageCached.m_Bitmap.Load( imageCached.m_FileName );
              m_LockedImageFile = "";

              // Only a valid EXR reaches this branch. RAW output is kept as decoded.
              if ( imageCached.m_Bitmap.IsValid && format != GeBitmap.GeFileFormat.FILE_FORMAT_RAW )
              {
                // Use exposure settings to make an LDR version of the file.
                if ( ImaginaWorkspace.Instance.PersistentState().m_ExposureFreezeOnLoad )
                {
                  imageCached.m_LoadState = ImageCached.LoadState.Converting;
                  // With freeze on load, the exposure is baked in and the bitmap is converted to
                  // 32-bit RGBA, so the point 0.5 and range 1.0 describe pixels that are already
                  // exposed. If exposing fails, or freezing is off, the viewer must apply exposure
                  // itself.
                  if ( ImageTexture.ExposeBitmap( imageCached.m_Bitmap, true, false, false ) )
                  {
                    imageCached.m_Bitmap.ExposurePoint = 0.5f;
                    imageCached.m_Bitmap.ExposureRange = 1.0f;
                    imageCached.m_Bitmap.Convert( GeBitmap.GeConversionQuality.QUALITY_HIGH, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, 0x00FF0000, 0x0000FF00, 0x000000FF, 0xFF000000 );
                  }
                  else { imageCached.m_RequiresExposure = true; }
                }
                else { imageCached.m_RequiresExposure = true; }
              }
              imageCached.GenerateHistogram();
              imageCached.m_LoadState = imageCached.m_Bitmap.IsValid ? ImageCached.LoadState.Loaded : ImageCached.LoadState.LoadFailed;

              // If not an immediate image, check if it needs to be reloaded as a development in the future.
              if ( imageCached.m_LoadState == ImageCached.LoadState.LoadFailed && !imageCached.m_Immediate )
              {
                // A failed non-immediate decode drops its bitmap and goes back to Unknown rather
                // than LoadFailed.
                if ( imageCached.m_Bitmap != null )
                {
                  imageCached.m_Bitmap.Dispose();
                  imageCached.m_Bitmap = null;
                }
                imageCached.m_LoadState = ImageCached.LoadState.Unknown;
              }
            }
            else
            {
              // Raw and high dynamic range files are not loaded without permission; the entry is
              // marked so the viewer can ask for development.
              imageCached.m_Bitmap = null;
              imageCached.m_LoadState = ImageCached.LoadState.LoadRequiresDevelopment;
            }
          }
          else
          {
            // Other formats need no permission. LDR images are converted to 32-bit RGBA, while HDR
            // bitmaps keep their format and keep m_RequiresExposure false. A missing file ends as
            // LoadFailed.
            imageCached.m_LoadState = ImageCached.LoadState.Loading;
            if ( File.Exists( imageCached.m_FileName ) )
            {
              imageCached.m_FileInfo = new FileInfo( imageCached.m_FileName );
              imageCached.m_Bitmap = new GeBitmap();
              imageCached.m_RequiresExposure = false;
              bool ok = imageCached.m_Bitmap.Load( imageCached.m_FileName );
              if ( ok && imageCached.m_Bitmap.IsValid && !imageCached.m_Bitmap.IsHighDynamicRange )
              {
                imageCached.m_LoadState = ImageCached.LoadState.Converting;
                imageCached.m_Bitmap.Convert( GeBitmap.GeConversionQuality.QUALITY_HIGH, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, 0x00FF0000, 0x0000FF00, 0x000000FF, 0xFF000000 );
              }
              imageCached.GenerateHistogram();
              imageCached.m_LoadState = imageCached.m_Bitmap.IsValid ? ImageCached.LoadState.Loaded : ImageCached.LoadState.LoadFailed;
            }
            else { imageCached.m_LoadState = ImageCached.LoadState.LoadFailed; }

            // Any load that corrupts should be reset.
            imageCached.m_Bitmap.ResetCancelled();
          }
        }
      }
      catch
      {
        // Any exception during the load leaves the entry with no bitmap and in the LoadFailed
        // state.
        imageCached.m_Bitmap = null;
        imageCached.m_LoadState = ImageCached.LoadState.LoadFailed;
      }
      finally
      {
        // The lock is taken again before the shared list and m_CurrentlyLoading are touched.
        if ( bWriterLocked ) { m_QueueLock.AcquireWriterLock( -1 ); }
        // An entry aborted by an immediate request for another file is dropped from the cache
        // here.
        if ( imageCached.m_LoadAborted )
        { m_CachedImages.Remove( imageCached ); }
        m_CurrentlyLoading = null;
      }

      // First the list is culled to at most three entries, then memory is reclaimed if it is low,
      // and finally ExpungeCache runs again in memory mode.
      ExpungeCache( false );

      // Make sure the garbage collector is doing it's job, especially when
      // working with large amounts of memory - eg over 1Gb.
      if ( !ImaginaWorkspace.GoodAmountOfMemory() )
      {
        ImaginaWorkspace.Instance.ShrinkAllocators();
        ImaginaWorkspace.GarbageCollect( false );
      }

      // One last check
      ExpungeCache( true );
    }

    /// <summary>
    /// Empties both queues and the entry list under the writer lock, and resets the current index
    /// used for distances to 0.
    /// </summary>
    public void Clear()
    {
      m_QueueLock.AcquireWriterLock( -1 );
      try
      {
        m_LoadingStack.Clear();
        m_ImmediateStack.Clear();
        m_CachedImages.Clear();
        m_CurrentImage = 0;
      }
      finally
      {
        m_QueueLock.ReleaseWriterLock();
      }
    }

    /// <summary>
    /// Sets the index that ExpungeCache measures distances from, so the entries farthest from it
    /// are removed first.
    /// </summary>
    public void CurrentImage( int currentImage )
    {
      m_QueueLock.AcquireWriterLock( -1 );
      m_CurrentImage = currentImage;
      m_QueueLock.ReleaseWriterLock();
    }

    /// <summary>
    /// A null file name is ignored. FindImage is called without its own lock because the writer
    /// lock is already held here.
    /// </summary>
    public void LoadImage( string fileName, int currentImage, bool immediately, long frameCount )
    {
      if ( fileName != null )
      {
        m_QueueLock.AcquireWriterLock( -1 );
        ImageCached imageCached = FindImage( fileName, false );
        bool bWasCached = imageCached != null;
        // While this stays true, an existing entry keeps its state. Any reason to reload sets it
        // to false, and Reset then re-queues the entry.
        bool bLoadState = true;

        // If this load is required immediately then cull all other loadings
        if ( immediately && m_CurrentlyLoading != null && m_CurrentlyLoading != imageCached )
        { m_CurrentlyLoading.AbortLoading(); }

        try
        {
          if ( immediately )
          {
            m_CurrentImage = currentImage;
          }

          if ( imageCached == null )
          {
            imageCached = new ImageCached( fileName, currentImage, frameCount, immediately );
            m_CachedImages.Add( imageCached );
          }
          else if ( bWasCached )
          {
            // Image from same file - check if requires reloading.
            if ( imageCached.m_LoadState == ImageCached.LoadState.LoadRequiresDevelopment )
            { bLoadState = false; }

            // Don't need to recache raw images if frame count hasn't changed
            if ( bLoadState )
            {
              // For EXR and RAW files, an entry loaded with a lower frame count than the last one
              // passed to RawDevelopment is reset. For example, an entry at 4 after
              // RawDevelopment(..., 5) is reset because 4 < 5.
              GeBitmap.GeFileFormat format = GeBitmap.FileFormat( imageCached.m_FileName );
              if ( format == GeBitmap.GeFileFormat.FILE_FORMAT_EXR || format == GeBitmap.GeFileFormat.FILE_FORMAT_RAW )
              {
                if ( imageCached.m_FrameCount < m_RawFrameCount )
                { bLoadState = false; }
              }
            }

            if ( bLoadState && imageCached.m_FileInfo != null )
            {
              try
              {
                FileInfo fileInfo = new FileInfo( fileName );
                // A changed LastWriteTime, or any exception while reading the file info, forces a
                // reload.
                if ( fileInfo != null && fileInfo.LastWriteTime != imageCached.m_FileInfo.LastWriteTime )
                { bLoadState = false; }
              }
              catch { bLoadState = false; }
            }
          }

          if ( !bLoadState )
          { imageCached.Reset( fileName, currentImage, frameCount, immediately ); }

          // Update new queue
          if ( immediately )
          {
            // An immediate request also empties the background stack, and every popped entry
            // except this one leaves the cache list.
            m_ImmediateStack.Enqueue( imageCached );

            // When prioritising immediate loading we remove all images in the loading stack
            // except for the current one.
            while ( m_LoadingStack.Count > 0 )
            {
              ImageCached stackImage = m_LoadingStack.Pop();
              if ( stackImage != imageCached )
              { m_CachedImages.Remove( stackImage ); }
            }
          }
          else if ( imageCached.m_LoadState == ImageCached.LoadState.Queued )
          {
            m_LoadingStack.Push( imageCached );
          }
        }
        finally
        {
          m_QueueLock.ReleaseWriterLock();
        }
      }
    }

    /// <summary>
    /// Every out value is set to its default first. When the first entry with a case-insensitive
    /// name match is still below Loaded, only its state is reported and null is returned.
    /// </summary>
    public GeBitmap LoadedImage( string fileName, ref int orientation, ref bool requiresExposure, ref ImageCached.LoadState loadState, ref GeBitmap histogramBitmap )
    {
      GeBitmap bitmap = null;
      orientation = 0;
      requiresExposure = false;
      loadState = ImageCached.LoadState.Unknown;
      histogramBitmap = null;

      if ( fileName != null )
      {
        m_QueueLock.AcquireReaderLock( -1 );
        try
        {
          foreach ( ImageCached imageCached in m_CachedImages )
          {
            if ( String.Compare( imageCached.m_FileName, fileName, true ) == 0 )
            {
              loadState = imageCached.m_LoadState;
              if ( imageCached.m_LoadState < ImageCached.LoadState.Loaded ) { break; }
              bitmap = imageCached.m_Bitmap;
              orientation = imageCached.m_Orientation;
              requiresExposure = imageCached.m_RequiresExposure;
              histogramBitmap = imageCached.m_HistogramBitmap;
              break;
            }
          }
        }
        finally
        {
          m_QueueLock.ReleaseReaderLock();
        }
      }

      return bitmap;
    }

    public void Invalidate( string fileName )
    { Invalidate( fileName, null ); }

    /// <summary>
    /// With a null rendering, the entry is disposed and removed so that the next LoadImage builds a
    /// fresh one. Otherwise, its bitmap, orientation, exposure flag and histogram are replaced by
    /// the rendering's without reading the file. Entries below Loaded are left untouched.
    /// </summary>
    public void Invalidate( string fileName, ImageRendering rendering )
    {
      if ( fileName != null )
      {
        m_QueueLock.AcquireWriterLock( -1 );
        try
        {
          foreach ( ImageCached imageCached in m_CachedImages )
          {
            if ( String.Compare( imageCached.m_FileName, fileName, true ) == 0 )
            {
              // We don't invalidate images that are loading
              if ( imageCached.m_LoadState < ImageCached.LoadState.Loaded ) { break; }

              if ( rendering == null )
              {
                imageCached.Dispose();
                // The break straight after Remove ends the enumeration before the changed list is
                // enumerated again.
                m_CachedImages.Remove( imageCached );
                break;
              }

              imageCached.m_Bitmap = rendering.Bitmap;
              imageCached.m_Orientation = rendering.Orientation();
              imageCached.m_RequiresExposure = rendering.m_RequiresExposure;
              imageCached.m_HistogramBitmap = rendering.HistogramBitmap;
              break;
            }
          }
        }
        finally
        {
          m_QueueLock.ReleaseWriterLock();
        }
      }
    }

    /// <summary>
    /// Sets the total image count, which ImageDistance uses to count around the end of the list.
    /// </summary>
    public void NumImages( int numImages )
    {
      m_NumImages = numImages;
    }

    /// <summary>
    /// LockQueue chooses whether to take a reader lock. Callers that already hold the writer lock
    /// pass false. The first case-insensitive name match wins.
    /// </summary>
    private ImageCached FindImage( string fileName, bool lockQueue )
    {
      ImageCached imageCached = null;
      if ( fileName != null )
      {
        if ( lockQueue ) { m_QueueLock.AcquireReaderLock( -1 ); }
        try
        {
          foreach ( ImageCached iCached in m_CachedImages )
          {
            if ( String.Compare( iCached.m_FileName, fileName, true ) == 0 )
            { imageCached = iCached; break; }
          }
        }
        finally
        {
          if ( lockQueue ) { m_QueueLock.ReleaseReaderLock(); }
        }
      }
      return imageCached;
    }

    /// <summary>
    /// Compares references, so it is true only for the exact bitmap instance held by an entry.
    /// </summary>
    public bool ContainsBitmap( GeBitmap bitmap )
    {
      bool contains = false;
      if ( bitmap != null )
      {
        m_QueueLock.AcquireReaderLock( -1 );
        try
        {
          foreach ( ImageCached imageCached in m_CachedImages )
          {
            if ( imageCached.m_Bitmap == bitmap )
            {
              contains = true;
              break;
            }
          }
        }
        finally
        {
          m_QueueLock.ReleaseReaderLock();
        }
      }
      return contains;
     }

    /// <summary>
    /// Both values are set under the raw writer lock. The raised frame count makes LoadImage reset
    /// older EXR and RAW entries.
    /// </summary>
    public void RawDevelopment( GeBitmap.GeRawDevelopment rawDevelopment, long frameCount )
    {
      m_RawLock.AcquireWriterLock( -1 );
      m_RawFrameCount = frameCount;
      m_RawDevelopment = rawDevelopment;
      m_RawLock.ReleaseWriterLock();
    }

    public string Diagnostics()
    {
      string diag = "";
      m_QueueLock.AcquireReaderLock( -1 );
      if ( m_CachedImages.Count > 0 )
      {
        diag += "Holding " + m_CachedImages.Count + " cached images\r\n";
        foreach ( ImageCached imageCached in m_CachedImages )
        {
          switch ( imageCached.m_LoadState )
          {
          case ImageCached.LoadState.Aborting: diag += "Aborting  "; break;
          case ImageCached.LoadState.Converting: diag += "Converting  "; break;
          case ImageCached.LoadState.GeneratingHistogram: diag += "Histogram   "; break;
          case ImageCached.LoadState.Loaded: diag += "Loaded      "; break;
          case ImageCached.LoadState.LoadFailed: diag += "LoadFailed  "; break;
          case ImageCached.LoadState.Loading: diag += "Loading     "; break;
          case ImageCached.LoadState.LoadRequiresDevelopment: diag += "Development "; break;
          case ImageCached.LoadState.Queued: diag += "Queued      "; break;
          case ImageCached.LoadState.Unknown: diag += "Unknown     "; break;
          }
          diag += ImaginaWorkspace.FileNameOnly( imageCached.m_FileName );
          if ( imageCached.m_Bitmap != null )
          { diag += "; bitmap " + ( imageCached.m_Bitmap.NumPixelBytes >> 20 ) + " Mb"; }
          diag += "\r\n";
        }
      }
      else
      {
        diag += "No cached images held\r\n";
      }
      m_QueueLock.ReleaseReaderLock();
      return diag;
    }

    /// <summary>
    /// Adds the pixel bytes of loaded, valid bitmaps only; entries that are queued, failed or have
    /// no bitmap count as zero.
    /// </summary>
    private int CacheSize()
    {
      int size = 0;
      foreach ( ImageCached imageCached in m_CachedImages )
      {
        if ( imageCached.m_LoadState == ImageCached.LoadState.Loaded
          && imageCached.m_Bitmap != null && imageCached.m_Bitmap.IsValid )
        {
          size += imageCached.m_Bitmap.NumPixelBytes;
        }
      }
      return size;
    }

    /// <summary>
    /// Each pass removes the loaded entry farthest from the current index. In memory mode it
    /// repeats while memory is not good; otherwise it repeats while more than three entries remain.
    /// </summary>
    private void ExpungeCache( bool conserveMemory )
    {
      while ( true )
      {
        // Testing if we're running low on memory, or simply need to keep the
        // cached image list culled.
        bool shouldCull = true;
        if ( conserveMemory )
        { shouldCull = !ImaginaWorkspace.GoodAmountOfMemory(); }
        else
        { shouldCull = m_CachedImages.Count > 3; }

        int distance = 0;
        ImageCached cachedWorst = null;
        if ( shouldCull )
        {
          int dist;
          // Look for stale image to remove
          foreach ( ImageCached cached in m_CachedImages )
          {
            dist = ImageDistance( cached.m_Index, m_CurrentImage );
            // A distance of 0, meaning the current image, is never chosen. Entries below Loaded
            // are skipped because they may still be decoding, and ties keep the first one found.
            if ( dist > 0 && distance < dist && cached.m_LoadState >= ImageCached.LoadState.Loaded )
            {
              distance = dist;
              cachedWorst = cached;
            }
          }
        }

        // If we didn't find any at all stop checking.
        if ( cachedWorst == null ) { break; }
        
        // Remove stale image from the cache.
        m_CachedImages.Remove( cachedWorst );
        cachedWorst.Dispose();
        cachedWorst = null;

        // When only culling the list, collect garbage only if
        // we're running low on memory.
        if ( !conserveMemory )
        {
          // In list-culling mode, garbage collection runs only once memory is reported low.
          if ( ImaginaWorkspace.GoodAmountOfMemory() ) { continue; }
        }
        ImaginaWorkspace.GarbageCollect( false );
      }
    }

    /// <summary>
    /// Returns the smaller of the direct gap and the gap counted around the end of the list. With
    /// 10 images, from 9 to 1 gives d1 = 8 and d2 = (10 - 1 - 9) + 1 = 1, so the result is 1.
    /// </summary>
    private int ImageDistance( int from, int to )
    {
      int d1 = Math.Abs( from - to );
      int d2 = 0;
      if ( from > to )
      { d2 = (m_NumImages - 1 - from) + to; }
      else
      { d2 = (m_NumImages - 1 - to) + from; }
      return Math.Min( d1, d2 );
    }

    int m_CurrentImage;
    /// <summary>
    /// Guards the entry list, both queues, m_CurrentImage and m_CurrentlyLoading.
    /// </summary>
    ReaderWriterLock m_QueueLock = new ReaderWriterLock();
    /// <summary>
    /// Guards m_RawDevelopment between RawDevelopment and the loader.
    /// </summary>
    ReaderWriterLock m_RawLock = new ReaderWriterLock();
    /// <summary>
    /// Holds background requests and is served last in, first out.
    /// </summary>
    Stack<ImageCached> m_LoadingStack = new Stack<ImageCached>();
    Queue<ImageCached> m_ImmediateStack = new Queue<ImageCached>();
    /// <summary>
    /// Set only while LoadImageCached is decoding, and null otherwise.
    /// </summary>
    ImageCached m_CurrentlyLoading;
    /// <summary>
    /// Holds every entry, whether queued, loading, loaded or failed, and is searched by file name.
    /// </summary>
    List<ImageCached> m_CachedImages = new List<ImageCached>();
    Thread m_Thread;
    string m_LockedImageFile = "";
    bool m_Running = true;
    int m_NumImages;
    bool m_Paused;
    bool m_PauseHonoured;
    GeBitmap.GeRawDevelopment m_RawDevelopment = new GeBitmap.GeRawDevelopment();
    long m_RawFrameCount = 0;
  }
}

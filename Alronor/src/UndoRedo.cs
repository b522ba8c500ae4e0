/*
 * Keeps a linear history of image renderings so the editor can step back and forward, and tracks
 * whether the current state differs from the last save. Store copies a rendering onto an ArrayList
 * after dropping every entry at or above m_UndoIndex, the count of entries below the current
 * position. When memory runs short, FlushBitmaps writes bitmaps to .dds files in the temp folder
 * and disposes them; Retrieve and the Last/Next accessors reload them from those files on demand.
 * The first undo after a store pushes the live rendering as a "For Redo" entry, flagged by
 * m_LastIsRedo, so redo can return to it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;

using libimage.Managed;


namespace Alronor
{
	public class UndoRedo
	{
		public int GetSavePoint()
		{
			return 0;
		}

		/// <summary>
		/// Records the current undo position so HasChanged can later compare against it.
		/// </summary>
		public void SetSavePoint()
		{
			m_SaveIndex = m_UndoIndex;
		}

		/// <summary>
		/// Disposes every held rendering and empties the stack, returning the indices to a
		/// new-document state; temp files are not deleted here, only their indices are recorded for
		/// the finalizer.
		/// </summary>
		public void Reset()
		{
			for ( int i = 0; i < m_UndoStack.Count; i++ )
			{
				RememberRemoveFromDisk( i );
				UndoRendering undoRendering = (m_UndoStack[i] as UndoRendering);
				if ( undoRendering != null )
				{
					undoRendering.m_Rendering.DisposeBitmap( true );
					undoRendering.m_Rendering.Dispose();
					undoRendering.m_Rendering = null;
				}
			}
			if ( m_UndoStack.Count > 0 )
			{
				m_UndoStack.Clear();
				ImaginaWorkspace.GarbageCollect( false );
			}
			m_UndoIndex = 0;
			m_SaveIndex = -1;
			m_LastIsRedo = false;
		}

		/// <summary>
		/// A save index of -1 means no save point, so any undoable entry counts as a change; -2
		/// means the saved state was discarded. Example: saved at 3, undo to 2 reports changed,
		/// redo back to 3 reports unchanged.
		/// </summary>
		public bool HasChanged()
		{
			if ( m_SaveIndex == -1 )
				return HasUndo();

			if ( m_SaveIndex == -2 )
				return true;

			// Force a new undo item to force save dialog to appear
			// after doing an undo then redo.

			return ( m_SaveIndex != m_UndoIndex );
		}

		public bool Store( ImageRendering rendering, String description )
		{
			try {
				// Entries at m_UndoIndex and above are redo entries, including any "For Redo"
				// entry; they are removed from the top down so RemoveAt never shifts an entry
				// still to be visited.
				if ( m_UndoStack.Count > 0 )	// only flush if we have data to flush
				{
					// Discard redo stuff, if any
					for ( int i = m_UndoStack.Count - 1; i >= m_UndoIndex; i-- )
					{
						RememberRemoveFromDisk( i );
						UndoRendering undoRendering = (m_UndoStack[i] as UndoRedo.UndoRendering);
						if ( undoRendering != null )
						{
							undoRendering.m_Rendering.DisposeBitmap( true );
							undoRendering.m_Rendering.Dispose();
							undoRendering.m_Rendering = null;
						}
						m_UndoStack.RemoveAt( i );
					}
					FlushBitmaps( -1 );
				}
				// An invalid bitmap is skipped without adding an entry, yet true is still
				// returned.
				if ( rendering.BitmapIsValid() )	// only save if rendering is valid
				{
					m_UndoStack.Add( new UndoRendering( rendering, description ) );
					// Example: saved at 3, undone to 2, new edit stored; the saved state was just
					// discarded as redo data, so -2 keeps the document marked changed until the
					// next SetSavePoint.
					if ( m_UndoIndex < m_SaveIndex )
						m_SaveIndex = -2;
					if ( !ImaginaWorkspace.SomeMemory() )
						FlushBitmaps( -1 );
					m_UndoIndex++;
					m_LastIsRedo = false;
				}
				return true;
			}
			catch {
				ImaginaWorkspace.GeneralError();
			}
			return false;
		}

		/// <summary>
		/// With abandonStack, entry m_UndoIndex - 1 is restored and it and everything above are
		/// deleted, so the step cannot be redone. Otherwise, example: stack [A,B], index 2, live C:
		/// C is pushed at 2, B is loaded and the index becomes 1.
		/// </summary>
		public bool RetrieveLastUndo( ref ImageRendering rendering, bool abandonStack )
		{
			if ( abandonStack )
			{
				FlushBitmaps( m_UndoIndex - 1 );
				// The index only drops on success, so if retrieval fails the entry that could not
				// be loaded lies below m_UndoIndex and survives the loop.
				if ( Retrieve( ref rendering, m_UndoIndex - 1 ) )
					m_UndoIndex--;		// make redo item hidden

				// Discard remaining stuff, if any
				for ( int i = m_UndoStack.Count - 1; i >= m_UndoIndex; i-- )
				{
					RememberRemoveFromDisk( i );
					UndoRendering undoRendering = (m_UndoStack[i] as UndoRedo.UndoRendering);
					if ( undoRendering != null )
					{
						undoRendering.m_Rendering.DisposeBitmap( true );
						undoRendering.m_Rendering.Dispose();
						undoRendering.m_Rendering = null;
					}
					m_UndoStack.RemoveAt( i );
				}
				FlushBitmaps( -1 );
				m_LastIsRedo = false;
				return true;
			}
			// Only the first undo in a row pushes the live state; later undos and redos just move
			// the index.
			if ( ! m_LastIsRedo )	// is last operation a redo?
			{
				m_UndoStack.Add( new UndoRendering( rendering, "For Redo" ) );
				if ( ! ImaginaWorkspace.SomeMemory() )
					FlushBitmaps( -1 );
				m_LastIsRedo = true;
			}
			if ( Retrieve( ref rendering, m_UndoIndex - 1 ) )	// will be the rendering just preceding last undo
			{
				m_UndoIndex--;		// update undo stack index
				return true;
			}
			return false;
		}

		/// <summary>
		/// Entry m_UndoIndex is the state now shown, so the next state forward is entry m_UndoIndex
		/// + 1.
		/// </summary>
		public bool RetrieveNextRedo( ref ImageRendering rendering )
		{
			if ( Retrieve( ref rendering, m_UndoIndex + 1 ) )
			{
				m_UndoIndex++;		// update undo stack index
				return true;
			}
			return false;
		}

		/// <summary>
		/// Walks back to the save point, or to the oldest entry when there is none. Example: save
		/// index 1, index 3: the live state is pushed, the loop stops at 1, entry 1 is loaded and
		/// the index ends at 1, so HasChanged turns false.
		/// </summary>
		public bool RetrieveRevertUndo( ref ImageRendering rendering )
		{
			if ( HasChanged() && HasUndo() )
			{
				if ( ! m_LastIsRedo )
				{
					m_UndoStack.Add( new UndoRendering( rendering, "For Redo" ) );
					m_LastIsRedo = true;
				}
				while ( HasChanged() && HasUndo() )
					m_UndoIndex--;		// Reduce undo stack index
				// The increment, the retrieval of index - 1 and the decrement together load
				// exactly the entry the loop stopped at and leave the index there.
				m_UndoIndex++;			// Don't know why, but need this
				if ( Retrieve( ref rendering, m_UndoIndex - 1 ) )
				{
					m_UndoIndex--;		// update undo stack index
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Replaces the caller's rendering with a new copy of the stored entry, so the entry stays
		/// intact and can be retrieved again. Out-of-range indices return false without touching
		/// the caller's rendering.
		/// </summary>
		public bool Retrieve( ref ImageRendering rendering, int index )
		{
			if ( m_UndoStack.Count > 0 && index < m_UndoStack.Count && index >= 0 )
			{
				try
				{
					UndoRendering undoRendering = m_UndoStack[index] as UndoRendering;

					if ( undoRendering != null )
					{
						if ( undoRendering.m_Rendering.BitmapIsValid() == false ) // If bitmap was flushed
						{
							FlushBitmaps( index ); // Retrieve uses GetBitmap(), so flush bitmap of old rendering if memory getting short
							RetrieveFromDisk( undoRendering, index );
						}
						undoRendering.m_Rendering.Release3DResources();

						// Physics settings are copied before the old rendering is disposed and
						// reapplied so they carry across undo and redo.
						ImageRendering.PhysicsContext physics = new ImageRendering.PhysicsContext( rendering.Physics() );

						rendering.Dispose();			// 3D memory leak : 3D memory allocations freed only when rendering object freed
														// Two rendering objects in play Current Rendering, and Prev
						ImaginaWorkspace.GarbageCollect( true ); // 10/6/05 : Need immediate garbage collection here, since we're only using a few hundred meg of ram and its pretty tight.
						rendering = new ImageRendering( undoRendering.m_Rendering, true );
						rendering.ResetRotation( true );
						rendering.Physics( physics );
						if ( !rendering.Bitmap.IsHighDynamicRange )
							rendering.m_RequiresExposure = false;

						// Note: we left undoRendering valid, since we want to share the textures with the DDI
					}
					return true;
				}
				catch
				{
					ImaginaWorkspace.GeneralError();
				}
			}
			return false;
		}

		public bool HasUndo()
		{
			// True when the index lies between 1 and Count.
			return ( m_UndoStack.Count > 0 && m_UndoIndex > 0 && m_UndoIndex - 1 < m_UndoStack.Count );
		}

		public bool HasRedo()
		{
			// When a "For Redo" entry is on top it is the live state, so redo is possible only
			// while the index is below Count - 1.
			if ( m_LastIsRedo )
				return ( m_UndoStack.Count > 0 && m_UndoIndex >= 0 && m_UndoIndex < m_UndoStack.Count - 1 );
			return ( m_UndoStack.Count > 0 && m_UndoIndex >= 0 && m_UndoIndex < m_UndoStack.Count );
		}

		/// <summary>
		/// Passing -1 selects the entry just below the current index. Returns the object held in
		/// the stack, not a copy; an out-of-range index makes the ArrayList indexer throw.
		/// </summary>
		public ImageRendering LastUndoRendering( int index )
		{
			if ( index == -1 )
				index = m_UndoIndex - 1;

			UndoRendering undoRendering = m_UndoStack[index] as UndoRendering;

			if ( undoRendering.m_Rendering.BitmapIsValid() == false )	// If bitmap was flushed
			{
				FlushBitmaps( index );
				RetrieveFromDisk( undoRendering, index );
			}

			return undoRendering.m_Rendering;
		}

		public libimage.Managed.GeBitmap LastUndoBitmap( int index )
		{
			return ( LastUndoRendering( index ).Bitmap );
		}

		public String LastUndoDescription()
		{
			// Returns the text stored with entry m_UndoIndex - 1, the one the next undo restores.
			UndoRendering undoRendering = m_UndoStack[m_UndoIndex - 1] as UndoRendering;
			return undoRendering.m_Operation;
		}

		public ImageRendering NextRedoRendering( int index )
		{
			if ( index == -1 )
				index = m_UndoIndex + 1;

			UndoRendering undoRendering = m_UndoStack[index] as UndoRendering;

			if ( undoRendering.m_Rendering.BitmapIsValid() == false )	// If bitmap was flushed
			{
				FlushBitmaps( index );
				RetrieveFromDisk( undoRendering, index );
			}

			return undoRendering.m_Rendering;
		}

		public libimage.Managed.GeBitmap NextRedoBitmap( int index )
		{
			return ( NextRedoRendering( index ).Bitmap );
		}

		public String NextRedoDescription()
		{
			// Reads entry m_UndoIndex, one below the entry NextRedoRendering returns by default.
			UndoRendering undoRendering = m_UndoStack[m_UndoIndex] as UndoRendering;
			return undoRendering.m_Operation;
		}

		public void Release3DResources()
		{
			foreach ( UndoRendering undoRendering in m_UndoStack )
				undoRendering.m_Rendering.Release3DResources();
		}

		public void ReclaimMemory()
		{
			FlushBitmaps( -1 );
		}

		public String Diagnostics()
		{
			// One line per entry, with "-" where an entry reports nothing.
			String diagnostics = "";
			if ( m_UndoStack.Count > 0 )
			{
				diagnostics += "Holding " + m_UndoStack.Count + " undo images\r\n";
				foreach ( UndoRendering undoRendering in m_UndoStack )
				{
					String info = undoRendering.m_Rendering.Diagnostics();
					if ( info.Length > 0 )
						diagnostics += "  " + undoRendering.m_Rendering.Diagnostics() + "\r\n";
					else
						diagnostics += "  -\r\n";
				}
			}
			else
				diagnostics += "No undo information held\r\n";
			return diagnostics;
		}

		/// <summary>
		/// Writes every entry except exceptIndex to disk and frees its in-memory bitmap; -1 matches
		/// no index, so everything is flushed.
		/// </summary>
		private void FlushBitmaps( int exceptIndex )			// Move bitmaps and three tex into disk files
		{
			for ( int i = 0; i < m_UndoStack.Count; i++ )
			{
				if ( i != exceptIndex )
				{
					StoreToDisk( m_UndoStack[i] as UndoRendering, i );
				}
			}
			ImaginaWorkspace.GarbageCollect( false );
		}

		private bool StoreToDisk( UndoRendering undoRendering, int index )
		{
			if ( undoRendering != null && undoRendering.m_Rendering != null && undoRendering.m_Rendering.BitmapIsValid() )
			{
				// Each entry's file is written once; after that the Saved flag lets later flushes
				// just dispose the bitmap.
				if ( undoRendering.Saved() == false )
				{
					if ( ! undoRendering.m_Rendering.Bitmap.Save( FileName( index ) ) )		// 10/6/05
						return false;
					undoRendering.Saved( true );
				}
				undoRendering.m_Rendering.DisposeBitmap( true );	// Is in a valid but 'absent' state
				undoRendering.m_Rendering.Release3DResources();		// Leave for next Retrieve for a while
				return true;
			}
			return false;
		}

		private bool RetrieveFromDisk( UndoRendering undoRendering, int index )
		{
			if ( undoRendering != null && undoRendering.m_Rendering != null )
			{
				// If the rendering has no bitmap object, an empty GeBitmap is attached so Load has
				// a target.
				if ( undoRendering.m_Rendering.Bitmap == null )
					undoRendering.m_Rendering.SetBitmap( new GeBitmap(), false );
				if ( undoRendering.m_Rendering.Bitmap != null )
					return undoRendering.m_Rendering.Bitmap.Load( FileName( index ) );
			}
			return false;
		}

		/// <summary>
		/// Deletes nothing; it only tracks the highest index whose file may exist so the finalizer
		/// knows how far to clean.
		/// </summary>
		private void RememberRemoveFromDisk( int index )
		{
			m_MaxIndex = Math.Max( m_MaxIndex, index );
		}

		~UndoRedo()
		{
			// Deletes the temp files for every index from m_MaxIndex down to 0.
			for ( int i = m_MaxIndex; i >= 0; i-- )
				RemoveFromDisk( i );
			m_MaxIndex = 0;
		}

		private bool RemoveFromDisk( int index )
		{
			String fileName = FileName( index );
			if ( System.IO.File.Exists( fileName ) )
				System.IO.File.Delete( fileName );
			return true;
		}

		private String FileName( int index )
		{
			string fileName;
			try
			{
				// The name depends only on the index, so a new entry at a reused index starts
				// unsaved and overwrites the earlier file when flushed. If GetTempPath throws, a
				// relative name in the current directory is used.
				fileName = Path.GetTempPath() + "Imagina Undo " + index.ToString() + ".dds";
			}
			catch
			{
				fileName = "Imagina Undo " + index.ToString() + ".dds";
			}
			return fileName;
		}

		/// <summary>
		/// One history entry: a copy of the rendering, the operation text, and whether its bitmap
		/// is already on disk.
		/// </summary>
		private class UndoRendering
		{
			public ImageRendering m_Rendering;
			public String m_Operation;
			private bool m_Saved;
			public UndoRendering( ImageRendering rendering, String operation )
			{
				m_Rendering = new ImageRendering( rendering, ImaginaWorkspace.SomeMemory() );
				// When quality over speed is preferred, the caller's rendering, not the copy, is
				// made high dynamic range if it is not already and has at most 25,000,000 pixels;
				// 5000×5000 qualifies, 5000×5001 does not.
				if ( ImaginaWorkspace.Instance.PersistentState().m_Preferences.m_QualityOverSpeed
					&& ! rendering.Bitmap.IsHighDynamicRange
					&& rendering.Bitmap.Height * rendering.Bitmap.Width <= 25000000 )
					rendering.MakeHighDynamicRange();
				m_Operation = operation;
				m_Saved = false;
			}
			public bool Saved()
			{
				return m_Saved;
			}
			public void Saved( bool saved )
			{
				m_Saved = saved;
			}
		}

		/// <summary>
		/// Entries ordered oldest first.
		/// </summary>
		private ArrayList m_UndoStack = new ArrayList();
		private Int32 m_UndoIndex;
		/// <summary>
		/// -1 means no save point and -2 means the saved state is no longer reachable.
		/// </summary>
		private Int32 m_SaveIndex = -1;
		/// <summary>
		/// Set while the top entry is the live state pushed by the first undo.
		/// </summary>
		private bool m_LastIsRedo;
		private Int32 m_MaxIndex;
	}
}

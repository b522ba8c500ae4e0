/*
 * Tracks one pending texture update, holding a bitmap, a view channel count and a counter where -1
 * means inactive. The data constructor starts the counter at 0, Update advances it, and Complete
 * resets it to -1 and releases the bitmap.
 */
using System;

using libimage.Managed;

namespace Alronor
{
	public class ImageRenderingTextureUpdate : IDisposable
	{
		#region Variables

		private GeBitmap m_Bitmap;
		/// <summary>
		/// When true, Dispose also disposes the bitmap; otherwise it only drops the reference.
		/// </summary>
		private bool m_DiscardBitmap;
		/// <summary>
		/// Stays -1 after the parameterless constructor, so IsActive reports false.
		/// </summary>
		private int m_UpdateIndex = -1;
		private int m_ViewChannels;

		#endregion Variables

		#region Methods

		public ImageRenderingTextureUpdate ()
		{
		}

		public ImageRenderingTextureUpdate (GeBitmap bitmap, bool canDispose, int viewChannels)
		{
			m_Bitmap = bitmap;
			m_DiscardBitmap = canDispose;
			m_ViewChannels = viewChannels;
			m_UpdateIndex = 0;
		}

		~ImageRenderingTextureUpdate ()
		{
			Dispose();
		}

		public bool IsActive ()
		{
			return m_UpdateIndex != -1;
		}

		public void Complete ()
		{
			m_UpdateIndex = -1;
			Dispose();
		}

		public void Dispose ()
		{
			if (m_DiscardBitmap && m_Bitmap != null) {
				m_Bitmap.Dispose();
			}
			m_Bitmap = null;
			GC.SuppressFinalize(this);
		}

		public void Update ()
		{
			m_UpdateIndex++;
		}

		#endregion Methods

		#region Properties

		public GeBitmap Bitmap {
			get { return m_Bitmap; }
		}

		public int ViewChannels {
			get { return m_ViewChannels; }
		}

		public int UpdateIndex {
			get { return m_UpdateIndex; }
		}

		#endregion Properties
	}
}

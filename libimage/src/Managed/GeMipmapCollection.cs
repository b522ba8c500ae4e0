/*
 * Wraps a pointer to a native mipmap collection and passes calls through to Module1. Mipmap and
 * Bitmap return wrappers that borrow the collection's own native objects. Dispose destroys and
 * deletes the collection and then clears the pointer.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using libimage.Managed;

namespace libimage.Managed
{
	public class GeMipmapCollection : IDisposable
	{
		private unsafe libimage.GeMipmapCollection* m_pParent;

		/// <summary>
		/// Numbered from 0. The values are plain ints and nothing in this class reads them.
		/// </summary>
		public enum GeCollectionType : int
		{
			COLLECTION_CUBE_FACES = 0,
			COLLECTION_VOLUME_LEVELS = 1,
			COLLECTION_GENERIC = 2,
			COLLECTION_UNKNOWN = 3,
		}

		/// <summary>
		/// Does the same work as Dispose(true), which repeats these steps inline instead of calling
		/// this method.
		/// </summary>
		private unsafe void ReleaseNative()
		{
			libimage.GeMipmapCollection* parent = m_pParent;
			if (parent != null)
			{
				Module1.Destroy(parent);
				Module1.delete(parent);
				m_pParent = null;
			}
		}

		private void DisposeFromFinalizer()
		{
			Dispose();
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool Create(int numMipMaps, GeBitmap.GePixelFormat format, int bitsPerPixel, int width, int height, uint redMask, uint greenMask, uint blueMask, uint alphaMask)
		{
			return Module1.Create(m_pParent, numMipMaps, unchecked ((libimage.GeBitmap.GePixelFormat)format), bitsPerPixel, width, height, redMask, greenMask, blueMask, alphaMask);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool Load(string fileName)
		{
			char* fileNamePtr = (char*)(void*)System.Runtime.InteropServices.Marshal.StringToHGlobalUni(fileName);
			bool result = Module1.Load(m_pParent, fileNamePtr);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(new IntPtr(fileNamePtr));
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool Save(string fileName)
		{
			char* fileNamePtr = (char*)(void*)System.Runtime.InteropServices.Marshal.StringToHGlobalUni(fileName);
			// Always writes DDS. Unlike GeMipmap.Save, no quality is passed.
			bool result = Module1.Save(m_pParent, fileNamePtr, libimage.GeBitmap.GeFileFormat.FILE_FORMAT_DDS);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(new IntPtr(fileNamePtr));
			return result;
		}

		unsafe public int NumMipmaps()
		{
			return Module1.NumMipmaps(m_pParent);
		}

		unsafe public GeMipmap Mipmap(int index)
		{
			// Built with the pointer constructor, so disposing the result leaves the collection's
			// mipmap in place.
			return new GeMipmap(Module1.Mipmap(m_pParent, index));
		}

		unsafe public void Add(GeMipmap mipmap)
		{
			// Passes the native pointer of mipmap.
			Module1.Add(m_pParent, mipmap.Parent());
		}

		unsafe public GeBitmap Bitmap()
		{
			// Returns level 0's first bitmap, through a temporary wrapper that is never disposed
			// and owns nothing.
			return new GeMipmap(Module1.Mipmap(m_pParent, 0)).Bitmap();
		}

		protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				libimage.GeMipmapCollection* parent = m_pParent;
				if (parent != null)
				{
					Module1.Destroy(parent);
					Module1.delete(parent);
					m_pParent = null;
				}
			}
			else
			{
				DisposeFromFinalizer();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}

/*
 * Wraps a pointer to a native mipmap and passes each call through to the matching Module1
 * function. A wrapper built from a bitmap allocates the native object and owns it. A wrapper built
 * from an existing pointer only borrows it. Load and Save copy the file name into an unmanaged
 * UTF-16 buffer and free it after the native call. Dispose destroys and deletes the native object
 * only when the wrapper owns it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace libimage.Managed
{
	public class GeMipmap : IDisposable
	{
		/// <summary>
		/// The native mipmap that every call acts on. It is either allocated in the bitmap
		/// constructor or handed in by the caller.
		/// </summary>
		private unsafe libimage.GeMipmap* m_pParent;
		/// <summary>
		/// True only when this wrapper allocated m_pParent and must destroy it. ReleaseNative reads
		/// this flag.
		/// </summary>
		private bool m_Managed;

		/// <summary>
		/// Borrows an existing native mipmap, for example one returned by
		/// GeMipmapCollection.Mipmap. m_Managed is false, so disposing this wrapper leaves the
		/// native object alive.
		/// </summary>
		unsafe public GeMipmap(libimage.GeMipmap* pParent)
		{
			m_pParent = pParent;
			m_Managed = false;
		}

		/// <summary>
		/// A new native mipmap, owned by this wrapper, whose chain is made from a copy of the
		/// bitmap down to minSize (-1: the bitmap only).
		/// </summary>
		unsafe public GeMipmap(GeBitmap bitmap, int minSize)
		{
			// Raw memory of the struct's size. m_Count and m_Levels are set to an empty state
			// before Create reads the object.
			m_pParent = (libimage.GeMipmap*)Module1.Allocate((uint)sizeof(libimage.GeMipmap));
			m_pParent->m_Count = 0;
			m_pParent->m_Levels = null;
			m_Managed = true;
			Create(bitmap, minSize);
		}

		/// <summary>
		/// Module1.Destroy runs before delete. The pointer is then cleared, so a second call frees
		/// nothing.
		/// </summary>
		unsafe private void ReleaseNative()
		{
			// Borrowed pointers skip this block. The flag is cleared in both cases, so later calls
			// do nothing.
			if (m_Managed)
			{
				libimage.GeMipmap* parent = m_pParent;
				if (parent != null)
				{
					Module1.Destroy(parent);
					Module1.delete(parent);
					m_pParent = null;
				}
			}
			m_Managed = false;
		}

		private void DisposeFromFinalizer()
		{
			Dispose();
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool Create(GeBitmap bitmap, int minSize)
		{
			// Uses the native bitmap behind the managed GeBitmap. The result is the native
			// function's success flag.
			return Module1.Create(m_pParent, bitmap.Parent(), minSize);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool Create(int numBitmaps, GeBitmap.GePixelFormat format, int bitsPerPixel, int width, int height, uint redMask, uint greenMask, uint blueMask, uint alphaMask)
		{
			// The managed enum is cast to the native enum by its number, so the two enums must
			// keep the same values.
			return Module1.Create(m_pParent, numBitmaps, unchecked ((libimage.GeBitmap.GePixelFormat)format), bitsPerPixel, width, height, redMask, greenMask, blueMask, alphaMask);
		}

		unsafe public void CreateMipmaps(int minSize)
		{
			Module1.CreateMipmaps(m_pParent, minSize);
		}

		unsafe public void DestroyChildren()
		{
			Module1.DestroyChildren(m_pParent);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool Load(string fileName)
		{
			// The buffer is freed only after Module1.Load returns, so the native side must not
			// keep the pointer.
			char* fileNamePtr = (char*)(void*)System.Runtime.InteropServices.Marshal.StringToHGlobalUni(fileName);
			bool result = Module1.Load(m_pParent, fileNamePtr);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(new IntPtr(fileNamePtr));
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool Save(string fileName, float quality)
		{
			char* fileNamePtr = (char*)(void*)System.Runtime.InteropServices.Marshal.StringToHGlobalUni(fileName);
			// Always writes the DDS format, whatever extension fileName has.
			bool result = Module1.Save(m_pParent, fileNamePtr, quality, libimage.GeBitmap.GeFileFormat.FILE_FORMAT_DDS);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(new IntPtr(fileNamePtr));
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool Save(string fileName)
		{
			char* fileNamePtr = (char*)(void*)System.Runtime.InteropServices.Marshal.StringToHGlobalUni(fileName);
			// Same as the two-argument Save, with a fixed quality of 1.
			bool result = Module1.Save(m_pParent, fileNamePtr, 1f, libimage.GeBitmap.GeFileFormat.FILE_FORMAT_DDS);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(new IntPtr(fileNamePtr));
			return result;
		}

		unsafe public int NumBitmaps()
		{
			return Module1.NumBitmaps(m_pParent);
		}

		unsafe public GeBitmap Bitmap()
		{
			// Wraps the native bitmap pointer in a new GeBitmap on each call.
			return new GeBitmap(Module1.Bitmap(m_pParent));
		}

		unsafe public GeBitmap Bitmap(int index)
		{
			return new GeBitmap(Module1.Bitmap(m_pParent, index));
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool Resize(int width, int height, GeBitmap.GeResizeMethod method, int minSize)
		{
			return Module1.Resize(m_pParent, width, height, unchecked ((libimage.GeBitmap.GeResizeMethod)method), minSize);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool Resize(int width, int height, GeBitmap.GeResizeMethod method)
		{
			// Uses a fixed minSize of 1.
			return Module1.Resize(m_pParent, width, height, unchecked ((libimage.GeBitmap.GeResizeMethod)method), 1);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool Resize(int width, int height)
		{
			// Uses the native resize method with value 0 and a minSize of 1.
			return Module1.Resize(m_pParent, width, height, default(libimage.GeBitmap.GeResizeMethod), 1);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool Convert(GeBitmap.GeConversionQuality quality, GeBitmap.GePixelFormat pixelFormat, uint bitsPerPixel, uint redMask, uint greenMask, uint blueMask, uint alphaMask)
		{
			return Module1.Convert(m_pParent, unchecked ((libimage.GeBitmap.GeConversionQuality)quality), unchecked ((libimage.GeBitmap.GePixelFormat)pixelFormat), bitsPerPixel, redMask, greenMask, blueMask, alphaMask);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool Convert(GeBitmap.GeConversionQuality quality, GeBitmap.GePixelFormat pixelFormat, uint bitsPerPixel)
		{
			// Passes uint.MaxValue for all four masks.
			return Module1.Convert(m_pParent, unchecked ((libimage.GeBitmap.GeConversionQuality)quality), unchecked ((libimage.GeBitmap.GePixelFormat)pixelFormat), bitsPerPixel, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool Convert(GeBitmap.GeConversionQuality quality, GeBitmap.GePixelFormat pixelFormat)
		{
			// Passes uint.MaxValue for bitsPerPixel and for all four masks.
			return Module1.Convert(m_pParent, unchecked ((libimage.GeBitmap.GeConversionQuality)quality), unchecked ((libimage.GeBitmap.GePixelFormat)pixelFormat), uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue);
		}

		unsafe public libimage.GeMipmap* Parent()
		{
			return m_pParent;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Dispose(false) goes through DisposeFromFinalizer back to Dispose(). That ends in
			// Dispose(true), so both paths release the native object the same way.
			if (disposing)
				ReleaseNative();
			else
				DisposeFromFinalizer();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}

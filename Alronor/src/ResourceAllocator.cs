using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Alronor
{
	/// <summary>
	/// Derived classes supply Allocate and Destroy; both lists change only under the writer lock.
	/// </summary>
	public class ResourceAllocator : IDisposable
	{
		// Implement thread safe queue.
		private System.Collections.ArrayList m_FreeList = new System.Collections.ArrayList();
		private System.Collections.ArrayList m_UsedList = new System.Collections.ArrayList();
		private System.Threading.ReaderWriterLock m_QueueLock = new System.Threading.ReaderWriterLock();

		public void Reserve(int numObjects)
		{
			// Acquire the lock.
			m_QueueLock.AcquireWriterLock(System.Threading.Timeout.Infinite);

			// Only the shortfall is allocated: asking for 10 with 4 free creates 6. If enough are
			// already free, the count goes negative and nothing is created.
			numObjects -= m_FreeList.Count;
			for (int n = 0; n < numObjects; n++)
			{
				m_FreeList.Add(Allocate());
			}

			// Release the lock.
			m_QueueLock.ReleaseWriterLock();
		}

		~ResourceAllocator()
		{
			Dispose();
		}

		public void Dispose()
		{
			// Acquire the lock.
			m_QueueLock.AcquireWriterLock(System.Threading.Timeout.Infinite);

			foreach( object obj in m_FreeList)
			{
				Destroy(obj);
			}

			m_FreeList.Clear();

			foreach( object obj in m_UsedList)
			{
				Destroy(obj);
			}

			m_UsedList.Clear();

			// Release the lock.
			m_QueueLock.ReleaseWriterLock();

			GC.SuppressFinalize(this);
		}

		public void ReclaimMemory()
		{
			// Acquire the lock.
			m_QueueLock.AcquireWriterLock(System.Threading.Timeout.Infinite);

			// Only idle resources are destroyed; those in use stay tracked.
			foreach( object obj in m_FreeList)
			{
				Destroy(obj);
			}

			m_FreeList.Clear();

			// Release the lock.
			m_QueueLock.ReleaseWriterLock();		
		}

		public virtual object Allocate()
		{
			return null;
		}

		public virtual void Destroy(object resource)
		{
		}

		public object GetResource()
		{	
			// Acquire the lock.
			m_QueueLock.AcquireWriterLock(System.Threading.Timeout.Infinite);

			// An empty free list grows by one eighth of the in-use count, at least 10. With 200 in
			// use it adds 25; with 40 in use it adds 10.
			if( m_FreeList.Count == 0 )
			{
				// Compute how many new buffers we will create.
				int numBuffers = m_UsedList.Count >> 3;
				numBuffers = Math.Max( numBuffers, 10 );

				// Create those buffers.
				for (int n = 0; n < numBuffers; n++)
				{
					m_FreeList.Add(Allocate());
				}
			}

			// Retrieve an object.
			object obj = m_FreeList[m_FreeList.Count-1];
			
			// Remove object from free list.
			m_FreeList.RemoveAt(m_FreeList.Count-1);

			// Add it to used list.
			m_UsedList.Add(obj);

			// Release the lock.
			m_QueueLock.ReleaseWriterLock();

			// Return object.
			return obj;
		}

		public void FreeResource(object resource)
		{
			// Make sure that it is a valid resource.
			if( resource != null )
			{
				// Acquire the lock.
				m_QueueLock.AcquireWriterLock(System.Threading.Timeout.Infinite);

				// Remove it from used list.
				for( int n=0; n < m_UsedList.Count; n++)
				{
					// Matches by reference and removes only the first occurrence.
					if( m_UsedList[n] == resource )
					{
						m_UsedList.RemoveAt(n);
						break;
					}
				}

				// Add it to free list.
				m_FreeList.Add(resource);

				// Release the lock.
				m_QueueLock.ReleaseWriterLock();
			}
		}

		public int Used
		{
			get
			{
				return m_UsedList.Count;
			}
		}

		public int Free
		{
			get
			{
				return m_FreeList.Count;
			}
		}
	}

	public class VertexBufferArray : IDisposable
	{
		private int m_Index;

		System.Collections.ArrayList m_Buffers = new System.Collections.ArrayList();

		int m_Max = 256;
		
		public VertexBufferArray( int max, System.Type vertexType, VertexFormats vertexFormat, int numVertices, Device device)
		{
			m_Max = max;

			// All buffers are created up front; a max of zero or less leaves the array empty.
			for( int n = 0; n < m_Max; n++ ) 
				m_Buffers.Add(new VertexBuffer(vertexType, numVertices, device, Usage.WriteOnly | Usage.Dynamic, vertexFormat, Pool.Default));
		}

		~VertexBufferArray()
		{
			Dispose();
		}

		public void Dispose()
		{
			for( int n = 0; n < m_Buffers.Count; n++ ) 
				(m_Buffers[n] as VertexBuffer).Dispose();

			m_Buffers.Clear();

			GC.SuppressFinalize(this);
		}

		public VertexBuffer NextVertexBuffer()
		{
			if( m_Buffers.Count > 0 )
			{
				VertexBuffer buffer =  (m_Buffers[m_Index++] as VertexBuffer);

				// Wraps back to the first buffer, so with 256 buffers the 257th call returns the
				// first again.
				if( m_Index == m_Buffers.Count )
					m_Index = 0;

				return buffer;
			}

			return null;
		}

		public bool IsEmpty
		{
			get
			{
				return (m_Buffers.Count == 0);
			}
		}
	}
}

using System.Drawing.Imaging;

namespace libimage.Managed
{
	/// <summary>
	/// Has no fields, so an instance carries no state.
	/// </summary>
	public class MachineInformation
	{
		/// <summary>
		/// The machine's physical memory in megabytes: MemTotal of /proc/meminfo where there is
		/// one, else GlobalMemoryStatusEx.
		/// </summary>
		public uint PhysicalMemory()
		{
			if (System.IO.File.Exists("/proc/meminfo"))
			{
				foreach (string line in System.IO.File.ReadAllLines("/proc/meminfo"))
				{
					if (line.StartsWith("MemTotal:"))
						return (uint)(ulong.Parse(line.Substring(9).Trim().Split(' ')[0]) / 1024);
				}
			}
			MemoryStatus status = new MemoryStatus();
			status.m_Length = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(MemoryStatus));
			return GlobalMemoryStatusEx(ref status) ? (uint)(status.m_TotalPhysical >> 20) : 0;
		}

		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
		private struct MemoryStatus
		{
			public uint m_Length;
			public uint m_MemoryLoad;
			public ulong m_TotalPhysical;
			public ulong m_AvailablePhysical;
			public ulong m_TotalPageFile;
			public ulong m_AvailablePageFile;
			public ulong m_TotalVirtual;
			public ulong m_AvailableVirtual;
			public ulong m_AvailableExtendedVirtual;
		}

		[System.Runtime.InteropServices.DllImport("kernel32.dll")]
		private static extern bool GlobalMemoryStatusEx(ref MemoryStatus status);
	}
}

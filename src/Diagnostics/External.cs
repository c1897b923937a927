/*
 * Exposes the Win32 CreateFile and WriteFile functions of kernel32 to code in this assembly
 * through P/Invoke. The class holds no state.
 */
namespace CALBETO.Visual.Components.Util.Diagnostics
{
	using System;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Threading;

	
	internal static class External
	{
		/// <summary>
		/// SetLastError lets a caller read the Win32 error with Marshal.GetLastWin32Error after a
		/// failed call. The .NET file enums are passed as 32-bit unsigned values.
		/// </summary>
		[DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern nint CreateFile(
			string lpFileName,
			[MarshalAs(UnmanagedType.U4)] FileAccess dwDesiredAccess,
			[MarshalAs(UnmanagedType.U4)] FileShare dwShareMode,
			uint lpSecurityAttributes,
			[MarshalAs(UnmanagedType.U4)] FileMode dwCreationDisposition,
			[MarshalAs(UnmanagedType.U4)] FileAttributes dwFlagsAndAttributes,
			nint hTemplateFile);

		/// <summary>
		/// The buffer is a raw pointer, so it must point at memory that stays valid for the whole
		/// write.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern Boolean WriteFile(
		   nint hFile,                     // handle to file
		   nint lpBuffer,   // data buffer
		   uint nNumberOfBytesToWrite,        // number of bytes to write
		   ref uint lpNumberOfBytesWritten,      // number of bytes written
		   [In] ref NativeOverlapped lpOverlapped        // overlapped buffer
	   );
	}
}

/*
 * Wraps the Win32 serial-port and file functions so that callers use one set of internal methods
 * on both desktop Windows, through kernel32, and Windows CE, through coredll. The Platform
 * property detects the platform on first access by calling a CE-only import and caches the answer
 * in a static field. Each wrapper reads Platform, passes its arguments unchanged to the matching
 * import, and turns the native nonzero-for-success int into a bool. After a false result, callers
 * read the error code through GetLastError. EV_ALL stays zero until SetEV_ALL fills it.
 */
using System;
using System.Runtime.InteropServices;

namespace V24NET
{
	//platform for the link
	internal enum Platform 
	{
		/// <summary>
		/// None means the platform has not been detected yet, and the Platform getter takes it as
		/// the signal to run its probe.
		/// </summary>
		None,
		WinXP,
		WinCE
	}

	//Win32 native class
	internal class Win32
	{
		//platform dependent constants
		internal static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

		/// <summary>
		/// Cached detection result, shared by every wrapper call. It holds None only until the
		/// first read of Platform.
		/// </summary>
		private static Platform m_platform = Platform.None;
		/// <summary>
		/// A static field rather than a constant, because its value depends on the platform that is
		/// detected at run time. It reads as zero until SetEV_ALL runs.
		/// </summary>
		internal static int EV_ALL = 0;


		//Win32 native constants
		internal const int GENERIC_READ			= unchecked((int)0x80000000);
		/// <summary>
		/// The access flags are ORed together for dwDesiredAccess. The unchecked casts keep the
		/// high-bit DWORD values as negative ints with the same bits.
		/// </summary>
		internal const int GENERIC_WRITE		= unchecked((int)0x40000000);	
		/// <summary>
		/// 0xffffffff cast unchecked gives -1 as an int, which carries the same 32 bits as the
		/// native all-ones DWORD.
		/// </summary>
		internal const int MAXDWORD				= unchecked((int)0xffffffff);

		internal const int OPEN_EXISTING		= 3;
		internal const int FILE_ATTRIBUTE_NORMAL= 0x00000080;
		/// <summary>
		/// With this flag the handle works asynchronously, so ReadFile, WriteFile and WaitCommEvent
		/// need an OVERLAPPED pointer, and their results come later through GetOverlappedResult.
		/// </summary>
		internal const int FILE_FLAG_OVERLAPPED = 0x40000000;
	
		//Win32 Error codes
		internal const int ERROR_SUCCESS			= 0;
		internal const int ERROR_BROKEN_PIPE		= 0x6D;
		internal const int ERROR_NO_DATA			= 0xE8;
		internal const int ERROR_HANDLE_EOF			= 0x26;
		/// <summary>
		/// After a false return on an overlapped handle, this code means the operation was started
		/// but has not finished yet, so it is not a real failure.
		/// </summary>
		internal const int ERROR_IO_PENDING			= 997;
		internal const int ERROR_FILE_NOT_FOUND		= 2;
		internal const int ERROR_PATH_NOT_FOUND		= 3;
		internal const int ERROR_ACCESS_DENIED		= 5;
		internal const int ERROR_INVALID_HANDLE		= 6;
		internal const int ERROR_SHARING_VIOLATION	= 32;
		internal const int ERROR_FILE_EXISTS		= 80;
		internal const int ERROR_INVALID_PARAMETER	= 87;
		internal const int ERROR_FILENAME_EXCED_RANGE=206;
		internal const int ERROR_DEV_NOT_EXIST		= 55;
		internal const int ERROR_NO_MORE_ITEMS		= 259;

		/// <summary>
		/// These are the values of the two-bit DTR and RTS control fields in the DCB. Shifted into
		/// place they match DTCflags: DTR 2&lt;&lt;4 = 0x20 (fDtrControlHandshake) and RTS
		/// 3&lt;&lt;12 = 0x3000 (fRtsControlToggle).
		/// </summary>
		internal const int DTR_CONTROL_DISABLE		= 0;
		internal const int DTR_CONTROL_ENABLE		= 1;
		internal const int DTR_CONTROL_HANDSHAKE	= 2;
		internal const int RTS_CONTROL_DISABLE		= 0;
		internal const int RTS_CONTROL_ENABLE		= 1;
		internal const int RTS_CONTROL_HANDSHAKE	= 2;
		internal const int RTS_CONTROL_TOGGLE		= 3;

		/// <summary>
		/// Bits of the status that GetCommModemStatus fills. Test each one with &amp;: for example,
		/// a status of 0x30 means CTS and DSR are both on.
		/// </summary>
		internal const int MS_CTS_ON				= 0x0010;
		internal const int MS_DSR_ON				= 0x0020;
		internal const int MS_RING_ON				= 0x0040;
		internal const int MS_RLSD_ON				= 0x0080;

		/// <summary>
		/// Function codes for EscapeCommFunction. These are plain values, not bits, so pass one per
		/// call.
		/// </summary>
		internal const int SETXOFF					= 1;
		internal const int SETXON					= 2;
		internal const int SETRTS					= 3;
		internal const int CLRRTS					= 4;
		internal const int SETDTR					= 5;
		internal const int CLRDTR					= 6;
		internal const int RESETDEV					= 7;
		internal const int SETBREAK					= 8;
		internal const int CLRBREAK					= 9;
		internal const int SETIR					= 10;
		internal const int CLRIR					= 11;

        /// <summary>
        /// Flags for PurgeComm. OR them together, so 0x000C clears both the transmit and the
        /// receive buffer.
        /// </summary>
        internal const int PURGE_TXCLEAR				= 0x0004;
        internal const int PURGE_RXCLEAR				= 0x0008;

		/// <summary>
		/// Event bits for SetCommMask and WaitCommEvent. SetEV_ALL combines some of them into
		/// EV_ALL.
		/// </summary>
		internal const int EV_RXCHAR				= 0x0001;
		internal const int EV_RXFLAG				= 0x0002;
		internal const int EV_TXEMPTY				= 0x0004;
		internal const int EV_CTS					= 0x0008;
		internal const int EV_DSR					= 0x0010;
		internal const int EV_RLSD					= 0x0020;
		internal const int EV_BREAK					= 0x0040;
		internal const int EV_ERR					= 0x0080;
		internal const int EV_RING					= 0x0100;
		internal const int EV_PERR					= 0x0200;
		internal const int EV_RX80FULL				= 0x0400;
		internal const int EV_EVENT1				= 0x0800;
		internal const int EV_EVENT2				= 0x1000;
		internal const int EV_POWER					= 0x2000;

		//structures
		[StructLayout(LayoutKind.Sequential)]
		internal struct COMMTIMEOUTS 
		{
			/// <summary>
			/// All values are in milliseconds. The int fields have the same size as the native
			/// DWORDs, and the sequential layout keeps the native field order.
			/// </summary>
			public int ReadIntervalTimeout;
			public int ReadTotalTimeoutMultiplier;
			public int ReadTotalTimeoutConstant;
			public int WriteTotalTimeoutMultiplier;
			public int WriteTotalTimeoutConstant;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct DCB 
		{
			/// <summary>
			/// Per the Win32 API, DCBlength is meant to hold the size of the structure. Flags packs
			/// the native bit fields, whose values are given in DTCflags.
			/// </summary>
			public uint DCBlength;
			public uint BaudRate;
			public uint Flags;
			public ushort wReserved;
			public ushort XonLim;
			public ushort XoffLim;
			public byte ByteSize;
			/// <summary>
			/// Parity and StopBits use the same numbering as the public Parity enum (No=0 to
			/// Space=4) and StopBits enum (One=0 to Two=2), so their values can be cast straight
			/// across.
			/// </summary>
			public byte Parity;
			public byte StopBits;
			public byte XonChar;
			public byte XoffChar;
			public byte ErrorChar;
			public byte EofChar;
			public byte EvtChar;
			public ushort wReserved1;
		}

		/// <summary>
		/// The bits of DCB.Flags; cast to uint when combining them. Toggle (0x3000) sets both RTS
		/// bits, so (Flags &amp; fRtsControlEnable) is also nonzero for toggle. Compare Flags &amp;
		/// 0x3000 as a whole field instead.
		/// </summary>
		[Flags]
		internal enum DTCflags : int
		{
			fBinary				= 1,
			fParity				= 2,
			fOutxCtsFlow		= 4,
			fOutxDsrFlow		= 8,
			fDtrControlEnable	= 0x10,
			fDtrControlHandshake=0x20,
			fDsrSensitivity		= 0x40,
			fTXContinueOnXoff	= 0x80,
			fOutX				= 0x100,
			fInX				= 0x200,
			fErrorChar			= 0x400,
			fNull				= 0x800,
			fRtsControlEnable	= 0x1000,
			fRtsControlHandshake= 0x2000,
			fRtsControlToggle	= 0x3000,
			fAbortOnError		= 0x4000
		}

		/// <summary>
		/// Internal and InternalHigh are pointer-sized, as in the native OVERLAPPED, so the layout
		/// matches in 32-bit and 64-bit processes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct OVERLAPPED
		{
			public IntPtr Internal;
			public IntPtr InternalHigh;
			public int Offset;
			public int OffsetHigh;
			/// <summary>
			/// The pointer-taking wrappers pass this struct by address, and the native side may
			/// write to it after the call returns, so it must keep the same address until the
			/// operation completes.
			/// </summary>
			public IntPtr hEvent;
		}

		//sets the EV_ALL event mask for the current platform
		internal static void SetEV_ALL()
		{
			// Reading Platform here may trigger the detection probe. Only CE adds EV_POWER to the
			// mask.
			if( Win32.Platform == Platform.WinCE )
				Win32.EV_ALL = EV_RXCHAR | EV_RING | EV_CTS | EV_DSR | EV_RLSD | EV_POWER;
			else
				Win32.EV_ALL = EV_RXCHAR | EV_RING | EV_CTS | EV_DSR | EV_RLSD;
		}	

		/// <summary>
		/// Detects the platform lazily and returns the cached result on later reads.
		/// </summary>
		internal static Platform Platform
		{
			get
			{
				if( m_platform == Platform.None )
				{
					try
					{
						// This export lives only in coredll. On desktop Windows the call throws,
						// and the catch records WinXP. If the call returns, the process is on CE.
						GetTickCountCE();
					}
					catch( Exception )
					{
						m_platform = Platform.WinXP;
						return m_platform;
					}
					m_platform = Platform.WinCE;
					return m_platform;
				}

				return m_platform;          
			}
		}
		
		//mapping of native functions
		[DllImport("coredll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="CreateFile")]
		static extern IntPtr CreateFileCE(
			string lpFileName,
			int dwDesiredAccess,
			int dwShareMode,
			IntPtr securityAttrs,
			int dwCreationDisposition,
			int dwFlagsAndAttributes,
			IntPtr hTemplateFile);

		/// <summary>
		/// CharSet.Auto marshals the file name as Unicode on NT-family Windows. The CE import fixes
		/// Unicode explicitly.
		/// </summary>
		[DllImport("kernel32", SetLastError=true, CharSet=CharSet.Auto, EntryPoint="CreateFile")]
		static extern IntPtr CreateFileXP(
			string lpFileName,
			int dwDesiredAccess,
			int dwShareMode,
			IntPtr securityAttrs,
			int dwCreationDisposition,
			int dwFlagsAndAttributes,
			IntPtr hTemplateFile);

		[DllImport("coredll", SetLastError=true, EntryPoint="CloseHandle")]
		static extern int CloseHandleCE(IntPtr handle);

		[DllImport("kernel32", SetLastError=true, EntryPoint="CloseHandle")]
		static extern int CloseHandleXP(IntPtr handle);

		[DllImport("coredll", SetLastError=true, EntryPoint="GetCommState")]
		static extern unsafe int GetCommStateCE(IntPtr handle, DCB* dcb);

		[DllImport("kernel32", SetLastError=true, EntryPoint="GetCommState")]
		static extern unsafe int GetCommStateXP(IntPtr handle, DCB* dcb);

		[DllImport("coredll", SetLastError=true, EntryPoint="SetCommState")]
		static extern unsafe int SetCommStateCE(IntPtr handle, DCB* dcb);

		[DllImport("kernel32", SetLastError=true, EntryPoint="SetCommState")]
		static extern unsafe int SetCommStateXP(IntPtr handle, DCB* dcb);

		[DllImport("coredll", SetLastError=true, EntryPoint="GetCommTimeouts")]
		static extern unsafe int GetCommTimeoutsCE(IntPtr handle, COMMTIMEOUTS *c);

		[DllImport("kernel32", SetLastError=true, EntryPoint="GetCommTimeouts")]
		static extern unsafe int GetCommTimeoutsXP(IntPtr handle, COMMTIMEOUTS *c);

		[DllImport("coredll", SetLastError=true, EntryPoint="SetCommTimeouts")]
		static extern unsafe int SetCommTimeoutsCE(IntPtr handle, COMMTIMEOUTS *c);

		[DllImport("kernel32", SetLastError=true, EntryPoint="SetCommTimeouts")]
		static extern unsafe int SetCommTimeoutsXP(IntPtr handle, COMMTIMEOUTS *c);

		[DllImport("coredll", SetLastError=true, EntryPoint="GetCommModemStatus")]
		static extern int GetCommModemStatusCE(IntPtr handle, ref int status);

		[DllImport("kernel32", SetLastError=true, EntryPoint="GetCommModemStatus")]
		static extern int GetCommModemStatusXP(IntPtr handle, ref int status);

		[DllImport("coredll", SetLastError=true, EntryPoint="EscapeCommFunction")]
		static extern int EscapeCommFunctionCE(IntPtr handle, int status);

		[DllImport("kernel32", SetLastError=true, EntryPoint="EscapeCommFunction")]
		static extern int EscapeCommFunctionXP(IntPtr handle, int status);

		[DllImport("coredll", SetLastError=true, EntryPoint="ReadFile")]
		static extern unsafe int ReadFileCE(IntPtr handle, byte* bytes,
			int numBytesToRead, ref int numBytesRead, OVERLAPPED* overlapped);

		[DllImport("kernel32", SetLastError=true, EntryPoint="ReadFile")]
		static extern unsafe int ReadFileXP(IntPtr handle, byte* bytes,
			int numBytesToRead, ref int numBytesRead, OVERLAPPED* overlapped);

		[DllImport("coredll", SetLastError=true, EntryPoint="WriteFile")]
		static extern unsafe int WriteFileCE(IntPtr handle, byte* bytes,
			int numBytesToWrite, ref int numBytesWritten, OVERLAPPED* overlapped);

		[DllImport("kernel32", SetLastError=true, EntryPoint="WriteFile")]
		static extern unsafe int WriteFileXP(IntPtr handle, byte* bytes,
			int numBytesToWrite, ref int numBytesWritten, OVERLAPPED* overlapped);

		[DllImport("coredll", SetLastError=true, EntryPoint="PurgeComm")]
		static extern int PurgeCommCE(IntPtr handle, int flags);

		[DllImport("kernel32", SetLastError=true, EntryPoint="PurgeComm")]
		static extern int PurgeCommXP(IntPtr handle, int flags);

		[DllImport("coredll", SetLastError=true, EntryPoint="SetCommMask")]
		static extern int SetCommMaskCE(IntPtr handle, int dwEvtMask);

		[DllImport("kernel32", SetLastError=true, EntryPoint="SetCommMask")]
		static extern int SetCommMaskXP(IntPtr handle, int dwEvtMask);

		[DllImport("coredll", SetLastError=true, EntryPoint="WaitCommEvent")]
		static extern unsafe int WaitCommEventCE(IntPtr handle, ref int lpEvtMask, OVERLAPPED* lpOverlapped);

		[DllImport("kernel32", SetLastError=true, EntryPoint="WaitCommEvent")]
		static extern unsafe int WaitCommEventXP(IntPtr handle, ref int lpEvtMask, OVERLAPPED* lpOverlapped);

		[DllImport("kernel32", SetLastError=true, EntryPoint="GetOverlappedResult")]
		static extern unsafe int GetOverlappedResultXP(IntPtr handle, OVERLAPPED* overlapped, ref int bytesTransfered, int Wait);

		/// <summary>
		/// Used only as the platform probe in the Platform getter. It has no SetLastError, since
		/// its result is never checked.
		/// </summary>
		[DllImport("coredll", EntryPoint="GetTickCount")]
		static extern int GetTickCountCE();

		[DllImport("oleaut32.dll")]
		internal static extern int SysFreeString(IntPtr bstr);
		

		///
		/// Simple c# wrapper for native function call, all arguments are identical
		/// to the native call. This way we can map the native c# functions
		/// conditionally to the last error method
		///

		//CreateFile
		internal static IntPtr CreateFile(
			string lpFileName,
			int dwDesiredAccess,
			int dwShareMode,
			IntPtr securityAttrs,
			int dwCreationDisposition,
			int dwFlagsAndAttributes,
			IntPtr hTemplateFile)
		{
			// On failure this returns INVALID_HANDLE_VALUE (-1), not zero, so compare the result
			// with that field rather than with IntPtr.Zero.
			if( Win32.Platform == Platform.WinCE )
				return CreateFileCE(lpFileName, dwDesiredAccess, 
					dwShareMode, securityAttrs, dwCreationDisposition,
					dwFlagsAndAttributes, hTemplateFile);
			else
				return CreateFileXP(lpFileName, dwDesiredAccess, 
					dwShareMode, securityAttrs, dwCreationDisposition,
					dwFlagsAndAttributes, hTemplateFile);
		}

		//CloseHandle
		internal static bool CloseHandle(IntPtr handle)
		{
			// A native BOOL of zero means failure. The error code is then available through
			// GetLastError, because every import that reports errors sets SetLastError=true.
			if( Win32.Platform == Platform.WinCE )
				return CloseHandleCE(handle) == 0 ? false: true;
			else
				return CloseHandleXP(handle) == 0 ? false: true;
		}

		//GetCommState
		internal static unsafe bool GetCommState(IntPtr handle, DCB* dcb)
		{
			// The caller supplies the DCB pointer, for example the address of a local struct, from
			// an unsafe context. The native call fills it in place.
			if( Win32.Platform == Platform.WinCE )
				return (GetCommStateCE(handle, dcb) == 0) ? false: true;
			else
				return (GetCommStateXP(handle, dcb) == 0) ? false: true;
		}
		
		//SetCommState
		internal static unsafe bool SetCommState(IntPtr handle, DCB* dcb)
		{
			if( Win32.Platform == Platform.WinCE )
				return (SetCommStateCE(handle, dcb) == 0) ? false: true;
			else
				return (SetCommStateXP(handle, dcb) == 0) ? false: true;
		}

		//GetCommTimeouts
		internal static unsafe bool GetCommTimeouts(IntPtr handle, COMMTIMEOUTS *cto)
		{
			if( Win32.Platform == Platform.WinCE )
				return (GetCommTimeoutsCE(handle, cto) == 0) ? false: true;
			else
				return (GetCommTimeoutsXP(handle, cto) == 0) ? false: true;
		}

		//SetCommTimeouts
		internal static unsafe bool SetCommTimeouts(IntPtr handle, COMMTIMEOUTS *cto)
		{
			if( Win32.Platform == Platform.WinCE )
				return SetCommTimeoutsCE(handle, cto) == 0 ? false: true;
			else
				return SetCommTimeoutsXP(handle, cto) == 0 ? false: true;
		}

		//GetCommModemStatus
		internal static bool GetCommModemStatus(IntPtr handle, ref int status)
		{
			if( Win32.Platform == Platform.WinCE )
				return GetCommModemStatusCE(handle, ref status) == 0 ? false: true;
			else
				return GetCommModemStatusXP(handle, ref status) == 0 ? false: true;
		}

		//EscapeCommFunction
		internal static bool EscapeCommFunction(IntPtr handle, int status)
		{
			if( Win32.Platform == Platform.WinCE )
				return (EscapeCommFunctionCE(handle, status) == 0) ? false: true;
			else
				return (EscapeCommFunctionXP(handle, status) == 0) ? false: true;
		}

		//ReadFile
		internal static unsafe bool ReadFile(IntPtr handle, byte* bytes_ptr,
			int numBytesToRead, ref int numBytesRead, OVERLAPPED* overlapped)
		{
			// The caller must pin the buffer and keep bytes_ptr valid. With an overlapped handle,
			// a false return plus ERROR_IO_PENDING means the read is still running, and
			// numBytesRead is not final yet.
			if( Win32.Platform == Platform.WinCE )
			{
				return ReadFileCE(handle, bytes_ptr, numBytesToRead,
					ref numBytesRead, overlapped) == 0 ? false: true;
			}
			else	
				return ReadFileXP(handle, bytes_ptr, numBytesToRead,
					ref numBytesRead, overlapped) == 0 ? false: true;
		}

		//WriteFile
		internal static unsafe bool WriteFile(IntPtr handle, byte[] bytes,
			int numBytesToWrite, ref int numBytesWritten, OVERLAPPED* overlapped)
		{
			// fixed pins the array only for the duration of the native call. numBytesToWrite, not
			// bytes.Length, sets how many bytes are handed to WriteFile.
			fixed( byte* bytes_ptr = bytes ) 
			{
				if( Win32.Platform == Platform.WinCE )
				{
					return WriteFileCE(handle, bytes_ptr, numBytesToWrite,
						ref numBytesWritten, overlapped) == 0 ? false: true;
				}
				else	
					return WriteFileXP(handle, bytes_ptr, numBytesToWrite,
						ref numBytesWritten, overlapped) == 0 ? false: true;
			}
		}
			

		//PurgeComm
		internal static bool PurgeComm(IntPtr handle, int status)
		{
			// status takes the PURGE_ flags, for example PURGE_TXCLEAR | PURGE_RXCLEAR.
			if( Win32.Platform == Platform.WinCE )
				return (PurgeCommCE(handle, status) == 0) ? false: true;
			else
				return (PurgeCommXP(handle, status) == 0) ? false: true;
		}

		//SetCommMask
		internal static bool SetCommMask(IntPtr handle, int mask)
		{
			// mask selects which EV_ events WaitCommEvent reports. Passing EV_ALL before SetEV_ALL
			// has run would pass zero.
			if( Win32.Platform == Platform.WinCE )
				return (SetCommMaskCE(handle, mask) == 0) ? false: true;
			else
				return (SetCommMaskXP(handle, mask) == 0) ? false: true;
		}

		//WaitCommEvent
		internal static unsafe bool WaitCommEvent(IntPtr handle, ref int mask, 
			OVERLAPPED *overlapped)
		{
			// On success, mask receives the EV_ bits that actually occurred. Test it against the
			// constants, for example mask & EV_CTS.
			if( Win32.Platform == Platform.WinCE )
				return (WaitCommEventCE(handle, ref mask, overlapped) == 0) ? false: true;
			else
				return (WaitCommEventXP(handle, ref mask, overlapped) == 0) ? false: true;
		}

		//GetOverlappedResult
		internal static unsafe bool GetOverlappedResult(
			IntPtr handle,
			OVERLAPPED *overlapped,
			ref int bytesTransfered,
			bool Wait)
		{
			// There is no CE import, so this returns false without a native call. GetLastError
			// then reports an earlier error, not one from this call.
			if( Win32.Platform == Platform.WinCE )
				return false;
			else
				return (GetOverlappedResultXP(handle, overlapped, ref bytesTransfered,
					(Wait) ? 1: 0) == 0) ? false: true;
		}

		//GetLastError
		internal static int GetLastError()
		{
			// Returns the code that the runtime saved after the last import declared with
			// SetLastError=true. Calling native GetLastError directly could see a value the
			// runtime has overwritten.
			return Marshal.GetLastWin32Error();
		}
	}
}

using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.IO;
				
namespace V24NET
{
	public class Port : IDisposable
	{
		[ DllImport("coredll.dll",SetLastError=true,EntryPoint="FindWindow") ]
		public static extern int FindWindowCE(string lpClassName,string lpWindowName);

		[ DllImport("user32.dll",SetLastError=true,EntryPoint="FindWindow") ]
		public static extern int FindWindowXP(string lpClassName,string lpWindowName);

		[ DllImport("coredll.dll",SetLastError=true,EntryPoint="SendMessage") ]
		public static extern int SendMessageCE(IntPtr hWnd,int Msg,int wParam,int lParam);

		[ DllImport("user32.dll",SetLastError=true,EntryPoint="SendMessage") ]
		public static extern int SendMessageXP(IntPtr hWnd,int Msg,int wParam,int lParam);

		[ DllImport("CoreDll.DLL", SetLastError=true, EntryPoint="CreateProcess")]
		private static extern int CreateProcess (
			string imageName, 
			string cmdLine, 
			IntPtr lpProcessAttributes,
			IntPtr lpThreadAttributes,
			int boolInheritHandles, 
			int dwCreationFlags, 
			IntPtr lpEnvironment, 
			IntPtr lpszCurrentDir,
			byte [] si,
			ProcessInfo pi);

		[DllImport("coredll")]
		private static extern bool CloseHandle(IntPtr hObject);

		[DllImport("coredll")]
		private static extern uint WaitForSingleObject(IntPtr hHandle,uint dwMilliseconds);

		[ DllImport("coredll.dll",SetLastError=true) ]
		private static extern int GetExitCodeProcess(IntPtr hProcess,ref Int32 lpExitCode);

		[StructLayout(LayoutKind.Sequential)] 
		public struct SYSTEMTIME
		{
			public ushort wYear;
			public ushort wMonth;
			public ushort wDayOfWeek;
			public ushort wDay;
			public ushort wHour;
			public ushort wMinute;
			public ushort wSecond;
			public ushort wMilliseconds;
		}

		[ DllImport("coredll.dll", SetLastError=false) ]
		public static extern void GetLocalTime(ref SYSTEMTIME lpSystemTime);

		[ DllImport("kernel32.dll", SetLastError=false, EntryPoint="GetLocalTime") ]
		private static extern void GetLocalTimeXP(ref SYSTEMTIME lpSystemTime);

		[ DllImport("coredll.dll", SetLastError=false) ]
		public static extern uint SetLocalTime(ref SYSTEMTIME lpSystemTime);

		public const int WM_CLOSE = 0x10;
		private const int SERIAL_TIMEOUT = 200; //ms. Minimum timeout for read operations.
		private bool m_disposed = false;
		//user events
		private OnRead m_on_read = null;
		private OnWritten m_on_written = null;
		private OnDSR m_on_dsr = null;
		private OnCTS m_on_cts = null;
		private OnRI m_on_ri = null;
		private OnDCD m_on_dcd = null;
		private OnForceClose m_on_forceclose = null;
		//used for purge operations
		private int m_purge_action = 0;
		//used in conjunction with Read(int buffersize, int timeout)
		private System.Threading.Timer m_noevents_read_timer = null;
		private System.Object m_write_lock = new Object();
		private System.Threading.AutoResetEvent m_purged_ev = new AutoResetEvent(false);
		private System.Threading.AutoResetEvent m_noevents_read_ev = new AutoResetEvent(false);
		private bool m_noevents_read_timeout = false; //flag indicating if read timeout in Read
		private System.Object m_read_lock = new Object();
		//serial port settings
		private int m_baud_rate = 9600;
		private Parity m_parity = Parity.No;
		private StopBits m_stop_bits = StopBits.One;
		private int m_com_port = 1;
		private Int32 m_timeout = 0;
		private int m_byte_size = 8;
		private bool m_syncnak = false;
		private Handshake m_handshake = Handshake.None;
		private Int32 m_blkcnt=0;
		private Int32 m_check = 0;
		private string m_gbuffer=null;
		private int m_retry=5;

		private IntPtr m_handle = IntPtr.Zero;
		private Control m_parent = null;
		private bool m_rts = true;
		private bool m_dtr = true;
		private bool m_old_cts = false;
		private bool m_old_dsr = false;
		private bool m_old_ri = false;
		private bool m_old_dcd = false;
		private bool m_infra_red = false;
		private string m_typechar = "+";

		//serial parser
		private SerialParser m_parser = new SerialParser();

		//internal, for read thread
		private System.Threading.AutoResetEvent m_read_started_ev = new AutoResetEvent(false);
		private System.Threading.Thread m_read_thread = null;
		private System.Threading.AutoResetEvent m_read_ended_ev = new AutoResetEvent(false);
		private int m_last_timeout = 0;
		private bool m_stop_read = true;

		//for all
		private System.Object m_lock = new Object();

		//for write thread
		private System.Threading.AutoResetEvent m_write_ev = new AutoResetEvent(false);
		private ArrayList m_write_list = new ArrayList();
		private System.Threading.Thread m_write_thread = null;
		private System.Threading.AutoResetEvent m_written_ev = new AutoResetEvent(false);
		private bool m_stop_write = false;
		private int m_bytes_written = 0;

		//for dispatch thread
		private System.Threading.Thread m_dispatch_thread = null;
		private System.Threading.AutoResetEvent m_dispatch_ev = new AutoResetEvent(false);
		private ArrayList m_dispatch_list = new ArrayList();
		private bool m_stop_dispatch = false;

		private int m_countdown = 0;


		public Port()
		{
			//start dispatch thread
			m_dispatch_thread = new Thread(new ThreadStart(m_dispatch_func));
			// The dispatch thread runs for the life of the object, not only while the port is
			// open. It is a foreground thread, so the process keeps running until Dispose stops
			// it.
			m_dispatch_thread.Start();

			//init noevent read timer
			m_noevents_read_timer = new System.Threading.Timer( new TimerCallback(m_read_timeout),null,-1,-1);
		}

		~Port()
		{
		}

		public void Dispose() 
		{ 
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{ 
			// The port is closed first so the read and write threads end, and only then is the
			// dispatch thread stopped.
			if (!m_disposed)
			{
				Enabled = false;
				m_stop_dispatch = true;
				m_dispatch_ev.Set();
			}
			m_disposed = true;
		}

		private void m_check_disposed()
		{
			if (m_disposed) throw new ObjectDisposedException("Port");
		}

		//user events
		public event OnRead OnRead
		{
			[ MethodImpl(MethodImplOptions.Synchronized) ] 
			add { m_on_read += value; }
			[ MethodImpl(MethodImplOptions.Synchronized) ] 
			remove { m_on_read -= value; }
		}

		public event OnWritten OnWritten
		{
			[ MethodImpl(MethodImplOptions.Synchronized) ] 
			add {m_on_written += value;}
			[ MethodImpl(MethodImplOptions.Synchronized) ] 
			remove {m_on_written -= value;}
		}

		public event OnDSR OnDSR
		{
			[ MethodImpl(MethodImplOptions.Synchronized) ] 
			add {m_on_dsr += value;}
			[ MethodImpl(MethodImplOptions.Synchronized) ] 
			remove {m_on_dsr -= value;}
		}

		public event OnCTS OnCTS
		{
			[ MethodImpl(MethodImplOptions.Synchronized) ] 
			add {m_on_cts += value;}
			[ MethodImpl(MethodImplOptions.Synchronized) ] 
			remove {m_on_cts -= value;}
		}

		public event OnRI OnRI
		{
			[ MethodImpl(MethodImplOptions.Synchronized) ] 
			add {m_on_ri += value;}
			[ MethodImpl(MethodImplOptions.Synchronized) ] 
			remove {m_on_ri -= value;}
		}

		public event OnDCD OnDCD
		{
			[ MethodImpl(MethodImplOptions.Synchronized) ] 
			add {m_on_dcd += value;}
			[ MethodImpl(MethodImplOptions.Synchronized) ] 
			remove {m_on_dcd -= value;}
		}

		public event OnForceClose OnForceClose
		{
			[ MethodImpl(MethodImplOptions.Synchronized) ] 
			add {m_on_forceclose += value;}
			[ MethodImpl(MethodImplOptions.Synchronized) ] 
			remove {m_on_forceclose -= value;}
		}

		//port list
		public static byte [] List
		{
			get
			{
				if (Win32.Platform == Platform.WinCE)
					return m_port_list_ce();
				return m_port_list_xp();
			}
		}

		//set infra red mode on serial port
		public bool InfraRed
		{
			set
			{
				if (Win32.Platform == Platform.WinCE)
				{
					m_infra_red = value;
					if (m_check_port_enabled(false)) //if port enabled, apply ir settings
					{
						// IR applies only on CE; on other platforms the value is ignored. When the
						// port is closed the value is only stored, and it is applied on open.
						if (!Win32.EscapeCommFunction(m_handle,value?Win32.SETIR:Win32.CLRIR))
							m_throw(Win32.GetLastError() + ": Error enabling IR");
					}
				}
			}
		}

		//sends break on port
		public bool Break
		{
			set
			{
				m_check_port_enabled(true);
				if (!Win32.EscapeCommFunction(m_handle,value?Win32.SETBREAK:Win32.CLRBREAK))
					m_throw(Win32.GetLastError() + ": Error setting break");
			}
		}

		//returns parent
		public Control Parent
		{
			get
			{
				return m_parent;
			}
			set
			{
				// The dispatch thread reads Parent, so it may only change while the port is
				// closed.
				if (Enabled)
					m_throw("Cannot set Parent when port is enabled");
				m_parent = value;
			}
		}

		//returns DSR
		public bool DSR
		{
			get
			{
				// While the port is closed, the last state seen by the read thread is returned.
				if (!m_check_port_enabled(false)) return m_old_dsr;
				Int32 dwModemStatus = 0;
				if (!Win32.GetCommModemStatus(m_handle,ref dwModemStatus))
					m_throw(Win32.GetLastError() + ": Error reading DSR");
				return ((dwModemStatus & Win32.MS_DSR_ON) != 0);
			}
		}

		//returns CTS
		public bool CTS
		{
			get
			{
				if (!m_check_port_enabled(false)) return m_old_cts;
				Int32 dwModemStatus = 0;
				if (!Win32.GetCommModemStatus(m_handle,ref dwModemStatus))
					m_throw(Win32.GetLastError() + ": Error reading CTS");
				return ((dwModemStatus & Win32.MS_CTS_ON) != 0);
			}
		}

		//returns RI
		public bool RI
		{
			get
			{
				if (!m_check_port_enabled(false)) return m_old_ri;
				Int32 dwModemStatus = 0;
				if (!Win32.GetCommModemStatus(m_handle,ref dwModemStatus))
					m_throw(Win32.GetLastError() + ": Error reading RI");
				return ((dwModemStatus & Win32.MS_RING_ON) != 0);
			}
		}

		//returns DCD
		public bool DCD
		{
			get
			{
				if (!m_check_port_enabled(false)) return m_old_dcd;
				Int32 dwModemStatus = 0;
				if (!Win32.GetCommModemStatus(m_handle,ref dwModemStatus))
					m_throw(Win32.GetLastError() + ": Error reading DCD");
				return ((dwModemStatus & Win32.MS_RLSD_ON) != 0);
			}
		}

		//RTS
		public bool RTS
		{
			set
			{
				// Throws while RTS handshake is on. The line changes at once only when the port is
				// open.
				if ((m_handshake & Handshake.RTS) == Handshake.RTS) m_throw("Cannot set RTS when RTS handshake enabled");
				m_rts = value;
				if (Enabled)
				{
					if (!Win32.EscapeCommFunction(m_handle,value?Win32.SETRTS:Win32.CLRRTS))
						m_throw(Win32.GetLastError() + ": Error setting RTS");
				}
			}
		}

		//DTR
		public bool DTR
		{
			set
			{
				// Throws while DTR handshake is on. The stored value also feeds the DCB and is
				// applied when the port opens.
				if ((m_handshake & Handshake.DTR) == Handshake.DTR) m_throw("Cannot set DTR when DTR handshake enabled");
				m_dtr = value;
				if (Enabled)
				{
					if (!Win32.EscapeCommFunction(m_handle,value?Win32.SETDTR:Win32.CLRDTR))
						m_throw(Win32.GetLastError() + ": Error setting DTR");
				}
			}
		}

		//set handshake
		public Handshake Handshake
		{
			set
			{
				m_handshake = value;
				if (Enabled)
					m_write_dcb();
			}
		}

		//baudrate
		public int BaudRate
		{
			get {return m_baud_rate;}
			// A value the driver rejects throws from m_write_dcb but stays stored, and it is
			// applied again on the next open.
			set {m_baud_rate=value;if (Enabled) m_write_dcb();}
		}

		//com port
		public int ComPort
		{
			get {return m_com_port;}
			set 
			{
				if (Enabled)
					m_throw("Com port is enabled!");
				m_com_port = value;
			}
		}

		//parity
		public Parity Parity
		{
			get {return m_parity;}
			set {m_parity=value;if (Enabled) m_write_dcb();}
		}

		//stop bits
		public StopBits StopBits
		{
			get {return m_stop_bits;}
			set {m_stop_bits=value;if (Enabled) m_write_dcb();}
		
		}

		//byte size
		public int ByteSize
		{
			get {return m_byte_size;}
			set {m_byte_size=value;if (Enabled) m_write_dcb();}
		}

		//open or close port
		public bool Enabled
		{
			get 
			{
				return (m_handle != IntPtr.Zero);
			}
			set
			{
				License.IsStandard();
				if (value && m_handle==IntPtr.Zero) //open port
				{
					//port name in CreateFile
					string port_name = null;
					// On XP the \\.\ prefix lets the name reach devices such as COM10 and above.
					// Port 99 maps to a separate device name. CE names end with a colon.
					if (Win32.Platform == Platform.WinXP)
					{
						if (m_com_port ==99) 
							port_name = "\\\\.\\wceusbsh001";
						else
							port_name = "\\\\.\\COM" + m_com_port.ToString();
							
					}
					else
						port_name = "COM" + m_com_port.ToString() + ":";

					//flags for CreateFile
					int flags = Win32.FILE_ATTRIBUTE_NORMAL;
					if (Win32.Platform == Platform.WinXP)
						flags |= Win32.FILE_FLAG_OVERLAPPED;

					//create serial port file handle
					if (m_com_port ==99) 
						m_handle =  Win32.CreateFile(port_name, 
							Win32.GENERIC_READ | Win32.GENERIC_WRITE,
							0, 
							IntPtr.Zero, 
							Win32.OPEN_EXISTING, 0,
							IntPtr.Zero);
					else
						m_handle =  Win32.CreateFile(port_name, 
							Win32.GENERIC_READ | Win32.GENERIC_WRITE,
							0, 
							IntPtr.Zero, 
							Win32.OPEN_EXISTING, flags,
							IntPtr.Zero);

					if (m_handle==Win32.INVALID_HANDLE_VALUE)
					{
						m_handle = IntPtr.Zero;
						switch (Win32.GetLastError())
						{
							case Win32.ERROR_FILE_NOT_FOUND:
								m_throw(port_name + " -> Port does not exist");
								break;
							case Win32.ERROR_DEV_NOT_EXIST:
								m_throw(port_name + " -> Port does not exist");
								break;
							case Win32.ERROR_ACCESS_DENIED:
								m_throw("Port in use");
								break;
							default:
								m_throw("Could not open port");
								break;
						}
					}

					//serial port configuration
					try
					{
						m_write_dcb();
						m_write_commtimeouts();
						//IR, if enabled
						if (m_infra_red)
							InfraRed = true;
						//DTR if enabled, unless the DTR handshake drives it
						if (m_dtr && (m_handshake & Handshake.DTR) != Handshake.DTR)
							DTR = m_dtr;
					}
					catch (Exception e)
					{
						// Any configuration failure closes the handle again, leaving the port
						// disabled.
						Win32.CloseHandle(m_handle);
						m_handle = IntPtr.Zero;
						throw e;
					}

					//for XP, used in the port read thread
					if (Win32.Platform == Platform.WinXP)
					{
						// On XP the current line states become the baseline, so the first poll
						// raises no change events for lines that are already set. On CE the values
						// from the previous session, or the initial false, remain.
						m_old_cts = CTS;
						m_old_dsr = DSR;
						m_old_ri = RI;
						m_old_dcd = DCD;
					}

					//init read parameters
					m_countdown = m_timeout;
					m_parser.Reset();
					m_stop_read = false;

					//clear read and write lists
					System.Threading.Monitor.Enter(m_lock);
					m_dispatch_list.Clear();
					m_write_list.Clear();
					System.Threading.Monitor.Exit(m_lock);

					m_read_started_ev.Reset();
					m_read_ended_ev.Reset();

					//start read thread
					m_read_thread = new Thread(new ThreadStart(m_read_func));
					m_read_thread.Priority = ThreadPriority.AboveNormal;
					m_read_thread.Start();

					// Waits until the read thread has created the write thread, so a Write right
					// after opening has a consumer.
					m_read_started_ev.WaitOne();

					return;
				}
				else if (!value && m_handle != IntPtr.Zero) //close port
				{
					// The read thread closes the handle and sets m_read_ended_ev, which can take
					// up to one read timeout.
					m_stop_read = true;
					m_read_ended_ev.WaitOne();
					m_read_ended_ev.Reset();
				}
			}
		}

		//start and end triggers
		public string StartTrigger
		{
			get {return m_parser.StartTrigger;}
			set 
			{
				System.Threading.Monitor.Enter(m_lock);
				m_parser.StartTrigger = value;
				System.Threading.Monitor.Exit(m_lock);
			}
		}

		public string EndTrigger
		{
			get {return m_parser.EndTrigger;}
			set 
			{
				System.Threading.Monitor.Enter(m_lock);
				m_parser.EndTrigger = value;
				System.Threading.Monitor.Exit(m_lock);
			}
		}

		//readbuffer size
		public int BufferSize
		{
			get 
			{
				System.Threading.Monitor.Enter(m_lock);
				int buffersize = m_parser.BufferSize;
				System.Threading.Monitor.Exit(m_lock);
				return buffersize;
			}
			set 
			{
				System.Threading.Monitor.Enter(m_lock);
				m_parser.BufferSize = value;
				System.Threading.Monitor.Exit(m_lock);
			}
		}

		//read and write timeouts
		public int Timeout
		{
			get {return m_timeout;}
			// Changing Timeout restarts the OnRead timeout countdown.
			set {m_timeout=value;m_countdown=m_timeout;}
		}

		public int Retry
		{
			get {return m_retry;}
			set {m_retry=value;}
		}

		public string TypeChar
		{
			get {return m_typechar;}
			set {m_typechar=value;}
		}

		public bool SyncNak
		{
			get {return m_syncnak;}
			set {m_syncnak=value;}
		}

		//stop activesync connection
		public void DisconnectActiveSync()
		{
			// Sends WM_CLOSE to the window titled "ReplLog". Nothing happens if there is no such
			// window.
			IntPtr hwnd = new IntPtr(FindWindowCE(null,"ReplLog")); 
			if (hwnd == IntPtr.Zero) return;
			SendMessageCE(hwnd, WM_CLOSE , 0, 0);
		}

		//connect activesync
		public void ConnectActiveSync()
		{
			ProcessInfo process_info = new ProcessInfo();
			byte[] startup_info = new byte[128];
			IntPtr hwnd = new IntPtr(FindWindowCE(null,"ReplLog")); 
			if (hwnd == IntPtr.Zero) 
			{
				CreateProcess(@"\WINDOWS\replog.exe","",IntPtr.Zero,IntPtr.Zero,0,0,IntPtr.Zero,IntPtr.Zero,startup_info, process_info);
				// Waits with no limit for the started process to exit. Nothing is started when the
				// window already exists.
				WaitForSingleObject(process_info.hProcess,uint.MaxValue);
				CloseHandle(process_info.hThread);
				CloseHandle(process_info.hProcess);
			}
		}

		//start a TAN file transfer to the terminal
		public int WriteTanFile(string Data)
		{
			// -2 means the file does not exist; -1 comes from an unacknowledged frame. Each line
			// becomes one block tagged with TypeChar, without its line terminator.
			if (!File.Exists(Data)) return -2;
			int rc = WriteTanHeader("Header");
			if (rc < 0) return rc;
			using (StreamReader sr = new StreamReader(Data)) 
			{
				while (sr.Peek() >= 0) 
				{
					m_gbuffer = sr.ReadLine();
					rc = WriteTan(m_gbuffer);
					if (rc < 0) return rc;
				}
			}
			rc = WriteTanEnd();
			if (rc < 0) return rc;
			return 0;
		}

		//set time on Windows Mobile
		public int SyncTime()
		{
			try
			{
				// Send 0x15 (NAK)
				string tmp="" + (char)0x15;
				Write(tmp);

				string buffer = ReceiveTanHeader();
				buffer = ReceiveTanBlock();
				ReceiveTanBlock();

				string field;
				Port.SYSTEMTIME SystemTime=new Port.SYSTEMTIME();
				GetLocalTime(ref SystemTime);

				// Fixed two-digit fields: minute, hour, day, month, year offset from 2000, second.
				// Day of week and milliseconds keep the values from GetLocalTime. A missing or
				// malformed block returns -1.
				field=buffer.Substring(0,2);
				SystemTime.wMinute = byte.Parse(field);
				field=buffer.Substring(2,2);
				SystemTime.wHour = byte.Parse(field);
				field=buffer.Substring(4,2);
				SystemTime.wDay = byte.Parse(field);
				field=buffer.Substring(6,2);
				SystemTime.wMonth = byte.Parse(field);
				field=buffer.Substring(8,2);
				SystemTime.wYear = (UInt16)(Int32.Parse(field)+2000);
				field=buffer.Substring(10,2);
				SystemTime.wSecond = byte.Parse(field);
				SetLocalTime(ref SystemTime);


			}
			catch{return -1;}
			return 0;
		}

		//send local time to the client
		public int SyncTimePC()
		{
			string tmp;
			int rc=-1;

			try
			{
				Port.SYSTEMTIME SystemTime=new Port.SYSTEMTIME();
				// The PC side runs on the desktop, where GetLocalTime is in kernel32.
				if (Win32.Platform == Platform.WinCE)
					GetLocalTime(ref SystemTime);
				else
					GetLocalTimeXP(ref SystemTime);

				// Two digits each, zero-padded, in the layout SyncTime parses; the year as its offset
				// from 2000.
				tmp= String.Format("{0:D2}",SystemTime.wMinute);
				tmp+=String.Format("{0:D2}",SystemTime.wHour);
				tmp+=String.Format("{0:D2}",SystemTime.wDay);
				tmp+=String.Format("{0:D2}",SystemTime.wMonth);
				tmp+=String.Format("{0:D2}",SystemTime.wYear % 100);
				tmp+=String.Format("{0:D2}",SystemTime.wSecond);
				
				rc = WriteTanHeader("SYNC");
				if (rc >= 0) 
					rc = WriteTanData("+", tmp);
				if (rc >= 0) 
					rc = WriteTanEnd();

				// rc is -1 when a frame went unacknowledged; an exception also yields -1.
				return rc;
			}
			catch{}
			return -1;
		}

		//receive TAN block
		public string ReceiveTanBlock()
		{
			Int32 read_count=0;
			string data,frame_start,length_field,frame_rest,buffer;
			Int32 length=-1;

			read_count=0;
			string tmp = String.Concat("", (char)0x0D);
			buffer = null;
			frame_start = null;
			length_field = null;
			frame_rest = null;
			// At most 10 one-character reads of 200 ms each. Characters other than '-' are skipped
			// while looking for the frame start.
			while ((frame_rest == null) && (read_count < 10))
			{
				frame_start=Read(1,200); //read 1 char

				if (frame_start!=null)
					if (frame_start.Length>=1)
						if (frame_start.Substring(0,1)=="-")
						{
							length_field=Read(2,100);  //read block length
							// The two hex characters give the data length. The rest of the frame
							// is the type character, the data, the block counter, two checksum
							// digits and CR, hence length+5. A non-hex length field throws out of
							// this method.
							length=Convert.ToInt32(length_field,16);
							if (length_field!=null)
								frame_rest=Read(length+5,200);
						}
				read_count=read_count+1;
			}

			buffer=frame_start+length_field+frame_rest;

			if (frame_start==null || length_field==null || frame_rest==null)
				return null;

			if (buffer.Length < 8)
				return null;

			// The end frame carries no checksum. It is acknowledged and recognised by its fixed
			// text, which ReceiveTanFile uses to stop.
			if (buffer.Substring(0,7)=="-0000FF")
			{
				data=buffer.Substring(0,7);
				tmp = String.Concat("", (char)0x06);
				Write(tmp);
				return "-0000FF";
			}
			else
				data=buffer.Substring(4,buffer.Length-8);

			m_check = 0;
			// The sum runs from the first length digit through the block counter. This matches
			// what WriteTanData sums before it appends the checksum.
			for (int i = 1; i < buffer.Length-3; i++)
				m_check = m_check + buffer[i];
			m_gbuffer = String.Format("{0:X2}",m_check % 256);

			string counter=buffer.Substring(buffer.Length - 4, 1);
			m_blkcnt++;
			// m_blkcnt has just been incremented, so m_blkcnt-49 is the digit expected in the
			// counter position. After a reset to 48 the header must carry '0' and the first data
			// block '1'.
			if ((m_blkcnt-49 != System.Convert.ToInt16(counter)) || (m_gbuffer != buffer.Substring(buffer.Length - 3,2)))
			{
				tmp = String.Concat("", (char)0x15);
				Write(tmp);
				return null;
			}
			// The counter runs through the characters '0' to '9' and wraps after '9'.
			if (m_blkcnt>57) m_blkcnt=48;
			tmp = String.Concat("", (char)0x06);
			Write(tmp);
			return data;
		}

		//receive tan file transfer
		public int ReceiveTanFile(string Data)
		{
			string buffer;
			string tmp=String.Concat("",(char)0x15);
			Write(tmp);
			m_blkcnt=48;
			buffer=ReceiveTanHeader();
			if (String.IsNullOrEmpty(buffer))
				return -1;
			// The header block is not written to the file. Each accepted data block becomes one
			// line.
			using (StreamWriter sw = new StreamWriter(Data))
			{
				while (true)
				{
					buffer=ReceiveTanBlock();
					// A failed or rejected block (null) ends the transfer with -1. The end frame ends
					// it with 0.
					if (buffer==null)
						return -1;
					if (buffer=="-0000FF")
						return 0;
					sw.Write(buffer);
					sw.WriteLine(); 
				}
			}
		}

		//receive TAN header
		public string ReceiveTanHeader()
		{
			m_blkcnt=48;
			string tmp = String.Concat("", (char)0x15);
			Write(tmp);
			tmp=ReceiveTanBlock();
			return tmp;
		}

		//send TAN header
		public int WriteTanHeader(string Data)
		{
			m_blkcnt=48;
			return WriteTanData("1", Data);
		}

		//send TAN end
		public int WriteTanEnd()
		{
			m_blkcnt=48;
			return WriteTanData("0", "");
		}

		//send TAN block
		public int WriteTan(string Data)
		{
			return WriteTanData(m_typechar, Data);
		}

		//send TAN Data
		public int WriteTanData(string typ, string Data)
		{
			if (typ=="0" && Data=="")
				m_gbuffer = "0000FF";
			else
			{
				m_gbuffer = String.Format("{0:X2}", Data.Length % 256);
				m_gbuffer+=typ+Data;
				// Example: type "1", data "AB" and counter 48 give "021AB0". Its character sum is
				// 48+50+49+65+66+48 = 326, and 326 % 256 = 70, so the frame sent is "-021AB046"
				// followed by CR.
				m_gbuffer += (char)m_blkcnt;
				m_check = 0;
				for (int i = 0; i < m_gbuffer.Length; i++)
					m_check = m_check + m_gbuffer[i];
				m_gbuffer += String.Format("{0:X2}",m_check % 256);
			}
			// The counter advances once per frame, before the retry loop, so every retry resends
			// the same counter.
			m_blkcnt++;
			if (m_blkcnt>57)
				m_blkcnt=48;

			// Only an ACK (0x06) as the first reply character counts as success; any other
			// character or a timeout resends the frame. With Timeout 0 each wait for a reply has
			// no limit.
			for (int i = 0; i < m_retry; i++)
			{
				Write("-" + m_gbuffer + (char)0x0D);
				string reply = Read(1, m_timeout);
				if (reply != null) 
				{
					byte[] reply_bytes = StringToByteArray(reply);
					if (reply_bytes[0] == 0x06) 
					{
						return 0;
					}
				}
			}
			return -1;
		}

		//write string to port. returns number of bytes written.
		public int Write(string Data)
		{
			m_check_port_enabled(true);
			System.Threading.Monitor.Enter(m_write_lock);

			int bytes_written = 0;
			// Null or empty data queues nothing and returns 0.
			if (Data != null && Data.Length != 0)
			{
				System.Threading.Monitor.Enter(m_lock);
				m_write_list.Add(Data); //add to write list
				System.Threading.Monitor.Exit(m_lock);
				m_write_ev.Set(); //signal write thread
				// Without an OnWritten handler the caller blocks until the write thread reports
				// the count. With a handler, 0 is returned at once and the count arrives through
				// the event. m_write_lock stops concurrent callers from taking each other's count.
				if (m_on_written == null) //wait for result if no event handler is set
				{
					m_written_ev.WaitOne();
					bytes_written = m_bytes_written;
				}
			}

			System.Threading.Monitor.Exit(m_write_lock);

			return bytes_written;
		}

		//purge receive and transmit buffers, default action
		public void Purge()
		{
			Purge(true,true);
		}

		//purge receive and transmit buffers, specifies which buffer to purge
		public void Purge(bool InBuf, bool OutBuf)
		{
			m_check_port_enabled(true);
			m_purge_action = 0;
			if (InBuf) m_purge_action = Win32.PURGE_RXCLEAR;
			if (OutBuf) m_purge_action |= Win32.PURGE_TXCLEAR;

			//signal read thread to do purge and wait
			m_purged_ev.WaitOne();
		}

		//reads port until StartTrigger and EndTrigger is met, with timeout
		public string Read(string StartTrigger, string EndTrigger, int Timeout)
		{
			m_check_port_enabled(true);
			if (m_on_read!=null) m_throw("OnRead and Read cannot be used at the same time!");

			System.Threading.Monitor.Enter(m_read_lock);

			//set read properties
			BufferSize = 0; //no limit to buffer size
			this.StartTrigger = StartTrigger;
			this.EndTrigger = EndTrigger;
			this.Timeout = Timeout;

			string ret = m_read();

			System.Threading.Monitor.Exit(m_read_lock);

			return ret;
		}

		//reads BufferSize bytes from port, with timeout
		public string Read(int BufferSize, int Timeout)
		{
			m_check_port_enabled(true);
			// Throws when an OnRead handler is set, because the read thread then hands the data to
			// that handler.
			if (BufferSize<0 || BufferSize>1024) m_throw("BufferSize must be a value between 0 and 1024");
			if (m_on_read!=null) m_throw("OnRead and Read cannot be used at the same time!");

			System.Threading.Monitor.Enter(m_read_lock);

			this.BufferSize = BufferSize;
			// This also replaces the port's Timeout property, which the OnRead countdown and the
			// next write's timeout then use.
			this.Timeout = Timeout;
			StartTrigger = null;
			EndTrigger = null;

			string ret = m_read();

			System.Threading.Monitor.Exit(m_read_lock);

			return ret;
		}

		//wait for string constructed in Read, until Timeout
		private string m_read()
		{
			string ret_string = null; //string to return at end
			//set some values
			m_noevents_read_ev.Reset();
			m_noevents_read_timeout = false;
			// A Timeout of 0 or less waits with no limit. Otherwise the timer sets the timeout
			// flag and wakes the loop once.
			m_noevents_read_timer.Change((Timeout>0?Timeout:System.Threading.Timeout.Infinite),System.Threading.Timeout.Infinite);

			// Parse runs before each wait, so data already buffered is returned without waiting. A
			// null result means the timeout elapsed.
			while (true)
			{
				System.Threading.Monitor.Enter(m_lock);
				//see if there are messages to parse in parser
				ret_string = m_parser.Parse();	
				System.Threading.Monitor.Exit(m_lock);

				if (ret_string != null)
					break;

				//wait for any events from class
				m_noevents_read_ev.WaitOne();

				//break on timeout
				if (m_noevents_read_timeout) 
					break;
			}	

			m_noevents_read_timer.Change(System.Threading.Timeout.Infinite,System.Threading.Timeout.Infinite);

			return ret_string;
		}

		//timer callback for read timeout
		private void m_read_timeout(Object dummy)
		{
			m_noevents_read_timeout = true;
			m_noevents_read_ev.Set();
		}

		//serial port byte array to string converter
		public static string ByteArrayToString(byte[] Data)  
		{
			return SerialParser.ByteArrayToString(Data,Data.Length);
		}
	
		//serial port string to byte array
		public static byte[] StringToByteArray(string Data) 
		{
			return SerialParser.StringToByteArray(Data);
		}

		//private functions

		//check if port is enabled
		private bool m_check_port_enabled(bool throw_error)
		{
			if (!Enabled)
			{
				if (throw_error)
					m_throw("Com port not enabled!");
				return false;
			}
			return true;
		}

		//write port configuration (DCB)
		private unsafe void m_write_dcb()
		{
			if (!Enabled) m_throw("Com port not enabled!");

			Win32.DCB dcb = new Win32.DCB();

			if (!Win32.GetCommState(m_handle, &dcb))
				m_throw(Win32.GetLastError() + ": Error configuring port!");
			
			dcb.BaudRate = (uint)m_baud_rate;

			// The flags are rebuilt from zero, so every DCB bit not set below is cleared whatever
			// the driver reported.
			uint flags = 0;
			flags |= 0x0001; // fBinary (required for CE)

			if (m_parity != Parity.No)
				flags |= 0x0002; // fParity
			dcb.Parity = (byte)m_parity;

			if ((m_handshake & Handshake.RTS) == Handshake.RTS)
			{
				flags |= 0x0004; // fOutxCtsFlow
				flags |= 0x2000; // fRtsControl = RTS_CONTROL_HANDSHAKE;
			}
			else
			{
				if (m_rts)
					flags |= 0x1000; // fRtsControl = RTS_CONTROL_ENABLE;
			}

			if ((m_handshake & Handshake.DTR) == Handshake.DTR)
			{
				flags |= 0x0008; // fOutxDsrFlow
				flags |= 0x0020; // fDtrControl = DTR_CONTROL_HANDSHAKE;
			}
			else
			{
				if (m_dtr)
					flags |= 0x0010; // fDtrControl = DTR_CONTROL_ENABLE;
			}

			if ((m_handshake & Handshake.XonXoff) == Handshake.XonXoff)
			{
				flags |= 0x0100; // fInX
				flags |= 0x0200; // fOutX
			}

			dcb.Flags = flags;
			dcb.ByteSize = (byte)m_byte_size;
			dcb.StopBits = (byte)m_stop_bits;

			if (!Win32.SetCommState(m_handle, &dcb))
				m_throw(Win32.GetLastError() + ": Bad port configuration");
		}

		//set COMMTIMEOUTS
		private unsafe void m_write_commtimeouts()
		{
			if (!Enabled) m_throw("Port not enabled!");
			Win32.COMMTIMEOUTS ct;
			Win32.GetCommTimeouts(m_handle,&ct);
			// With both read values at MAXDWORD and a nonzero total constant, ReadFile returns at
			// once with whatever is buffered, or after SERIAL_TIMEOUT ms if nothing arrives. This
			// bounded wait lets the read loop poll the modem lines, the stop flag and purge
			// requests.
			ct.ReadIntervalTimeout = Win32.MAXDWORD;
			ct.ReadTotalTimeoutMultiplier = Win32.MAXDWORD;
			ct.ReadTotalTimeoutConstant = SERIAL_TIMEOUT;
			// A zero constant and zero multiplier mean no total write timeout. m_last_timeout
			// records the value applied, so the write thread can reapply it when Timeout changes.
			ct.WriteTotalTimeoutConstant = m_timeout;
			ct.WriteTotalTimeoutMultiplier = 0;
			m_last_timeout = m_timeout;
			if (!Win32.SetCommTimeouts(m_handle,&ct))
				m_throw("Unexpected com port error");
		}

		//function that handles read
		private void m_read_func()
		{
			int bytes_read = 0; //the number of bytes read. If this is 0 and no winapi errors, then we have an timeout in ReadFile
			byte[] byte_buffer= new byte[50]; //max 50 bytes are read each time. End triggers may arrive in buffers here!
			string read_buffer = null; //contains a valid message, to be send to user

			int events = 0; //modem status change events
			int modem_status = 0;

			//used for callback calling
			CallbackWrapper callback = null;

			int error = 0; //win32 error
			
			//for ReadFile in XP
			ManualResetEvent overlap_event = new ManualResetEvent(false);
			Win32.OVERLAPPED over;
			over.hEvent = overlap_event.Handle;
			over.Offset = 0;
			over.OffsetHigh = 0;
			over.Internal = IntPtr.Zero;
			over.InternalHigh = IntPtr.Zero;

			//clear events and start write thread - some initializing
			m_write_ev.Reset();
			m_written_ev.Reset();
			m_stop_write = false;
			m_write_thread = new Thread(new ThreadStart(m_write_func));
			m_write_thread.Start();

			//singal that read thread is started
			m_read_started_ev.Set();

			while (true)
			{
				if (m_stop_read)
				{
					//close the port
					m_close_port();
					overlap_event.Close();
					return;
				}

				events = 0;
				modem_status = 0;

				//check modem status lines
				Win32.GetCommModemStatus(m_handle, ref modem_status);
				
				bool cts = ((modem_status & Win32.MS_CTS_ON) != 0);
				if (cts != m_old_cts)
				{
					events |= Win32.EV_CTS;
					m_old_cts = cts;
				}
				
				bool dsr = ((modem_status & Win32.MS_DSR_ON) != 0);
				if (dsr != m_old_dsr)
				{
					events |= Win32.EV_DSR;
					m_old_dsr = dsr;
				}

				bool dcd = ((modem_status & Win32.MS_RLSD_ON) != 0);
				if (dcd != m_old_dcd)
				{
					events |= Win32.EV_RLSD;
					m_old_dcd = dcd;
				}

				bool ri = ((modem_status & Win32.MS_RING_ON) != 0);
				if (ri != m_old_ri)
				{
					events |= Win32.EV_RING;
					m_old_ri = ri;
				}

				//dispatch events for modem status lines
				if ((events & Win32.EV_CTS) != 0 && m_on_cts!=null)
				{
					callback = new CallbackWrapper(this);
					callback.DoOnCTS = true;
					callback.BoolData = m_old_cts;
					m_marshal_event(callback);
				}

				if ((events & Win32.EV_DSR) != 0 && m_on_dsr!=null)
				{
					callback = new CallbackWrapper(this);
					callback.DoOnDSR = true;
					callback.BoolData = m_old_dsr;
					m_marshal_event(callback);
				}

				if ((events & Win32.EV_RING) != 0 && m_on_ri!=null)
				{
					callback = new CallbackWrapper(this);
					callback.DoOnRI = true;
					callback.BoolData = m_old_ri;
					m_marshal_event(callback);
				}

				if ((events & Win32.EV_RLSD) != 0 && m_on_dcd!=null)
				{
					callback = new CallbackWrapper(this);
					callback.DoOnDCD = true;
					callback.BoolData = m_old_dcd;
					m_marshal_event(callback);
				}

				do //while there is data in the serial port
				{
					if (m_stop_read)
					{
						//close the port
						m_close_port();
						overlap_event.Close();
						return;
					}
					bool OK = false;
					unsafe
					{
						fixed (byte* buffer = byte_buffer)
						{
							if (Win32.Platform == Platform.WinCE)
							{
								OK = Win32.ReadFile(m_handle, buffer, 50, ref bytes_read, null);
								if (!OK)
									error = Win32.GetLastError();
							}
							else
							{
								OK = Win32.ReadFile(m_handle, buffer, 50, ref bytes_read, &over);
								if (!OK)
								{
									if (Win32.GetLastError()==Win32.ERROR_IO_PENDING)
									{
										// This wait has no limit of its own. The COMMTIMEOUTS set
										// on open bound how long the read stays pending.
										overlap_event.WaitOne();
										OK = Win32.GetOverlappedResult(m_handle, &over, ref bytes_read, false);
										if (!OK)
											error = Win32.GetLastError();
										overlap_event.Reset();
									}
									else
										error = Win32.GetLastError();
								}
							}
						}
					}
					// A count larger than the 50-byte buffer is treated as a read failure and
					// closes the port.
					if (OK && bytes_read > byte_buffer.Length)
					{
						OK = false;
						error = 14;
					}
					if (!OK) //unexpected port error, close port
					{
						// m_stop_read is still false here, so the OnForceClose event below is
						// still queued and delivered. Enabled turns false because the handle is
						// cleared.
						m_close_port();
						overlap_event.Close();
						//notify user
						if (m_on_forceclose!=null) 
						{
							callback = new CallbackWrapper(this);
							callback.DoOnForceClose=true;
							callback.IntData=error;
							m_marshal_event(callback);
						}
						return;
					}

					// Purge requests are carried out only here, after a ReadFile returns, so Purge
					// can block for up to one read timeout. An RX purge also discards the bytes
					// just read.
					if (m_purge_action != 0) //we have signal to purge something
					{
						if ((m_purge_action & Win32.PURGE_RXCLEAR) == Win32.PURGE_RXCLEAR)
						{
							System.Threading.Monitor.Enter(m_lock); //don't purge while writing
							bytes_read = 0;
							m_parser.Reset();
							System.Threading.Monitor.Exit(m_lock);
						}
						if ((m_purge_action & Win32.PURGE_TXCLEAR) == Win32.PURGE_TXCLEAR)
						{
							System.Threading.Monitor.Enter(m_lock); //don't purge while writing
							m_write_list.Clear();
							System.Threading.Monitor.Exit(m_lock); //don't purge while writing
						}
						Win32.PurgeComm(m_handle,m_purge_action); //purge the port
						m_purge_action = 0;
						m_purged_ev.Set(); //signal purge is done
					}

					if (bytes_read != 0) //recieved bytes
					{
						//signal that we read valid data and parse it
						System.Threading.Monitor.Enter(m_lock);
						// Any received bytes restart the OnRead timeout countdown.
						m_countdown = m_timeout;
						m_parser.Write(SerialParser.ByteArrayToString(byte_buffer,bytes_read));
						System.Threading.Monitor.Exit(m_lock);
					
						//deliver messages to user as long as there is messages in the parser
						if (m_on_read!=null) //use callback
						{
							do
							{
								if (m_stop_read)
								{
									//close port
									m_close_port();
									overlap_event.Close();
									return;
								}

								System.Threading.Monitor.Enter(m_lock);
								//see if there are valid message in m_parser
								read_buffer = m_parser.Parse();
								System.Threading.Monitor.Exit(m_lock);

								if (read_buffer != null) //yep, we got something 
								{
									callback = new CallbackWrapper(this);
									callback.DoOnRead = true;
									callback.StringData = read_buffer;
									m_marshal_event(callback);
								}
							}
							while (read_buffer != null);
						}
						else //don't use callbacks
						{
							//signal that we have valid data
							m_noevents_read_ev.Set();
						}
					}
				}
				while (bytes_read != 0);

				//check timout here now when no data is received from serial port
				m_check_timeout();
			}
		}

		//read thread close port and signal
		private void m_close_port()
		{
			m_stop_write = true;
			m_write_ev.Set();
			Win32.CloseHandle(m_handle);
			m_handle = IntPtr.Zero;
			m_read_ended_ev.Set();
		}

		//function handling the write thread
		private unsafe void m_write_func()
		{
			int items_in_queue;  //used to hold current items in write queue
			string write_string; //current string to write to port
			int bytes_written = 0; //number of bytes written to port
			
			//used for callback calling
			CallbackWrapper callback = null;

			//for WriteFile in XP
			ManualResetEvent overlap_event = new ManualResetEvent(false);
			Win32.OVERLAPPED over;
			over.hEvent = overlap_event.Handle;
			over.Offset = 0;
			over.OffsetHigh = 0;
			over.Internal = IntPtr.Zero;
			over.InternalHigh = IntPtr.Zero;

			//run until read thread signals stop
			bool running = true; 
			while (running)
			{
				m_write_ev.WaitOne(); //wait for signal

				if (m_stop_write) //read thread wants us to stop
				{
					running = false;
					break;
				}

				System.Threading.Monitor.Enter(m_lock); //check for items in write queue
				items_in_queue = m_write_list.Count;
				while (items_in_queue!=0) //we have strings to write
				{
					write_string = (string)m_write_list[0]; //get the first string in queue
					m_write_list.Remove(write_string); //remove the string
					System.Threading.Monitor.Exit(m_lock); 
					//ok, we are outside lock now. it's important that no other lock calls 
					//are done inside m_check_timeout and when we call user events because
					//deadlocks may occur
					byte[] byte_array = SerialParser.StringToByteArray(write_string); //serialport data
					bytes_written = 0;
					try
					{
						// Timeout may have changed through Read or the Timeout property since the
						// last write. A failure to reapply it is ignored so the write still goes
						// out.
						if (m_last_timeout!=m_timeout)
							m_write_commtimeouts();
					}
					catch (Exception) {}
					bool OK = false;
					if (Win32.Platform == Platform.WinCE)
						OK = Win32.WriteFile(m_handle,byte_array,byte_array.Length,ref bytes_written,null);
					else
					{
						OK = Win32.WriteFile(m_handle,byte_array,byte_array.Length,ref bytes_written,&over);
						if (!OK)
							if (Win32.GetLastError()==Win32.ERROR_IO_PENDING)
							{
								overlap_event.WaitOne();
								OK = Win32.GetOverlappedResult(m_handle, &over, ref bytes_written, false);
								overlap_event.Reset();
							}
					}
					if (!OK)
						bytes_written=0;
					//return value to write()
					//OK, now we can dispatch event to user
					if (m_on_written!=null) 
					{
						callback = new CallbackWrapper(this);
						callback.DoOnWritten = true;
						callback.IntData=bytes_written;
						m_marshal_event(callback);
					}
					else
					{
						m_bytes_written=bytes_written;
						m_written_ev.Set();
					}
					//re-grab lock and check for new strings
					System.Threading.Monitor.Enter(m_lock);
					items_in_queue = m_write_list.Count;
				}
				System.Threading.Monitor.Exit(m_lock);
			}
			overlap_event.Close();
		}

		//dispatch thread function
		private void m_dispatch_func()
		{
			CallbackWrapper callback = null;
			int events_in_queue = 0;
			bool running = true;
			while (running)
			{
				m_dispatch_ev.WaitOne();

				if (m_stop_dispatch) //read thread wants us to stop
				{
					running = false;
					break;
				}

				System.Threading.Monitor.Enter(m_lock);
				events_in_queue = m_dispatch_list.Count;
				while (events_in_queue!=0) //if we have events waiting
				{
					callback = (CallbackWrapper)m_dispatch_list[0];
					m_dispatch_list.Remove(callback); //get event
					System.Threading.Monitor.Exit(m_lock);
					// With a Parent, each event runs on the Parent's thread through Invoke, which
					// waits for the handler to return. Events therefore reach the user one at a
					// time, in queue order.
					if (m_parent!=null) //dispatch in users thread
					{
						m_parent.Invoke(new EventHandler(callback.ChangeToMainThread));
						Thread.Sleep(0);
					}
					else
						DoEvent(callback);

					System.Threading.Monitor.Enter(m_lock);
					events_in_queue = m_dispatch_list.Count;
				}
				System.Threading.Monitor.Exit(m_lock);
			}
		}

		//send event to user
		private void m_marshal_event(CallbackWrapper wrapper)
		{
			// Events raised after a close has been requested are dropped. DoEvent checks the same
			// flag for events already queued.
			if (m_stop_read) return;
			System.Threading.Monitor.Enter(m_lock); //add event to dispatch list
			m_dispatch_list.Add(wrapper);
			System.Threading.Monitor.Exit(m_lock);
			m_dispatch_ev.Set(); //signal dispatch thread
		}

		internal void DoEvent(CallbackWrapper callback)
		{
			//execute user event
			if (m_stop_read) return;
			if (callback.DoOnRead)
			{
				m_on_read(callback.StringData);
				return;
			}

			if (callback.DoOnWritten)
			{
				m_on_written(callback.IntData);
				return;
			}

			if (callback.DoOnCTS)
			{
				m_on_cts(callback.BoolData);
				return;
			}

			if (callback.DoOnDCD)
			{
				m_on_dcd(callback.BoolData);
				return;
			}

			if (callback.DoOnDSR)
			{
				m_on_dsr(callback.BoolData);
				return;
			}

			if (callback.DoOnRI)
			{
				m_on_ri(callback.BoolData);
				return;
			}

			if (callback.DoOnForceClose)
				m_on_forceclose(callback.IntData);
		}

		//check timeout
		private void m_check_timeout()
		{
			if (m_on_read==null) return; //if no event, no use in calling a callback
			System.Threading.Monitor.Enter(m_lock); //check timeout
			if (m_countdown<=0)
			{
				System.Threading.Monitor.Exit(m_lock);
				return;
			}
			// Each idle pass of the read loop takes about SERIAL_TIMEOUT ms, so Timeout 1000
			// allows five passes without data before OnRead receives null. Received bytes reset
			// the countdown. Once it reaches zero it fires no more until it is reset.
			m_countdown-=SERIAL_TIMEOUT;
			int countdown=m_countdown;
			System.Threading.Monitor.Exit(m_lock);

			if (countdown<=0)
			{
				//we have a timeout
				//impossible to signal failure, unfortunately
				CallbackWrapper callback = new CallbackWrapper(this);
				callback.DoOnRead=true;
				callback.StringData=null;
				m_marshal_event(callback);
			}
		}

		//port list methods
		private static byte [] m_port_list_xp()
		{
			RegKey LocalMachine =  new RegKey((uint)RootKeys.LocalMachine);
			RegKey root = LocalMachine.OpenSubKey("Hardware\\DeviceMap\\SerialComm", true);
			if (root == null) 
			{
				LocalMachine.Dispose();
				return new byte[0];
			}
			string[] keys = root.GetValueNames();
			int count = keys.Length;
			ArrayList list = new ArrayList();
			string port = null;
			object value = null;
			byte port_number = 0;
			for (int k = 0; k < count;k++)
			{
				value = root.GetValue(keys[k]);
				if (value != null)
					try
					{
						port=value.ToString();
						port=port.Substring(3);
						// A value such as "COM3" gives 3 once the first three characters are
						// dropped. A result of 0 is skipped.
						port_number=(byte)m_string_to_int(port);
						if (port_number!=0)
							list.Add(port_number);
					}
					catch(Exception) {}
			}
			list.Sort();
			byte[] r = (byte[])list.ToArray(typeof(byte));
			LocalMachine.Dispose();
			root.Dispose();
			return r;
		}

		private static byte [] m_port_list_ce()
		{
			RegKey LocalMachine =  new RegKey((uint)RootKeys.LocalMachine);
			RegKey root = LocalMachine.OpenSubKey("Drivers\\Active", true);
			if (root == null) 
			{
				LocalMachine.Dispose();
				return new byte[0];
			}
			string[] keys = root.GetSubKeyNames();
			ArrayList list = new ArrayList();
			RegKey key = null;
			string port = null;
			object value = null;
			byte port_number = 0;
			for (int i = 0; i < keys.Length; i++)
			{
				key=root.OpenSubKey(keys[i], true);
				value=key!=null?key.GetValue("Name"):null;
				port=value!=null?value.ToString():null;
				if (port!=null)
					try
					{
						if (port.Substring(0,3).ToUpper()=="COM")
						{
							// Only the single character after "COM" is parsed, so "COM1:" gives 1.
							port=port.Substring(3,1);
							port_number=(byte)m_string_to_int(port);
							list.Add(port_number);
						}
					}
					catch(Exception) {}
				if (key!=null) key.Dispose();
			}
			list.Sort();
			byte[] r = (byte[])list.ToArray(typeof(byte));
			LocalMachine.Dispose();
			root.Dispose();
			return r;
		}

		//converts a numeric string to int
		private static int m_string_to_int(string s)
		{
			if (s==null)
				return 0;
			int r=0;
			int l=s.Length;
			if (l!=0)
			{
				char[] chars = s.ToCharArray();
				char c;
				// Only leading digits are parsed: "12:" gives 12, while "" and "x1" give 0. The
				// callers cast the result to byte, so 300 becomes 44.
				for (int i = 0; i < l; i++)
				{
					c=chars[i];
					if (c<'0' || c>'9')
						break;
					r*=10;
					r+=(c-'0');
				}
			}
			return r;
		}

		//throw exception with message
		private void m_throw(string msg)
		{
			throw new Exception(msg);	
		}

		public class ProcessInfo
		{
			public IntPtr hProcess;
			public IntPtr hThread;
			public IntPtr ProcessID;
			public IntPtr ThreadID;
		}
	}
}

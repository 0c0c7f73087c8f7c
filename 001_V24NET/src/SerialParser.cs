/*
 * Buffers text that arrives in pieces and cuts complete messages off its front, one per Parse
 * call. Write appends, Parse returns the next message or null and removes what it used, and Reset
 * empties the buffer. A message starts after StartTrigger when one is set. It ends at EndTrigger,
 * or else after BufferSize characters, or else at the end of the buffered text.
 */
using System;
using System.Text;

namespace V24NET
{
	//collects received text and cuts it into the messages that Read and OnRead hand over
	internal class SerialParser
	{
		private StringBuilder m_buffer = new StringBuilder();
		private string m_start_trigger = null;
		private string m_end_trigger = null;
		private int m_buffer_size = 0;

		public string StartTrigger
		{
			get {return m_start_trigger;}
			set {m_start_trigger=value;}
		}

		public string EndTrigger
		{
			get {return m_end_trigger;}
			set {m_end_trigger=value;}
		}

		//message length without triggers, 0 is no limit
		public int BufferSize
		{
			get {return m_buffer_size;}
			set {m_buffer_size=value;}
		}

		public void Reset()
		{
			m_buffer.Length = 0;
		}

		//append received text
		public void Write(string Data)
		{
			m_buffer.Append(Data);
		}

		//next complete message, or null
		public string Parse()
		{
			string buffer = m_buffer.ToString();
			int start = 0;
			if (!String.IsNullOrEmpty(m_start_trigger))
			{
				//text before the start trigger is dropped
				int s = buffer.IndexOf(m_start_trigger, StringComparison.Ordinal);
				// With no start trigger found the whole buffer stays, so a trigger split across
				// two writes is still found later.
				if (s < 0) return null;
				m_buffer.Remove(0, s);
				buffer = buffer.Substring(s);
				start = m_start_trigger.Length;
			}
			int length;
			int used;
			// An end trigger takes precedence over BufferSize. Example: buffer "xx<ab>y" with
			// triggers "<" and ">" gives s=2, e=3, length 2 and used 4, so "ab" is returned and
			// "y" stays.
			if (!String.IsNullOrEmpty(m_end_trigger))
			{
				int e = buffer.IndexOf(m_end_trigger, start, StringComparison.Ordinal);
				if (e < 0) return null;
				length = e - start;
				used = e + m_end_trigger.Length;
			}
			else if (m_buffer_size > 0)
			{
				if (buffer.Length - start < m_buffer_size) return null;
				length = m_buffer_size;
				used = start + length;
			}
			else
			{
				if (buffer.Length == start) return null;
				length = buffer.Length - start;
				used = buffer.Length;
			}
			// used also covers both triggers, which are removed but not returned.
			m_buffer.Remove(0, used);
			return buffer.Substring(start, length);
		}

		//one char per byte
		public static string ByteArrayToString(byte[] data, int count)
		{
			char[] chars = new char[count];
			for (int i = 0; i < count; i++)
				chars[i] = (char)data[i];
			return new string(chars);
		}

		public static byte[] StringToByteArray(string data)
		{
			byte[] bytes = new byte[data.Length];
			for (int i = 0; i < data.Length; i++)
				bytes[i] = (byte)data[i];
			return bytes;
		}
	}
}

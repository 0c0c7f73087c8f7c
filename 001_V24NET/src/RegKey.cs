using System;
using Microsoft.Win32;

namespace V24NET
{
	//registry key read by Port.List
	internal class RegKey : IDisposable
	{
		private RegistryKey m_key;

		//rootKey is one of RootKeys
		public RegKey(uint rootKey)
		{
			m_key = RegistryKey.OpenBaseKey((RegistryHive)unchecked((int)rootKey), RegistryView.Default);
		}

		private RegKey(RegistryKey key)
		{
			m_key = key;
		}

		//null when the key does not exist
		public RegKey OpenSubKey(string name, bool writable)
		{
			RegistryKey key = m_key.OpenSubKey(name, writable);
			return key == null ? null : new RegKey(key);
		}

		public string[] GetValueNames()
		{
			return m_key.GetValueNames();
		}

		public object GetValue(string name)
		{
			return m_key.GetValue(name);
		}

		public string[] GetSubKeyNames()
		{
			return m_key.GetSubKeyNames();
		}

		public void Dispose()
		{
			m_key.Close();
		}
	}
}

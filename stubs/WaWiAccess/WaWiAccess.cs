// Stand-in for WaWiAccess, the client library of a merchandise-management system (a host program that no
// registry serves). Only the members that 004_MelvaRex calls. The system's install folder (KompassPath) is
// the setting WAWI_KOMPASS_PATH; its selection dialog is played from the plain catalogue file artikel.txt
// in that folder, one article a line as "kbaNr;article".
using System;
using System.Collections.Generic;
using System.IO;
using WaWiAccess.WaWiService;

namespace WaWiAccess
{
	public interface IhBaseCallback
	{
		void cb_OnCloseDlgQuery(object sender, EventArgs e);
		void cb_CarDone(object sender, CarDoneEventArgs e);
		void cb_OnGetArtikel(object sender, OnGetArtikelEventArgs e);
		void cb_SessionFaulted(object sender, EventArgs e);
		void cb_SessionEnded(object sender, EventArgs e);
		void service_BestellungDone(object sender, string e);
	}

	public interface IWaWiSession
	{
		List<string> WarenkorbItems { get; }
	}

	public class WaWiSession : IWaWiSession
	{
		private IhBaseCallback callback;

		public List<string> WarenkorbItems { get; } = new List<string>();

		public string KompassPath
		{
			get { return Environment.GetEnvironmentVariable("WAWI_KOMPASS_PATH"); }
		}

		public void Initialize(IhBaseCallback callback)
		{
			this.callback = callback;
		}

		/// <summary>
		/// Plays the selection dialog: the catalogue's articles for kbaNr go into the basket, then the
		/// dialog closes and the session ends.
		/// </summary>
		public void StartSessionArtikelauswahl(string kbaNr, string text, int number)
		{
			foreach (string line in File.ReadAllLines(Path.Combine(KompassPath, "artikel.txt")))
			{
				string[] parts = line.Split(new[] { ';' }, 2);
				if (parts.Length == 2 && parts[0].Trim() == kbaNr)
					WarenkorbItems.Add(parts[1].Trim());
			}

			callback.cb_OnCloseDlgQuery(this, EventArgs.Empty);
			callback.cb_SessionEnded(this, EventArgs.Empty);
		}
	}
}

namespace WaWiAccess.WaWiService
{
	public class CarDoneEventArgs : EventArgs
	{
	}

	public class OnGetArtikelEventArgs : EventArgs
	{
	}
}

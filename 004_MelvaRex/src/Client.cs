/*
 * Exposes a COM-visible client that opens a WaWi article selection for a KBA number and hands the
 * chosen basket items back to the calling object. Artikelauswahl attaches a callback that keeps
 * the caller and the session. When the dialog closes, the callback joins the basket items, passes
 * them to the caller's OnGetArtikel method and empties the basket. Available checks whether a
 * fresh session reports a non-blank KompassPath.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using WaWiAccess;
using WaWiAccess.WaWiService;

namespace MelvaRex
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	public class Client
	{
		/// <summary>
		/// Startet die Artikelauswahl bei WaWi
		/// </summary>
		/// <param name="client">Parent-Objekt</param>
		/// <param name="kbaNr">KbaNr.</param>
		public void Artikelauswahl(object client, string kbaNr)
		{
			// neue WaWi-Session starten
			WaWiSession session = new WaWiSession();

			// Callback starten
			session.Initialize(new CallBack(client, session));

			session.StartSessionArtikelauswahl(kbaNr, "", 0);
		} 

		public bool Available()
		{
			WaWiSession session = new WaWiSession();

			// Nothing is started here; an empty or whitespace path counts as unavailable.
			return !string.IsNullOrWhiteSpace(session.KompassPath);
		}
	}

	internal class CallBack : IhBaseCallback
	{
		private readonly object client;
		private readonly IWaWiSession session;

		public CallBack(object c, IWaWiSession s)
		{
			client = c;
			session = s;
		}



		public void cb_OnCloseDlgQuery(object sender, EventArgs e)
		{
			// Warenkorb übergeben und leeren
			if (session.WarenkorbItems.Count == 0)
				return;

			// Each item ends with its own line break, so items A and B become A, break, B, break.
			StringBuilder items = new StringBuilder();

			foreach (string item in session.WarenkorbItems)
				items.AppendLine(item);

			// Through dynamic, OnGetArtikel is resolved at run time; a missing method or an error
			// inside it is only logged.
			try
			{
				((dynamic)client).OnGetArtikel(items.ToString());
			}
			catch (Exception ex)
			{
				System.Diagnostics.Debugger.Log(1, "ERROR", ex.Message);
			}

			// The basket is cleared even after a failed call, so the same items are not sent again
			// on a later close.
			session.WarenkorbItems.Clear();
		}

		/// <summary>
		/// The remaining handlers have empty bodies, so these session events are ignored.
		/// </summary>
		public void cb_CarDone(object sender, CarDoneEventArgs e)
		{
		}

		public void cb_OnGetArtikel(object sender, OnGetArtikelEventArgs e)
		{
		}

		public void cb_SessionFaulted(object sender, EventArgs e)
		{
		}

		public void cb_SessionEnded(object sender, EventArgs e)
		{
		}

		public void service_BestellungDone(object sender, string e)
		{
		}
	}
}

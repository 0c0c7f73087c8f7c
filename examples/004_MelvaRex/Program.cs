using System;
using MelvaRex;

// The host program's part: it creates Client and passes itself to Artikelauswahl.
public class Host
{
	public void OnGetArtikel(string artikel)
	{
		Console.Write("OnGetArtikel:" + Environment.NewLine + artikel);
	}

	static void Main()
	{
		Client client = new Client();
		bool available = client.Available();
		Console.WriteLine("Available: " + available);
		if (!available) return;
		Console.WriteLine("Artikelauswahl 0005");
		client.Artikelauswahl(new Host(), "0005");
		Console.WriteLine("Artikelauswahl 9999");
		client.Artikelauswahl(new Host(), "9999");
	}
}

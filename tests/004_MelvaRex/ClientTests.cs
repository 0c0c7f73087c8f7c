/*
 * Checks Client against an article file in a temporary folder named by WAWI_KOMPASS_PATH.
 * Available is true while the variable is set and false without it, and Artikelauswahl looks up a
 * key in the file and passes the matching names to the host's OnGetArtikel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MelvaRex;
using Xunit;

namespace Tests.MelvaRexTests
{
    // The host program's side: Client calls OnGetArtikel on it late-bound.
    public class Host
    {
        public readonly List<string> Received = new List<string>();
        public void OnGetArtikel(string artikel) { Received.Add(artikel); }
    }

    public class ClientTests : IDisposable
    {
        /// <summary>
        /// A fresh folder for each test instance; Dispose deletes it after resetting the variable.
        /// </summary>
        readonly string kompass = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public ClientTests()
        {
            Directory.CreateDirectory(kompass);
            File.WriteAllLines(Path.Combine(kompass, "artikel.txt"), new[] { "0005;Bremsbelag", "0600;Zündkerze", "0005;Ölfilter" });
            Environment.SetEnvironmentVariable("WAWI_KOMPASS_PATH", kompass);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("WAWI_KOMPASS_PATH", null);
            Directory.Delete(kompass, true);
        }

        [Fact]
        public void Available_tells_whether_the_system_is_installed()
        {
            Assert.True(new Client().Available());
            Environment.SetEnvironmentVariable("WAWI_KOMPASS_PATH", null);
            Assert.False(new Client().Available());
        }

        [Fact]
        public void Artikelauswahl_hands_the_basket_to_the_host()
        {
            var host = new Host();
            new Client().Artikelauswahl(host, "0005");
            new Client().Artikelauswahl(host, "9999");
            // Both rows with 0005 come in one call, each name followed by NewLine, and the
            // unmatched 9999 gives no call at all.
            Assert.Equal(new[] { "Bremsbelag" + Environment.NewLine + "Ölfilter" + Environment.NewLine }, host.Received);
        }
    }
}

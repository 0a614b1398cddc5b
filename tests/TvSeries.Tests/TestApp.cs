using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TvSeries.Helpers;
using TvSeries.Host;
using TvSeries.Models;
using Xamarin.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TvSeries.Tests
{
    /// <summary>
    /// Starts the app as the Host does, against the OMDb stand-in on loopback, and acts as a user would.
    /// </summary>
    static class TestApp
    {
        public static readonly ShowModel HarborLights = new ShowModel { imdbID = "tt9100001", Title = "Harbor Lights", totalSeasons = 3 };
        public static readonly ShowModel IronOrchard = new ShowModel { imdbID = "tt9100003", Title = "Iron Orchard", totalSeasons = 2 };

        /// <summary>
        /// The static constructor runs once, before the first helper is used, so the address is set
        /// before any service reads it.
        /// </summary>
        static TestApp()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Environment.SetEnvironmentVariable("OMDB_ADDRESS", OmdbServer.Omdb.Start(port));
        }

        /// <summary>Starts with nothing stored but the given shows.</summary>
        public static App Start(params ShowModel[] shows)
        {
            // Empty strings clear every stored list, and the last-check times are set to zero, so
            // each test starts from the same stored state.
            Settings.MyShows = Settings.WatchedEpisodes = Settings.Seasons = Settings.EpisodesForScheduling = "";
            Settings.LastEpisodesCheck = Settings.LastShowCheck = 0;
            foreach (var show in shows) Settings.AddToMyShows(show);
            return Platform.Start();
        }

        /// <summary>
        /// This assumes MainPage is a NavigationPage; the cast throws for any other page.
        /// </summary>
        public static Page Top(App app) => ((NavigationPage)app.MainPage).CurrentPage;

        public static T Find<T>(Element element, Func<T, bool> match = null) where T : Element
        {
            // The search is depth-first: the element itself first, then its logical children in
            // order. It returns null when nothing matches.
            if (element is T found && (match == null || match(found))) return found;
            return ((IElementController)element).LogicalChildren.Select(child => Find(child, match)).FirstOrDefault(t => t != null);
        }

        public static void TapImage(Page page, string source = null)
        {
            var image = Find<Image>(page, i => source == null || (i.Source as FileImageSource)?.File == source);
            // Single throws unless the image has exactly one tap recognizer.
            image.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(image);
        }

        public static void Click(Page page, string text) => ((IButtonController)Find<Button>(page, b => b.Text == text)).SendClicked();

        /// <summary>Makes the rows as a renderer does and taps one.</summary>
        public static void TapRow(Page page, int index)
        {
            var list = Find<ListView>(page);
            // Indexing TemplatedItems makes the row's cell, which is then passed with its index as
            // the tapped row.
            list.NotifyRowTapped(index, list.TemplatedItems[index]);
        }

        public static void Until(Func<bool> condition)
        {
            // The condition is polled every 20 ms. After 10 seconds a TimeoutException ends the
            // test.
            var end = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                if (DateTime.Now > end) throw new TimeoutException();
                Thread.Sleep(20);
            }
        }
    }
}

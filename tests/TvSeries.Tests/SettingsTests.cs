/*
 * Checks that the stored lists in Settings stay keyed uniquely and that the episode id counter
 * moves up by one on each call.
 */
using System.Linq;
using TvSeries.Helpers;
using TvSeries.Models;
using Xunit;

namespace TvSeries.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void StoredListsKeepTheirKeysUnique()
        {
            TestApp.Start();

            Settings.AddToMyShows(TestApp.HarborLights);
            // A show whose imdbID is already stored is ignored, so the first title stays.
            Settings.AddToMyShows(new ShowModel { imdbID = "tt9100001", Title = "Copy" });
            Assert.Equal("Harbor Lights", Settings.GetMyShows().Single().Title);

            Settings.AddSeason(new SeasonModel { ShowId = "a", SeasonId = "1", WatchedEpisodes = 1 });
            Settings.AddSeason(new SeasonModel { ShowId = "b", SeasonId = "1", WatchedEpisodes = 2 });
            // Seasons are keyed by ShowId and SeasonId together. Adding a3 replaces a1 and goes to
            // the end, giving b2 then a3.
            Settings.AddSeason(new SeasonModel { ShowId = "a", SeasonId = "1", WatchedEpisodes = 3 });
            Assert.Equal(new[] { "b2", "a3" }, Settings.GetSeasons().Select(s => s.ShowId + s.WatchedEpisodes));

            var episode = new ScheduledEpisodeModel { imdbID = "e", ShowImdbID = "a" };
            Settings.RecordEpisodesForScheduling(new[] { episode }.ToList());
            Settings.MarkAsScheduled(episode);
            // An episode that is already marked as scheduled is not queued again when it is
            // recorded a second time.
            Settings.RecordEpisodesForScheduling(new[] { new ScheduledEpisodeModel { imdbID = "e", ShowImdbID = "a" } }.ToList());
            Assert.Empty(Settings.GetEpisodesForScheduling());
            Assert.Single(Settings.GetScheduledEpisodes());

            // The left call runs first, so the right call must return one more than it.
            Assert.Equal(Settings.GetNextEpisodeId() + 1, Settings.GetNextEpisodeId());
        }
    }
}

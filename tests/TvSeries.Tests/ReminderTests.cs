using System.Linq;
using Newtonsoft.Json;
using TvSeries.Helpers;
using TvSeries.Host;
using TvSeries.Models;
using Xunit;

namespace TvSeries.Tests
{
    public class ReminderTests
    {
        [Fact]
        public void StartSchedulesUnreleasedEpisodesOncePerDay()
        {
            TestApp.Start(TestApp.HarborLights, TestApp.IronOrchard);

            var scheduled = Settings.GetScheduledEpisodes().Single();
            Assert.Equal(("tt9100003s2e3", "tt9100003", "Iron Orchard 2.3"), (scheduled.imdbID, scheduled.ShowImdbID, scheduled.Title));
            Assert.Equal(new System.DateTime(2099, 4, 6), scheduled.ReleaseDate);

            // The episode is written back unscheduled and the app is started again the same day.
            // The queue still holds exactly one entry, which is how the test checks that the daily
            // step is not run twice.
            scheduled.IsScheduled = false;
            Settings.EpisodesForScheduling = JsonConvert.SerializeObject(new[] { scheduled });
            Platform.Start();
            Assert.Single(Settings.GetEpisodesForScheduling());
        }

        [Fact]
        public void StartRefreshesStoredShows()
        {
            TestApp.Start(new ShowModel { imdbID = "tt9100002", Title = "Old title", totalSeasons = 1 });

            var show = Settings.GetMyShows().Single();
            Assert.Equal(("Harbor Patrol", 2, "6.9"), (show.Title, show.totalSeasons, show.imdbRating));
            Assert.Empty(Settings.GetEpisodesForScheduling());
        }
    }
}

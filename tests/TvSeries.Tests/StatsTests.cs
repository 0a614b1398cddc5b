/*
 * Follows the hidden path to the statistics: the episode poster opens an image page, and every
 * fifth tap on it opens the stats page, which adds up watched runtimes and lists scheduled
 * episodes.
 */
using System.Linq;
using TvSeries.Helpers;
using TvSeries.Models;
using TvSeries.ViewModels;
using TvSeries.Views;
using Xunit;

namespace TvSeries.Tests
{
    public class StatsTests
    {
        [Fact]
        public void PosterOpensImageAndEveryFifthTapTheStats()
        {
            var app = TestApp.Start(TestApp.HarborLights, TestApp.IronOrchard);
            // The two marks give 45 + 50 = 95 minutes, which the stats page shows as 1 h 35 min.
            Settings.AddWatchedEpisode(new EpisodeModel { imdbID = "a", Runtime = "45 min" });
            Settings.AddWatchedEpisode(new EpisodeModel { imdbID = "b", Runtime = "50 min" });
            // Row 0 of season 1 opens the first episode's details, and tapping the image there
            // opens the poster page.
            TestApp.TapRow(EpisodesTests.OpenSeason(app, 1), 0);
            TestApp.TapImage(TestApp.Top(app));

            var image = Assert.IsType<ImagePage>(TestApp.Top(app));
            Assert.Equal("https://posters.example/harbor-lights.jpg", ((ImagePageViewModel)image.BindingContext).UrlAddress);
            // Taps 1 to 4 leave the poster on top; the fifth tap below opens the stats page.
            for (var tap = 1; tap < 5; tap++) TestApp.TapImage(image);
            Assert.Same(image, TestApp.Top(app));
            TestApp.TapImage(image);

            var stats = Assert.IsType<StatsPage>(TestApp.Top(app));
            Assert.Equal("Total time: 1 h 35 min", ((StatsPageViewModel)stats.BindingContext).TotalTime);
            TestApp.Click(stats, "Scheduled episodes");

            // Iron Orchard 2.3 is the only unreleased episode, so starting the app scheduled it.
            var scheduled = Assert.IsType<ScheduledEpisodes>(TestApp.Top(app));
            Assert.Equal("Iron Orchard 2.3", ((ScheduledEpisodesViewModel)scheduled.BindingContext).Results.Single().Title);
        }
    }
}

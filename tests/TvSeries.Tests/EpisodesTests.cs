/*
 * Drives the seasons and episodes screens as a user would, with Harbor Lights saved: it taps rows
 * to open a season, its episodes and their details, toggles watched switches, answers the "Mark
 * season as watched" action sheet, and checks what Settings stores and what the seasons list shows
 * after going back. Each test starts afresh through TestApp.Start, which clears the stored lists,
 * so no test depends on another.
 */
using System.Linq;
using TvSeries.Helpers;
using TvSeries.Models;
using TvSeries.ViewModels;
using TvSeries.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace TvSeries.Tests
{
    public class EpisodesTests
    {
        /// <summary>Opens the saved show's season from My Shows; the rows are made as a renderer does.</summary>
        internal static EpisodesPage OpenSeason(App app, int season)
        {
            // The first tap opens the only saved show, row 0 of My Shows. Rows count from 0, so
            // season 2 is row 1.
            TestApp.TapRow(TestApp.Top(app), 0);
            TestApp.TapRow(TestApp.Top(app), season - 1);
            var page = Assert.IsType<EpisodesPage>(TestApp.Top(app));
            // Enumerating the templated items makes every row's cell and switch. Rows that are
            // never made record nothing, so RowSwitch and season marking both need this step.
            TestApp.Find<ListView>(page).TemplatedItems.ToList();
            return page;
        }

        /// <summary>
        /// Indexing TemplatedItems makes the cell if it does not exist yet; the switch is then
        /// found inside its view.
        /// </summary>
        static Switch RowSwitch(Page page, int row) => TestApp.Find<Switch>(((ViewCell)TestApp.Find<ListView>(page).TemplatedItems[row]).View);

        /// <summary>
        /// Sorting the ids makes the checks independent of the order in which marks are stored.
        /// </summary>
        static string[] Watched() => Settings.GetWatchedEpisodes().Select(e => e.imdbID).OrderBy(id => id).ToArray();

        static void AnswerSheet(string answer, System.Action action)
        {
            var subscriber = new object();
            // With no platform to show the sheet, Page.DisplayActionSheet only sends this
            // MessagingCenter signal, and SetResult completes the awaited choice with the given
            // answer.
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, sheet) => sheet.SetResult(answer));
            action();
            // Unsubscribing here stops later sheets in the same test from being answered by this
            // handler.
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName);
        }

        [Fact]
        public void SeasonsListEachSeasonWithItsStatus()
        {
            var app = TestApp.Start(TestApp.HarborLights);
            TestApp.TapRow(TestApp.Top(app), 0);

            var page = Assert.IsType<SeasonsPage>(TestApp.Top(app));
            var viewModel = (SeasonsPageViewModel)page.BindingContext;
            Assert.Equal("Harbor Lights", page.Title);
            Assert.Equal(new[] { "Season 1", "Season 2", "Season 3" }, viewModel.Seasons.Select(s => s.Title));
            Assert.All(viewModel.Seasons, s => Assert.Equal("Not watched", s.Status));

            // Tapping the poster image on the seasons page opens the show details.
            TestApp.TapImage(page);
            Assert.IsType<ShowDetailsPage>(TestApp.Top(app));
        }

        [Fact]
        public void EpisodesShowDetailsAndStoreWatchedMarks()
        {
            var app = TestApp.Start(TestApp.HarborLights);
            var page = OpenSeason(app, 2);
            var rows = ((EpisodesPageViewModel)page.BindingContext).Results;

            Assert.Equal("Season 2", page.Title);
            Assert.Equal(new[] { "Fog Bank", "Salt", "Undertow" }, rows.Select(e => e.Title));
            Assert.Equal(("Episode: 1", "45 min", "08.03.2012"), (rows[0].Episode, rows[0].Runtime, rows[0].ReleasedDateString));

            // Row 1 of season 2 is episode 2, so its id ends in s2e2, and the season summary
            // counts 1 watched episode.
            RowSwitch(page, 1).IsToggled = true;
            Assert.Equal(new[] { "tt9100001s2e2" }, Watched());
            Assert.Equal(1, Settings.GetSeasons().Single(s => s.SeasonId == "2").WatchedEpisodes);
            RowSwitch(page, 1).IsToggled = false;
            Assert.Empty(Watched());

            AnswerSheet("Only this season", () => TestApp.Click(page, "Mark season as watched"));
            Assert.Equal(new[] { "tt9100001s2e1", "tt9100001s2e2", "tt9100001s2e3" }, Watched());

            // Popping the episodes page makes the navigation stub call OnNavigatedTo on the
            // seasons view model, and this check relies on the statuses being rebuilt at that
            // point: season 2 now reads 3 of 3.
            app.MainPage.SendBackButtonPressed();
            var seasons = (SeasonsPageViewModel)TestApp.Top(app).BindingContext;
            Assert.Equal(new[] { "Not watched", "Watched 3 of 3", "Not watched" }, seasons.Seasons.Select(s => s.Status));
        }

        [Fact]
        public void MarkingSeasonsStoresMarksAndSummaries()
        {
            var app = TestApp.Start(TestApp.HarborLights);
            var page = OpenSeason(app, 2);

            // Marking from season 2 with "All previous seasons" covers seasons 1 and 2, giving 3 +
            // 3 = 6 ids and none from season 3.
            AnswerSheet("All previous seasons", () => TestApp.Click(page, "Mark season as watched"));

            Assert.Equal(6, Watched().Length);
            Assert.All(Watched(), id => Assert.DoesNotContain("s3", id));
            app.MainPage.SendBackButtonPressed();
            var seasons = (SeasonsPageViewModel)TestApp.Top(app).BindingContext;
            Assert.Equal(new[] { "Watched 3 of 3", "Watched 3 of 3", "Not watched" }, seasons.Seasons.Select(s => s.Status));

            // Rows that a renderer has not made yet (off screen) record nothing themselves.
            TestApp.TapRow(TestApp.Top(app), 2);
            AnswerSheet("Only this season", () => TestApp.Click(TestApp.Top(app), "Mark season as watched"));
            app.MainPage.SendBackButtonPressed();
            // Season 3 has two episodes. Its status still reaches 2 of 2, so the stored season
            // summary comes from the marking itself and not from the rows.
            Assert.Equal("Watched 2 of 2", seasons.Seasons[2].Status);
        }

        [Fact]
        public void EpisodeDetailsSwitchIsStoredThroughTheRow()
        {
            var app = TestApp.Start(TestApp.HarborLights);
            var episodes = OpenSeason(app, 1);
            // Row 2 of season 1 is episode 3, which opens its details page.
            TestApp.TapRow(episodes, 2);

            var page = Assert.IsType<EpisodeDetailsPage>(TestApp.Top(app));
            var viewModel = (EpisodeDetailsPageViewModel)page.BindingContext;
            Assert.Equal(("The Keeper", "Ivo Penn, Lena Hart"), (page.Title, viewModel.Detail.Actors));

            TestApp.Find<Switch>(page).IsToggled = true;
            Assert.Equal(new[] { "tt9100001s1e3" }, Watched());
            // The episodes page stays below the details page on the stack, and its row for the
            // same episode now shows the mark.
            Assert.True(RowSwitch(episodes, 2).IsToggled);
        }

        [Fact]
        public void RemoveShowFromTheSeasonsToolbar()
        {
            var app = TestApp.Start(TestApp.HarborLights);
            TestApp.TapRow(TestApp.Top(app), 0);

            ((IMenuItemController)TestApp.Top(app).ToolbarItems.Single(i => i.Text == "Remove show")).Activate();

            Assert.Empty(Settings.GetMyShows());
            Assert.False(((MyShowsPageViewModel)TestApp.Top(app).BindingContext).HasItems);
        }
    }
}

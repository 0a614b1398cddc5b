using System;
using System.Linq;
using TvSeries.Controls;
using TvSeries.Helpers;
using TvSeries.Services;
using TvSeries.ViewModels;
using TvSeries.Views;
using Xamarin.Forms;
using Xunit;

namespace TvSeries.Tests
{
    public class SearchTests
    {
        static SearchShowsPageViewModel Search(Page page, string text)
        {
            var viewModel = (SearchShowsPageViewModel)page.BindingContext;
            // The search runs in the background, so the wait below can end only once Results holds
            // a new list and IsBusy is false. Until throws after 10 seconds.
            var before = viewModel.Results;
            TestApp.Find<CustomEntry>(page).Text = text;
            TestApp.TapImage(page, "search_32.png");
            TestApp.Until(() => viewModel.Results != before && !viewModel.IsBusy);
            return viewModel;
        }

        [Fact]
        public void SearchListsMatchesAndGoesBack()
        {
            var app = TestApp.Start();
            ((IMenuItemController)TestApp.Top(app).ToolbarItems.Single()).Activate();
            var page = Assert.IsType<SearchShowsPage>(TestApp.Top(app));
            var viewModel = (SearchShowsPageViewModel)page.BindingContext;

            TestApp.Find<CustomEntry>(page).Text = "   ";
            TestApp.TapImage(page, "search_32.png");
            // Text that is only spaces starts no search, so Results stays null.
            Assert.Null(viewModel.Results);

            Search(page, "harbor");
            Assert.Equal(new[] { "Harbor Lights 2011–2013", "Harbor Patrol 2015–2016" }, viewModel.Results.Select(s => $"{s.Title} {s.Year}"));
            Assert.True(TestApp.Find<ListView>(page).IsVisible);

            Search(page, "no such show");
            Assert.Empty(viewModel.Results);
            // When there are no matches, the hint label's StackLayout is made visible in place of
            // the list.
            Assert.True(TestApp.Find<Label>(page, l => l.Text.StartsWith("Enter the name")).Parent is StackLayout { IsVisible: true });

            TestApp.TapImage(page, "back_white_24.png");
            Assert.IsType<MyShowsPage>(TestApp.Top(app));
        }

        [Fact]
        public void DetailsAddAndRemoveTheShow()
        {
            var app = TestApp.Start();
            ((IMenuItemController)TestApp.Top(app).ToolbarItems.Single()).Activate();
            Search(TestApp.Top(app), "orchard");
            TestApp.TapRow(TestApp.Top(app), 0);

            var page = Assert.IsType<ShowDetailsPage>(TestApp.Top(app));
            var viewModel = (ShowDetailsPageViewModel)page.BindingContext;
            // The details load in the background, so the checks wait until IsBusy clears.
            TestApp.Until(() => !viewModel.IsBusy);
            Assert.Equal("Iron Orchard", page.Title);
            Assert.Equal("Kit Rowan, Sol Amari", viewModel.Detail.Actors);
            Assert.Equal(2, viewModel.Detail.totalSeasons);
            Assert.False(viewModel.IsFavourite);

            TestApp.Click(page, "Add to my shows");
            Assert.True(viewModel.IsFavourite && Settings.IsFavouriteShow("tt9100003"));
            TestApp.Click(page, "Remove from my shows");
            Assert.False(viewModel.IsFavourite || Settings.IsFavouriteShow("tt9100003"));
            TestApp.Click(page, "Add to my shows");

            // Two back presses pop the details page and then the search page, which returns to My
            // Shows, now listing the added show.
            app.MainPage.SendBackButtonPressed();
            app.MainPage.SendBackButtonPressed();
            var myShows = (MyShowsPageViewModel)TestApp.Top(app).BindingContext;
            Assert.Equal("Iron Orchard", myShows.Results.Single().Title);
        }

        [Fact]
        public async System.Threading.Tasks.Task FailedCallsGiveEmptyResultsAndAnError()
        {
            var address = Environment.GetEnvironmentVariable("OMDB_ADDRESS");
            // The test relies on each service taking the address when it is constructed. Both are
            // built while the variable points at loopback port 9, and the variable is restored
            // before any other service is made.
            Environment.SetEnvironmentVariable("OMDB_ADDRESS", "http://127.0.0.1:9/");
            var search = new SearchService();
            var shows = new ShowService();
            Environment.SetEnvironmentVariable("OMDB_ADDRESS", address);

            Assert.Empty((await search.SearchAsync("harbor")).Search);
            Assert.True(search.HasError && search.ErrorMessage != null);
            Assert.Empty(shows.GetEpisodes("tt9100001", "1"));
            Assert.Null((await shows.GetShowAsync("tt9100001")).imdbID);
            Assert.True(shows.HasError);

            var online = new ShowService();
            Assert.Null((await online.GetShowAsync("tt0000000")).imdbID);
            Assert.Equal("Incorrect IMDb ID.", online.ErrorMessage);
        }
    }
}

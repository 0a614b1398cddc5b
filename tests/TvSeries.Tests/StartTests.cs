/*
 * Checks the first page after start: My Shows lists the saved shows sorted by title, or shows its
 * empty state when none are saved.
 */
using System.Linq;
using TvSeries.ViewModels;
using TvSeries.Views;
using Xamarin.Forms;
using Xunit;

namespace TvSeries.Tests
{
    public class StartTests
    {
        [Fact]
        public void OpensMyShowsListingSavedShowsByTitle()
        {
            // The shows are saved out of alphabetical order, so the row order below comes from
            // sorting by title.
            var app = TestApp.Start(TestApp.IronOrchard, TestApp.HarborLights);

            var navigationPage = Assert.IsType<NavigationPage>(app.MainPage);
            var page = Assert.IsType<MyShowsPage>(navigationPage.CurrentPage);
            Assert.Equal("My TvSeries", page.Title);
            var rows = TestApp.Find<ListView>(page).TemplatedItems.Cast<ViewCell>();
            Assert.Equal(new[] { "Harbor Lights", "Iron Orchard" }, rows.Select(r => TestApp.Find<Label>(r.View).Text));
        }

        [Fact]
        public void ShowsEmptyStateWithoutSavedShows()
        {
            var page = TestApp.Top(TestApp.Start());

            Assert.False(((MyShowsPageViewModel)page.BindingContext).HasItems);
            Assert.True(TestApp.Find<Label>(page, l => l.Text == "Your list is empty.").Parent is StackLayout { IsVisible: true });
            Assert.False(TestApp.Find<ListView>(page).IsVisible);
        }
    }
}

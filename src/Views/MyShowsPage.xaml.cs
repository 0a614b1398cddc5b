/*
 * Builds the page and adds a search-icon toolbar item wired to the view model's add-show command.
 */
using TvSeries.ViewModels;
using Xamarin.Forms;

namespace TvSeries.Views
{
    public partial class MyShowsPage : ContentPage
    {
        public MyShowsPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");

            InitToolbar();
        }

        private void InitToolbar()
        {
            var findTvShowsItem = new ToolbarItem();
            findTvShowsItem.Icon = new FileImageSource { File = "search_32.png" };
            // The cast yields null, and this line throws, unless BindingContext already holds a
            // MyShowsPageViewModel when the constructor calls InitToolbar.
            findTvShowsItem.Command = (BindingContext as MyShowsPageViewModel).AddTvShowCommand;

            this.ToolbarItems.Add(findTvShowsItem);
        }
    }
}

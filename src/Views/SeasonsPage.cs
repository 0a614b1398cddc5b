/*
 * Builds the seasons page and adds a toolbar item that runs the view model's remove-show command.
 */
using Xamarin.Forms;

namespace TvSeries.Views
{
    public partial class SeasonsPage : Xamarin.Forms.ContentPage
    {
        public SeasonsPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");

            InitToolbar();
        }

        void InitToolbar()
        {
            // BindingContext must already be a SeasonsPageViewModel here; otherwise the as-cast
            // yields null and reading the command throws.
            var menuItem = new Xamarin.Forms.ToolbarItem() {
                Icon = new FileImageSource(),
                Text = "Remove show",
                Command = (BindingContext as ViewModels.SeasonsPageViewModel).RemoveFromMyShowsCommand
            };
            this.ToolbarItems.Add(menuItem);
        }
    }
}

/*
 * Loads the page's XAML layout and blanks its navigation back-button text.
 */
using TvSeries.Converters;
using Xamarin.Forms;

namespace TvSeries.Views
{
    public partial class ShowDetailsPage : ContentPage
    {
        public ShowDetailsPage() : base()
        {
            InitializeComponent();

            // An empty title applies to the back button on pages pushed above this one.
            NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}

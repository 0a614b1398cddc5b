/*
 * Code-behind for a details page that turns each switch toggle into a call that marks the row's
 * episode on the page's view model.
 */
using TvSeries.Models;
using TvSeries.ViewModels;
using Xamarin.Forms;

namespace TvSeries.Views
{
    public partial class EpisodeDetailsPage : ContentPage
    {
        public EpisodeDetailsPage()
        {
            InitializeComponent();
            // An empty title makes pages pushed above this one show a back button without text.
            NavigationPage.SetBackButtonTitle(this, "");
        }

        void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            // A toggle is ignored unless the page is bound to the episodes view model and the
            // switch's own binding context is episode details.
            if (sender is BindableObject && BindingContext is EpisodesPageViewModel)
            {
                var element = (sender as BindableObject).BindingContext;

                if (element is EpisodeDetails)
                    (BindingContext as EpisodesPageViewModel).MarkEpisode((element as EpisodeDetails).ToEpisode(), e.Value);
            }
        }
    }
}

/*
 * Code-behind for the episodes page that blanks the back-button title and passes each row's switch
 * toggle, with its new on/off value, to the view model's MarkEpisode.
 */
using TvSeries.ViewModels;
using Prism.Mvvm;
using Xamarin.Forms;
using TvSeries.Models;
using TvSeries.Controls;

namespace TvSeries.Views
{
    public partial class EpisodesPage : ContentPage
    {
        public EpisodesPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
        }

        private void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            // Toggles are ignored unless the sender is bindable and the page is bound to
            // EpisodesPageViewModel.
            if (sender is BindableObject && BindingContext is EpisodesPageViewModel)
            {
                var context = (sender as BindableObject).BindingContext;

                // The row's own binding context must be EpisodeDetails, which is converted to an
                // episode before marking.
                if (context is EpisodeDetails)
                {
                    (BindingContext as EpisodesPageViewModel).MarkEpisode((context as EpisodeDetails).ToEpisode(), e.Value);
                }
            }
        }
    }
}

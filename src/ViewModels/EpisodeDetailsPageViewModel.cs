/*
 * Shows one episode handed over by the episodes list, and lets the user open that episode's poster
 * on the image page.
 */
using System;
using Prism.Commands;
using Prism.Navigation;
using TvSeries.Models;

namespace TvSeries.ViewModels
{
	public class EpisodeDetailsPageViewModel : BaseViewModel<EpisodeDetails>, INavigationAware
	{
		private INavigationService _navigationService;

		public DelegateCommand OpenImageCommand { get; set; }

		public EpisodeDetailsPageViewModel(INavigationService navigationService)
		{
			_navigationService = navigationService;
			OpenImageCommand = new DelegateCommand(OpenImageMethod);
		}

		private void OpenImageMethod()
		{
			if (Detail != null)
			{
				// The poster URL travels as the ImageUrl query value, which ImagePageViewModel
				// reads in its own OnNavigatedTo.
				var parameters = new NavigationParameters($"ImageUrl={Detail.Poster}");
				_navigationService.NavigateAsync(new Uri("ImagePage", UriKind.Relative), parameters);
			}
		}

		#region INavigationAware implementation

		public void OnNavigatedFrom(NavigationParameters parameters)
		{
		}

		public void OnNavigatedTo(NavigationParameters parameters)
		{
			if (parameters.ContainsKey("Episode"))
			{
				// The value is the EpisodeDetails object put under "Episode" by
				// EpisodesPageViewModel; the cast throws if another type arrives under that key.
				var episode = (EpisodeDetails)parameters["Episode"];

				Title = episode.Title;
				Detail = episode;
			}
		}

		public void OnNavigatingTo(NavigationParameters parameters)
		{
		}

		#endregion
	}
}

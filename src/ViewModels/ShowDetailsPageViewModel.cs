/*
 * Shows one series fetched from OMDb by its imdbID, whether it is among the user's saved shows,
 * and opens its poster on ImagePage. Arriving with "id" sets IsBusy, awaits the show, then reads
 * the saved flag from Settings; adding and removing write to Settings and set IsFavourite at once.
 */
using System;
using Prism.Commands;
using Prism.Navigation;
using TvSeries.Helpers;
using TvSeries.Models;
using TvSeries.Services;

namespace TvSeries.ViewModels
{
	/// <summary>
	/// One series read from OMDb by its imdbID, to add to or remove from the user's shows.
	/// </summary>
	public class ShowDetailsPageViewModel : BaseViewModel<ShowModel>, INavigationAware
	{
		private IShowService _showService;
		private INavigationService _navigationService;

		private bool _isFavourite;
		public bool IsFavourite
		{
			get { return _isFavourite; }
			set
			{
				SetProperty(ref _isFavourite, value);
				NotifyPropertyChanged();
			}
		}

		public DelegateCommand AddToMyShowsCommand { get; set; }
		public DelegateCommand RemoveFromMyShowsCommand { get; set; }
		public DelegateCommand OpenImageCommand { get; set; }

		public ShowDetailsPageViewModel(IShowService showService, INavigationService navigationService)
		{
			_showService = showService;
			_navigationService = navigationService;

			AddToMyShowsCommand = new DelegateCommand(AddToMyShowsMethod);
			RemoveFromMyShowsCommand = new DelegateCommand(RemoveFromMyShowsMethod);
			OpenImageCommand = new DelegateCommand(OpenImageMethod);
		}

		private void AddToMyShowsMethod()
		{
			Settings.AddToMyShows(Detail);
			IsFavourite = true;
		}

		private void RemoveFromMyShowsMethod()
		{
			Settings.RemoveFromMyShows(Detail.imdbID);
			IsFavourite = false;
		}

		private void OpenImageMethod()
		{
			if (Detail != null)
			{
				// The poster URL goes as "ImageUrl" in a query string; Detail stays null until the
				// first fetch finishes, so a tap before then does nothing.
				var parameters = new NavigationParameters($"ImageUrl={Detail.Poster}");
				_navigationService.NavigateAsync(new Uri("ImagePage", UriKind.Relative), parameters);
			}
		}

		#region INavigationAware implementation

		public void OnNavigatedFrom(NavigationParameters parameters)
		{
		}

		/// <summary>
		/// Being async void, this cannot be awaited by its caller, so the page appears before the
		/// show arrives and IsBusy covers that gap.
		/// </summary>
		public async void OnNavigatedTo(NavigationParameters parameters)
		{
			// SearchShowsPageViewModel and SeasonsPageViewModel pass the imdbID as "id".
			if (parameters.ContainsKey("id"))
			{
				var id = (string)parameters["id"];
				IsBusy = true;

				Detail = await _showService.GetShowAsync(id);
				Title = Detail.Title;
				IsFavourite = Settings.IsFavouriteShow(id);

				IsBusy = false;
			}
		}

		public void OnNavigatingTo(NavigationParameters parameters)
		{
		}

		#endregion
	}
}

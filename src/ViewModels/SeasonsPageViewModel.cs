/*
 * Lists one saved show's seasons and opens a season's episodes or the show's details, or removes
 * the show. OnNavigatedTo takes the show from the "show" parameter when it is given and then
 * rebuilds Seasons from Settings on every arrival, so statuses stored on the episodes page appear
 * on return. LoadSeasons needs Detail set, which the first arrival with "show" does.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Navigation;
using TvSeries.Helpers;
using TvSeries.Models;

namespace TvSeries.ViewModels
{
	/// <summary>
	/// The seasons of a saved show, each with the watched status stored for it.
	/// </summary>
	public class SeasonsPageViewModel : BaseViewModel<ShowModel>, INavigationAware
	{
		private INavigationService _navigationService;

		private ObservableCollection<SeasonModel> _seasons;
		public ObservableCollection<SeasonModel> Seasons
		{
			get { return _seasons; }
			set
			{
				SetProperty(ref _seasons, value);
				NotifyPropertyChanged();
			}
		}

		private SeasonModel _selectedItem;
		public SeasonModel SelectedItem
		{
			get { return _selectedItem; }
			set { SetProperty(ref _selectedItem, value); }
		}

		public DelegateCommand OpenEpisodesCommand { get; set; }
		public DelegateCommand OpenShowDetailsCommand { get; set; }
		public DelegateCommand RemoveFromMyShowsCommand { get; set; }

		public SeasonsPageViewModel(INavigationService navigationService)
		{
			_navigationService = navigationService;

			OpenEpisodesCommand = new DelegateCommand(OpenEpisodesMethod);
			OpenShowDetailsCommand = new DelegateCommand(OpenShowDetailsMethod);
			RemoveFromMyShowsCommand = new DelegateCommand(RemoveFromMyShowsMethod);
		}

		private void OpenEpisodesMethod()
		{
			// Nothing happens until a season is selected, as the episodes page is given that
			// season's number.
			if (SelectedItem != null)
			{
				var parameters = new NavigationParameters
				{
					{ "showId", Detail.imdbID },
					{ "seasonId", SelectedItem.SeasonId }
				};
				_navigationService.NavigateAsync(new Uri("EpisodesPage", UriKind.Relative), parameters);
			}
		}

		private void OpenShowDetailsMethod()
		{
			// The query-string form arrives as the "id" parameter, from which
			// ShowDetailsPageViewModel fetches the show again.
			var parameters = new NavigationParameters($"id={Detail.imdbID}");
			_navigationService.NavigateAsync(new Uri("ShowDetailsPage", UriKind.Relative), parameters);
		}

		private void RemoveFromMyShowsMethod()
		{
			Settings.RemoveFromMyShows(Detail.imdbID);
			// Goes back at once, leaving the page of a show that is no longer saved.
			_navigationService.GoBackAsync();
		}

		private void LoadSeasons()
		{
			var stored = Settings.GetSeasons();
			// Season numbers run from 1 to totalSeasons, and each takes the stored summary
			// matching show and number, or a fresh unwatched one. For example totalSeasons 3 with
			// only season 2 stored gives a new "Season 1", the stored season 2 and a new "Season
			// 3"; totalSeasons 0 gives an empty list.
			Seasons = new ObservableCollection<SeasonModel>(Enumerable.Range(1, Detail.totalSeasons).Select(i =>
				stored.FirstOrDefault(t => t.ShowId == Detail.imdbID && t.SeasonId == i.ToString())
				?? new SeasonModel { Title = $"Season {i}", SeasonId = i.ToString(), ShowId = Detail.imdbID }));
		}

		#region INavigationAware implementation

		public void OnNavigatedFrom(NavigationParameters parameters)
		{
		}

		public void OnNavigatedTo(NavigationParameters parameters)
		{
			// MyShowsPageViewModel passes the whole show; coming back from episodes reloads the statuses.
			if (parameters.ContainsKey("show"))
			{
				Detail = (ShowModel)parameters["show"];
				Title = Detail.Title;
			}

			LoadSeasons();
		}

		public void OnNavigatingTo(NavigationParameters parameters)
		{
		}

		#endregion
	}
}

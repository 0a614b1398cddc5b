/*
 * Lists the episodes of one season of a show and tracks which ones are watched. On arrival the
 * show and season ids come in as navigation parameters and the episodes are fetched from the show
 * service. They are matched against the watched list kept in Settings, and a per-season summary is
 * saved back to Settings. Marking goes through MarkEpisode, which writes to Settings and refreshes
 * that summary, while MarkWatched copies the stored watched state onto the displayed items.
 * Selecting an episode passes the whole object on to the details page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using TvSeries.Helpers;
using TvSeries.Models;
using TvSeries.Services;

namespace TvSeries.ViewModels
{
	public class EpisodesPageViewModel : BindableBase, INavigationAware
	{
		private IShowService _showService;
		private INavigationService _navigationService;
		private IPageDialogService _pageDialogService;

		private string _title;
		public string Title
		{
			get { return _title; }
			set { SetProperty(ref _title, value); }
		}

		private string _showId;
		private string _seasonId;

		private ObservableCollection<EpisodeDetails> _results;
		public ObservableCollection<EpisodeDetails> Results
		{
			get { return _results; }
			set { SetProperty(ref _results, value); }
		}

		private EpisodeDetails _selectedItem;
		public EpisodeDetails SelectedItem
		{
			get { return _selectedItem; }
			set { SetProperty(ref _selectedItem, value); }
		}

		public DelegateCommand MarkSeasonAsWatchedCommand { get; set; }
		public DelegateCommand OpenEpisodeDetailsCommand { get; set; }

		/// <summary>
		/// Last fetched episode list; OnNavigatedTo wraps it in Results, so if the id parameters
		/// are missing it keeps its earlier contents, which start out empty.
		/// </summary>
		List<EpisodeDetails> episodes = new List<EpisodeDetails>();

		public EpisodesPageViewModel(IShowService showService,
									 INavigationService navigationService,
									 IPageDialogService pageDialogService)
		{
			_showService = showService;
			_navigationService = navigationService;
			_pageDialogService = pageDialogService;

			MarkSeasonAsWatchedCommand = new DelegateCommand(MarkSeasonAsWatchedMethod);
			OpenEpisodeDetailsCommand = new DelegateCommand(OpenEpisodeDetails);
		}


		/// <summary>
		/// Stores every shown episode as watched, then sets IsWatched on the displayed items and
		/// saves the season summary; MarkEpisode has already saved it once per episode along the
		/// way.
		/// </summary>
		void MarkSeasonAsWatched()
		{
			foreach (var item in Results)
			{
				MarkEpisode(item.ToEpisode(), true);
			}

			MarkWatched();
			RecordSeason();
		}

		void MarkSeasonAsWatched(List<EpisodeDetails> items)
		{
			foreach (var item in items)
			{
				MarkEpisode(item.ToEpisode(), true);
			}

			MarkWatched();
		}

		/// <summary>
		/// Walks seasons 1 through the current one, so with _seasonId "3" it fetches and marks
		/// seasons 1, 2 and 3, writing a summary for each with watched equal to total. int.Parse
		/// throws if _seasonId is not a whole number.
		/// </summary>
		void MarkAllPrevoiusSeasonAsWatched()
		{
			var number = int.Parse(_seasonId);

			for (var i = 1; i <= number; i++)
			{
				var episodes = _showService.GetEpisodes(_showId, i.ToString());
				MarkSeasonAsWatched(episodes);
				Settings.AddSeason(new SeasonModel { Title = $"Season {i}", SeasonId = i.ToString(), ShowId = _showId, TotalEpisodes = episodes.Count, WatchedEpisodes = episodes.Count });
			}
		}

		void MarkSeasonAsWatchedMethod()
		{
			var markSeasonAsWachedButton = ActionSheetButton.CreateButton("Only this season", MarkSeasonAsWatched);
			var markAllSeasonsAsWachedButton = ActionSheetButton.CreateButton("All previous seasons", MarkAllPrevoiusSeasonAsWatched);

			_pageDialogService.DisplayActionSheetAsync("Mark as watched", markSeasonAsWachedButton, markAllSeasonsAsWachedButton);
		}

		#region INavigationAware implementation

		public void OnNavigatedFrom(NavigationParameters parameters)
		{
		}

		public void OnNavigatedTo(NavigationParameters parameters)
		{
			GetData(parameters);

			Results = new ObservableCollection<EpisodeDetails>(episodes);

			MarkWatched();
			RecordSeason();
		}

		void RecordSeason()
		{
			var season = new SeasonModel();
			season.Title = $"Season {_seasonId}";
			season.SeasonId = _seasonId;
			season.ShowId = _showId;
			season.TotalEpisodes = Results.Count;
			// Counts only items flagged watched, so MarkWatched must run first for the count to
			// reflect Settings.
			season.WatchedEpisodes = Results.Where(t => t.IsWatched == true).Count();

			Settings.AddSeason(season);
		}

		private void GetData(NavigationParameters parameters)
		{
			if (parameters.ContainsKey("showId") && parameters.ContainsKey("seasonId"))
			{
				_showId = (string)parameters["showId"];
				_seasonId = (string)parameters["seasonId"];

				Title = $"Season {_seasonId}";

				episodes = _showService.GetEpisodes(_showId, _seasonId);
				FineTune(episodes);
			}
		}

		void FineTune(List<EpisodeDetails> result)
		{
			foreach (var item in result)
			{
				// Prefixes the text for display, so "4" becomes "Episode: 4".
				item.Episode = "Episode: " + item.Episode;
			}
		}

		void MarkWatched()
		{
			var watchedEpisodes = Settings.GetWatchedEpisodes();

			foreach (var episode in Results)
			{
				// Matches by imdbID and only ever sets the flag, so an episode removed from
				// Settings stays marked here until the list is rebuilt.
				if (watchedEpisodes.Any(t => t.imdbID == episode.imdbID))
				{
					episode.IsWatched = true;
				}
			}
		}

		public void MarkEpisode(EpisodeModel episode, bool isWatched)
		{
			if (isWatched)
			{
				if (episode != null)
				{
					Settings.AddWatchedEpisode(episode);
				}
			}
			else
			{
				Settings.RemoveWatchedEpisode(episode.imdbID);
			}

			RecordSeason();
		}

		public void OnNavigatingTo(NavigationParameters parameters)
		{
		}

		void OpenEpisodeDetails()
		{
			if (SelectedItem != null)
			{
				var p = new NavigationParameters();
				p.Add("Episode", SelectedItem);

				_navigationService.NavigateAsync(new Uri("EpisodeDetailsPage", UriKind.Relative), p);
			}
		}

		#endregion
	}
}

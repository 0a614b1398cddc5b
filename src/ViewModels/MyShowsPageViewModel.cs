/*
 * Home list of the user's saved shows, read from Settings and sorted by title every time the page
 * is shown. Commands lead to searching for new shows, to the scheduled-episodes page and, for the
 * selected show, to its seasons. Creating the view model also runs SchedulerHelper's new-episode
 * check and show update with the injected show service.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using TvSeries.Helpers;
using TvSeries.Interfaces;
using TvSeries.Models;
using TvSeries.Services;
using Xamarin.Forms;

namespace TvSeries.ViewModels
{
	public class MyShowsPageViewModel : BaseViewModel<object>, INavigationAware
	{
		INavigationService _navigationService;
		private IShowService _showService;

		private ObservableCollection<ShowModel> _results;
		public ObservableCollection<ShowModel> Results
		{
			get { return _results; }
			set
			{
				SetProperty(ref _results, value);
				// HasItems is computed from Results, so its change is raised here by name whenever
				// a new collection is assigned; adding to the same collection does not raise it.
				NotifyPropertyChanged();
				NotifyPropertyChanged("HasItems");
			}
		}

		private ShowModel _selectedItem;
		public ShowModel SelectedItem
		{
			get { return _selectedItem; }
			set { SetProperty(ref _selectedItem, value); }
		}

		public bool HasItems
		{
			get
			{
				if (Results != null && Results.Count > 0)
					return true;
				else
					return false;
			}
		}

		public DelegateCommand AddTvShowCommand { get; set; }
		public DelegateCommand TestNotificationCommand { get; set; }
		public DelegateCommand OpenScheduledEpisodesCommand { get; set; }
		public DelegateCommand OpenDetailsPageCommand { get; set; }

		public MyShowsPageViewModel(INavigationService navigationService,
									IShowService showService)
		{
			_navigationService = navigationService;
			_showService = showService;
			AddTvShowCommand = new DelegateCommand(AddTvShowMethod);
			TestNotificationCommand = new DelegateCommand(TestNotificationMethod);
			OpenScheduledEpisodesCommand = new DelegateCommand(OpenScheduledEpisodesMethod);
			OpenDetailsPageCommand = new DelegateCommand(OpenDetailsPage);

			// Both scheduler calls run once, during construction, before any navigation reaches
			// this view model.
			SchedulerHelper.CheckForNewEpisodes(_showService);
            SchedulerHelper.UpdateShows(_showService);
		}

		private void OpenScheduledEpisodesMethod()
		{
			_navigationService.NavigateAsync(new Uri("ScheduledEpisodes", UriKind.Relative));
		}

		private void TestNotificationMethod()
		{
			INotificationService notificationService = DependencyService.Get<INotificationService>();
			if (notificationService != null)
			{
				// Schedules a test reminder five seconds from now through the platform
				// notification service, only when one is registered with DependencyService.
				notificationService.SetReminderNotification(DateTime.Now.AddSeconds(5), "id", "Show Name", "New Episode", 666);
			}

			// Hands the first stored scheduled episode whose title contains "7.6" to
			// SchedulerHelper; FirstOrDefault gives null when none matches.
			SchedulerHelper.ScheduledEpisode(Settings.GetScheduledEpisodes().FirstOrDefault(t => t.Title.Contains("7.6")));
		}

		private void AddTvShowMethod()
		{
			_navigationService.NavigateAsync(new Uri("SearchShowsPage", UriKind.Relative));
		}

		private void GetMyShows()
		{
			Results = new ObservableCollection<ShowModel>(Settings.GetMyShows().OrderBy(t => t.Title));
		}

		private void GetMyDummyShows()
		{
			// Fills Results with seven sample shows, numbered 1 to 7 since the loop stops before
			// 8.
			Results = new ObservableCollection<ShowModel>();
			for (int i = 1; i < 8; i++)
			{
				var show = new ShowModel()
				{
					imdbID = i.ToString(),
					Poster = $"http://sample-images.example/Images/imageSmall{i}.png",
					Title = "Sample Show " + i.ToString(),
					Year = "2017",
					totalSeasons = 9
				};
				Results.Add(show);
			}
		}

		public void OpenDetailsPage()
		{
			if (SelectedItem != null)
			{
				// The whole ShowModel goes under the "show" key rather than as a query string
				// value.
				var parameters = new NavigationParameters
				{
					{ "show", SelectedItem }
				};
				_navigationService.NavigateAsync(new Uri("SeasonsPage", UriKind.Relative), parameters);
			}
		}

		#region INavigationAware implementation

		public void OnNavigatedFrom(NavigationParameters parameters)
		{
		}

		public void OnNavigatedTo(NavigationParameters parameters)
		{
			GetMyShows();
		}

		public void OnNavigatingTo(NavigationParameters parameters)
		{
		}

		#endregion
	}
}

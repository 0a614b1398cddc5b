/*
 * Searches for shows by text through the search service and shows the matches, with IsBusy raised
 * while a request runs. Picking a result sends its imdbID to the show details page; other commands
 * go back or open the user's own shows list.
 */
using System;
using System.Collections.ObjectModel;
using Prism.Commands;
using Prism.Navigation;
using TvSeries.Models;
using TvSeries.Services;

namespace TvSeries.ViewModels
{
    public class SearchShowsPageViewModel : BaseViewModel<ShowModel>
    {
        ISearchService _searchService;
        INavigationService _navigationService;

        /// <summary>
        /// Starts as an empty string so the Trim calls in SearchMethod have a value before the user
        /// types.
        /// </summary>
        string _search = string.Empty;
        public string Search
        {
            get { return _search; }
            set
            {
                SetProperty(ref _search, value);
                NotifyPropertyChanged();
            }
        }

        private ObservableCollection<ShowModel> _results;
        public ObservableCollection<ShowModel> Results
        {
            get { return _results; }
            set
            {
                SetProperty(ref _results, value);
                NotifyPropertyChanged();
                // HasItems derives from Results, so its change is raised by name each time a new
                // result collection is assigned.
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

        public DelegateCommand BackCommand { get; set; }
        public DelegateCommand SearchCommand { get; set; }
        public DelegateCommand OpenMyShowsCommand { get; set; }
        public DelegateCommand OpenShowDetailsCommand { get; set; }

        public SearchShowsPageViewModel(ISearchService searchService,
                                        INavigationService navigationService)
        {
            _searchService = searchService;
            _navigationService = navigationService;

            SearchCommand = new DelegateCommand(SearchMethod);
            OpenMyShowsCommand = new DelegateCommand(OpenMyShowsMethod);
            OpenShowDetailsCommand = new DelegateCommand(OpenDetailsPage);
            BackCommand = new DelegateCommand(BackMethod);
        }

        #region Methods

        void BackMethod()
        {
            _navigationService.GoBackAsync();
        }

        void OpenMyShowsMethod()
        {
            _navigationService.NavigateAsync(new Uri("MyShowsPage", UriKind.Relative));
        }

        async void SearchMethod()
        {
            // Input is trimmed before the check and before the call, so "  lost " searches for
            // "lost" and whitespace-only input does nothing.
            if (!string.IsNullOrEmpty(Search.Trim()))
            {
                IsBusy = true;

                // The service is awaited from an async void command handler, so the command
                // returns at this point and the rest runs when the response arrives.
                var results = await _searchService.SearchAsync(Search.Trim());
                // Each search replaces Results with a new collection built from the response's
                // Search list rather than appending.
                Results = new ObservableCollection<ShowModel>(results.Search);

                IsBusy = false;
            }
        }

        private void GetMyDummyShows()
        {
            // Builds seven sample shows numbered 1 to 7.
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

        public async void OpenDetailsPage()
        {
            if (SelectedItem != null)
            {
                // A result without an imdbID cannot be opened, since the id is the only thing
                // passed on; it goes as the id query value.
                if (!string.IsNullOrEmpty(SelectedItem.imdbID))
                {
                    var parameters = new NavigationParameters($"id={SelectedItem.imdbID}");
                    await _navigationService.NavigateAsync(new Uri("ShowDetailsPage", UriKind.Relative), parameters);
                }
            }
        }

        #endregion
    }
}

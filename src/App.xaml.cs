/*
 * Sets up a Prism app on Autofac: Prism calls RegisterTypes first to register two services and the
 * navigable pages, then OnInitialized navigates to the first screen.
 */
using Autofac;
using Prism.Autofac;
using Prism.Autofac.Forms;
using TvSeries.Services;
using TvSeries.Views;
using Xamarin.Forms;

namespace TvSeries
{
    public partial class App : PrismApplication
    {
        public App(IPlatformInitializer initializer = null) : base(initializer)
        {
            
        }

        protected override void OnInitialized()
        {
            InitializeComponent();

            // Wrapping MyShowsPage in a NavigationPage gives later pages a stack to push onto;
            // both names must be registered for navigation.
            NavigationService.NavigateAsync("NavigationPage/MyShowsPage");
        }

        protected override void RegisterTypes()
        {
            Container.RegisterTypeForNavigation<NavigationPage>();

            // Adds the services to the existing container; with Autofac's default, each resolve
            // returns a new instance.
            var builder = new ContainerBuilder();
            builder.RegisterType<SearchService>().As<ISearchService>();
            builder.RegisterType<ShowService>().As<IShowService>();
            builder.Update(Container);

            // Each page is keyed by its type name, which navigation URIs use.
            Container.RegisterTypeForNavigation<ShowDetailsPage>();
            Container.RegisterTypeForNavigation<MyShowsPage>();
            Container.RegisterTypeForNavigation<SeasonsPage>();
            Container.RegisterTypeForNavigation<EpisodesPage>();
            Container.RegisterTypeForNavigation<EpisodeDetailsPage>();
            Container.RegisterTypeForNavigation<SearchShowsPage>();
            Container.RegisterTypeForNavigation<ImagePage>();
            Container.RegisterTypeForNavigation<ScheduledEpisodes>();
            Container.RegisterTypeForNavigation<StatsPage>();
        }
    }
}

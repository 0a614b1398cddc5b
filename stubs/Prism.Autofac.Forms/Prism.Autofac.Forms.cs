// Stand-in for the Prism.Autofac.Forms package, which no registry serves here: the application base that
// builds the Autofac container, and navigation by the names that pages are registered under.
using System;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Autofac.Features.ResolveAnything;
using Prism.Autofac.Forms;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism.Autofac
{
    public abstract class PrismApplication : Application
    {
        public IContainer Container { get; }
        public INavigationService NavigationService { get; }

        protected PrismApplication(IPlatformInitializer initializer = null)
        {
            var builder = new ContainerBuilder();
            builder.RegisterSource(new AnyConcreteTypeNotAlreadyRegisteredSource());
            builder.RegisterType<PageDialogService>().As<IPageDialogService>();
            Container = builder.Build();
            NavigationService = new PageNavigationService(this, null);
            ViewModelLocator.ViewModelFactory = (page, type) =>
                Container.Resolve(type, new TypedParameter(typeof(INavigationService), new PageNavigationService(this, page)));

            RegisterTypes();
            initializer?.RegisterTypes(Container);
            OnInitialized();
        }

        protected abstract void RegisterTypes();

        protected abstract void OnInitialized();
    }

    /// <summary>
    /// Navigates from one page, or from the application when the page is null: each segment of the path is
    /// a registered page, pushed on the one before it.
    /// </summary>
    class PageNavigationService : INavigationService
    {
        readonly PrismApplication _application;
        readonly Page _page;

        public PageNavigationService(PrismApplication application, Page page)
        {
            _application = application;
            _page = page;
        }

        public Task NavigateAsync(string name) => NavigateAsync(new Uri(name, UriKind.Relative));

        public async Task NavigateAsync(Uri uri, NavigationParameters parameters = null)
        {
            parameters = parameters ?? new NavigationParameters();
            var pages = uri.OriginalString.Split('/').Select(name => _application.Container.ResolveNamed<Page>(name)).ToList();
            Page parent = null;
            foreach (var page in pages)
            {
                (page.BindingContext as INavigationAware)?.OnNavigatingTo(parameters);
                if (page is NavigationPage pushed) pushed.Popped += OnPopped;
                if (parent is NavigationPage navigationPage) await navigationPage.PushAsync(page);
                else if (_page == null) _application.MainPage = page;
                else await _page.Navigation.PushAsync(page);
                parent = page;
            }
            (_page?.BindingContext as INavigationAware)?.OnNavigatedFrom(parameters);
            foreach (var page in pages) (page.BindingContext as INavigationAware)?.OnNavigatedTo(parameters);
        }

        // Whether popped by GoBackAsync or by the back button, the pages are told.
        static void OnPopped(object sender, NavigationEventArgs e)
        {
            var parameters = new NavigationParameters();
            (e.Page.BindingContext as INavigationAware)?.OnNavigatedFrom(parameters);
            (((NavigationPage)sender).CurrentPage.BindingContext as INavigationAware)?.OnNavigatedTo(parameters);
        }

        public async Task<bool> GoBackAsync()
        {
            return await _page.Navigation.PopAsync() != null;
        }
    }
}

namespace Prism.Autofac.Forms
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainer container);
    }

    public static class AutofacExtensions
    {
        /// <summary>Registers the page under its class name, the name that navigation asks for.</summary>
        public static void RegisterTypeForNavigation<TView>(this IContainer container) where TView : Page, new()
        {
            var builder = new ContainerBuilder();
            builder.Register(c => new TView()).Named<Page>(typeof(TView).Name);
#pragma warning disable CS0618 // Update is what the app itself uses with Autofac 4
            builder.Update(container);
#pragma warning restore CS0618
        }
    }
}

// Stand-in for the Prism.Forms package, which no registry serves here: the members that TvSeries calls,
// written from their callers. Views get their view models by name, navigation goes through Xamarin.Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    /// <summary>
    /// Supplies the Prism members the app uses: property change notice, view models found from the
    /// page's namespace and built through a factory the application replaces, a command that is
    /// always enabled, navigation parameters read from a query string, and an action sheet that
    /// runs the chosen button's action.
    /// </summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }

    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty = BindableProperty.CreateAttached(
            "AutowireViewModel", typeof(bool), typeof(ViewModelLocator), false, propertyChanged: OnAutowireViewModelChanged);

        /// <summary>Builds the view model of a view; the application sets it to resolve from its container.</summary>
        public static Func<Page, Type, object> ViewModelFactory { get; set; } = (page, type) => Activator.CreateInstance(type);

        public static bool GetAutowireViewModel(BindableObject view) => (bool)view.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject view, bool value) => view.SetValue(AutowireViewModelProperty, value);

        // TvSeries.Views.XPage is wired to TvSeries.ViewModels.XPageViewModel.
        static void OnAutowireViewModelChanged(BindableObject view, object oldValue, object newValue)
        {
            if ((bool)newValue && view is Page page)
            {
                var viewType = page.GetType();
                var name = viewType.FullName.Replace(".Views.", ".ViewModels.") + "ViewModel";
                page.BindingContext = ViewModelFactory(page, viewType.Assembly.GetType(name, true));
            }
        }
    }
}

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        readonly Action _execute;

        public DelegateCommand(Action execute)
        {
            _execute = execute;
        }

        /// <summary>
        /// This stub drops every subscription, so a bound control never hears CanExecuteChanged;
        /// Prism's DelegateCommand keeps its handlers and raises the event when asked.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute();
    }
}

namespace Prism.Navigation
{
    public interface INavigationAware
    {
        void OnNavigatedFrom(NavigationParameters parameters);
        void OnNavigatedTo(NavigationParameters parameters);
        void OnNavigatingTo(NavigationParameters parameters);
    }

    public interface INavigationService
    {
        Task NavigateAsync(string name);
        Task NavigateAsync(Uri uri, NavigationParameters parameters = null);
        Task<bool> GoBackAsync();
    }

    public class NavigationParameters : Dictionary<string, object>
    {
        public NavigationParameters()
        {
        }

        /// <summary>Reads a query string such as "a=b&amp;c=d".</summary>
        public NavigationParameters(string query)
        {
            foreach (var pair in query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split(new[] { '=' }, 2);
                Add(Uri.UnescapeDataString(parts[0]), parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : null);
            }
        }
    }
}

namespace Prism.Services
{
    public class ActionSheetButton
    {
        public string Text { get; private set; }
        public Action Action { get; private set; }

        public static ActionSheetButton CreateButton(string text, Action action) => new ActionSheetButton { Text = text, Action = action };
    }

    public interface IPageDialogService
    {
        Task DisplayActionSheetAsync(string title, params ActionSheetButton[] buttons);
    }

    /// <summary>Shows the sheet on the main page and runs the action of the button chosen.</summary>
    public class PageDialogService : IPageDialogService
    {
        public async Task DisplayActionSheetAsync(string title, params ActionSheetButton[] buttons)
        {
            var choice = await Application.Current.MainPage.DisplayActionSheet(title, null, null, buttons.Select(b => b.Text).ToArray());
            buttons.FirstOrDefault(b => b.Text == choice)?.Action();
        }
    }
}

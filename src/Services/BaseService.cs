using System.ComponentModel;
using System.Runtime.CompilerServices;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

namespace TvSeries.Services
{
    /// <summary>
    /// Base for services, exposing online state and an error flag and message through
    /// PropertyChanged.
    /// </summary>
    public class BaseService : INotifyPropertyChanged
    {
        private bool _isOnline;
        private bool _hasError;
        private string _errorMessage;

        public readonly string ServiceAddress = "http://www.omdbapi.com/";
        public BaseService()
        {
            CrossConnectivity.Current.ConnectivityChanged += Current_ConnectivityChanged;
            // Reads the state once at construction, since the handler only runs on later changes.
            CheckConnection();
        }
        private void Current_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            CheckConnection();
        }

        private void CheckConnection()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                IsOnline = true;
                return;
            }
            IsOnline = false;
        }

        public bool IsOnline
        {
            get { return _isOnline; }
            // Raises PropertyChanged on every set, even when the value is unchanged.
            set
            {
                _isOnline = value;
                NotifyPropertyChanged("IsOnline");
            }
        }

        public bool HasError
        {
            get { return _hasError; }
            set
            {
                _hasError = value;
                NotifyPropertyChanged("HasError");
            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                NotifyPropertyChanged("ErrorMessage");
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called without an argument, the calling member's name is sent; with no subscribers
        /// nothing is raised.
        /// </summary>
        public void NotifyPropertyChanged([CallerMemberName] string info = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }
    }
}

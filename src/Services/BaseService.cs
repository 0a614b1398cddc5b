/*
 * Sends GET requests to the OMDb address and exposes connection and error state as bindable
 * properties. The constructor subscribes to connectivity changes and sets IsOnline right away.
 * GetAsync records each result in HasError and ErrorMessage, and each setter raises
 * PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

namespace TvSeries.Services
{
    public class BaseService : INotifyPropertyChanged
    {
        private bool _isOnline;
        private bool _hasError;
        private string _errorMessage;

        /// <summary>
        /// One static client is shared by every service instance.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        public readonly string ServiceAddress = Environment.GetEnvironmentVariable("OMDB_ADDRESS") ?? "http://www.omdbapi.com/";
        public BaseService()
        {
            CrossConnectivity.Current.ConnectivityChanged += Current_ConnectivityChanged;
            // Sets IsOnline during construction instead of waiting for a change event.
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
            set
            {
                // Notifies on every set, even when the value is unchanged.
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


        /// <summary>
        /// Asks OMDb with the query and reads the answer as T. A failed call or an answer of
        /// "Response":"False" sets HasError and ErrorMessage and gives an empty T.
        /// </summary>
        protected async Task<T> GetAsync<T>(string query) where T : new()
        {
            try
            {
                // ConfigureAwait(false) means the property notifications below may fire off the
                // caller's thread.
                var json = JObject.Parse(await Client.GetStringAsync(ServiceAddress + query).ConfigureAwait(false));
                // A missing Response field casts to null and counts as success.
                if ((string)json["Response"] == "False")
                    throw new InvalidOperationException((string)json["Error"]);

                HasError = false;
                return json.ToObject<T>();
            }
            catch (Exception e)
            {
                // The message is set before HasError, so a HasError handler reads the new text; a
                // later success keeps the old message.
                ErrorMessage = e.Message;
                HasError = true;
                return new T();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged([CallerMemberName] string info = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }
    }
}

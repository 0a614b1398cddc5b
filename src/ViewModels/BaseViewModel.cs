/*
 * Generic view-model base holding a page title, a busy flag and one detail object of type T,
 * raising change notifications when each is set.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Prism.Mvvm;

namespace TvSeries.ViewModels
{
	public class BaseViewModel<T> : BindableBase, INotifyPropertyChanged
	{
		public BaseViewModel()
		{
		}

		private string _title;
		private bool _isBusy;
		private T _detail;

		public string Title
		{
			get { return _title; }
			set
			{
				SetProperty(ref _title, value);
				NotifyPropertyChanged();
			}
		}

		public bool IsBusy
		{
			get { return _isBusy; }
			set
			{
				SetProperty(ref _isBusy, value);
				NotifyPropertyChanged();
			}
		}

		public T Detail
		{
			get { return _detail; }
			set
			{
				SetProperty(ref _detail, value);
				NotifyPropertyChanged();
			}
		}

		#region INotifyPropertyChanged implementation

		/// <summary>
		/// Declared here alongside the event BindableBase raises from SetProperty; each setter
		/// calls both, so handlers on either event hear the change.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		public void NotifyPropertyChanged([CallerMemberName] string info = "")
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}

		#endregion
	}
}

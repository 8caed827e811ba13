#nullable enable


public interface IObservableModel :
    System.ComponentModel.INotifyPropertyChanged
{
    /// <summary>
    /// Raises the property changed notification.
    /// </summary>
    /// <param name="e">changed event arguments</param>
    void RaisePropertyChanged(System.ComponentModel.PropertyChangedEventArgs e);
}

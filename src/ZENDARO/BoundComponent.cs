/*
 * Owns a ViewModel and relays its PropertyChanged notifications to the component's own
 * subscribers. Relayed events keep the view model as sender, while OnPropertyChanged raises events
 * with the component itself as sender. SetModel moves the subscription from the old model to the
 * new one, so only the current model's changes are relayed.
 */
using System.ComponentModel;

internal sealed class BoundComponent:Component, INotifyPropertyChanged
{
    private ViewModel viewModel;

    public BoundComponent()
    {
        this.viewModel = new ViewModel();
        this.viewModel.PropertyChanged += new PropertyChangedEventHandler(viewModel_PropertyChanged);
    }

    protected void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        if (this.PropertyChanged != null)
        {
            this.PropertyChanged(this, e);
        }
    }
    /// <summary>
    /// The sender is passed through unchanged, so handlers see the view model rather than this
    /// component as the source.
    /// </summary>
    private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (this.PropertyChanged != null)
        {
            this.PropertyChanged(sender, e);
        }
    }
    public ViewModel GetModel()
    {
        return viewModel;
    }
    public void SetModel(ViewModel value)
    {
        if (this.viewModel != null)
        {
            this.viewModel.PropertyChanged -= new
            PropertyChangedEventHandler(viewModel_PropertyChanged);
        }
        // A null value is stored first, and the subscription on the next line then throws, so
        // callers must pass a non-null model.
        this.viewModel = value;
        this.viewModel.PropertyChanged += new PropertyChangedEventHandler(viewModel_PropertyChanged);
    }
    public event PropertyChangedEventHandler PropertyChanged;
}

using System.ComponentModel;

namespace ZENDARO.Core.CrossCutting
{
	 /// <summary>
    /// Represents the method that will handle the DoWork event of a BackgroundWorker.
    /// </summary>
    public delegate void DoWorkEventHandler(object sender, DoWorkEventArgs e);

	/// <summary>
    /// Represents the method that will handle the ProgressChanged event of a BackgroundWorker.
    /// </summary>
    public delegate void ProgressChangedEventHandler
        (object sender, ProgressChangedEventArgs e);
}

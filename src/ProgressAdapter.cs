namespace CALBETO.Visual.Components.Util
{
    #region Required Delegates

    /// <summary>
    /// Handles the calling of method, which request the current count value
    /// </summary>
    public delegate void ProgressCountHandler(ref int currentCount);

    /// <summary>
    /// Handles the calling of method, which request the current process information
    /// </summary>
    /// <returns> Returns false, if the process should be canceled; otherwise true is returned to continue with the process!</returns>
    public delegate bool ProgressInfoHandler(ProgressInfo info);

	/// <see cref="T:CALBETO.Visual.Components.Util.ProgressInfoHandler"/>
	public interface IProgressAdapter
	{
		/// <summary>
		/// Handles the calling of method, which request the current process information
		/// </summary>
		/// <returns> Returns false, if the process should be canceled; otherwise true is returned to continue with the process!</returns>
		event ProgressInfoHandler GetProgressInfo;
		/// <summary>
		/// When false, progress is not shown unless ForceRefresh is called.
		/// </summary>
		bool NotificationEnabled { get; set; }
		/// <summary>
		/// Set to true to request that the running process stop.
		/// </summary>
		bool Abort { get; set; }
		bool ForceOutput { get; set; }
		/// <summary>
		/// Shows the progress window despite NotificationEnabled is set to false!
		/// </summary>
		void ForceRefresh();
		/// <summary>
		/// Minimum time between progress refreshes; the unit is not fixed here.
		/// </summary>
		double RefreshInterval { get; set; }
	}


	
	/// <see cref="T:CALBETO.Visual.Components.Util.ProgressCountHandler"/>
	public interface IProgressObserver
	{
		
		/// <summary>
		/// The handler fills in the current count through its ref parameter when asked.
		/// </summary>
		void Subscribe( ProgressCountHandler request );
		
		void Unsubscribe( ProgressCountHandler request );
		bool NotificationEnabled { get; set; }
		/// <summary>
		/// Read-only here; observers see the abort state but do not set it.
		/// </summary>
		bool Aborted { get; }
		/// <summary>
		/// Shows the progress window despite NotificationEnabled is set to false!
		/// </summary>
		void ForceRefresh();
		double RefreshInterval { get; }
	}

    #endregion
}

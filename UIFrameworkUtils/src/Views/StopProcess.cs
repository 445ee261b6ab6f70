namespace UIFrameworkUtils.Views
{
    /// <summary>
    /// Handler of ProgressView.ProcessStopped; sender is the Stop button, or null when the stop was
    /// confirmed from a window close.
    /// </summary>
    public delegate void StopProcess(object sender);
}// end of namespace

/// <summary>
/// Three loading stages: not started, in progress and finished.
/// </summary>
public enum GnLoadDataStatus
{
	NotLoaded,
	Loading,
	Loaded
}

/// <summary>
/// Defines the type of limit on the object pool
/// </summary>
[System.Serializable]
public enum PoolExceededMode
{
	/// <summary>
	/// Ignore is 0, StopSpawning 1 and ReUse 2. The enum is serializable, so reordering changes
	/// what saved data means.
	/// </summary>
	Ignore,
	StopSpawning,
	ReUse,
}

/// <summary>
/// How recorded voice is sent.
/// </summary>
public enum SendBehavior
{
	/// <summary>
	/// Constant is 0 and RecordThenSend is 1, both implicit.
	/// </summary>
	Constant,
	RecordThenSend,
}

/// <summary>
/// Where the voice is played.
/// </summary>
public enum SpeakerMode
{
	/// <summary>
	/// Local is 0 and Remote is 1, both implicit.
	/// </summary>
	Local,
	Remote,
}

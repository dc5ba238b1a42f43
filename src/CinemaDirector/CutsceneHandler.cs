namespace CinemaDirector
{
	/// <summary>
	/// Methods that handle Cutscene Complete and interuption events.
	/// </summary>
	public delegate void CutsceneHandler (object sender, CutsceneEventArgs e);
}

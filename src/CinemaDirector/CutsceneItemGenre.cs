namespace CinemaDirector
{
	/// <summary>
	/// The genre of a cutscene item.
	/// </summary>
	public enum CutsceneItemGenre
	{
		/// <summary>
		/// An action that connects an actor to a track.
		/// </summary>
		ActorItem,

		/// <summary>
		/// An action that plays an audio clip.
		/// </summary>
		AudioClipItem,

		/// <summary>
		/// An action that connects an animaiton to a track.
		/// </summary>
		CameraShot,

		/// <summary>
		/// An action that reads a set of curves.
		/// </summary>
		CurveClipItem,

		/// <summary>
		/// An action that is not associated to any object.
		/// </summary>
		GlobalItem,

		/// <summary>
		/// An action that connects to a Mecanim animator
		/// </summary>
		MecanimItem,

		/// <summary>
		/// An action that reads a set of curves over a number of tracks.
		/// </summary>
		MultiActorCurveClipItem,

		/// <summary>
		/// An action that controls a Unity Transform.
		/// </summary>
		TransformItem,

		/// <summary>
		/// An action that controls a Unity Component.
		/// </summary>
		ComponentItem,
	}
}

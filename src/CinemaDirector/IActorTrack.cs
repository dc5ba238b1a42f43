namespace CinemaDirector
{
	/// <summary>
	/// A track that supports having an actor.
	/// </summary>
	public interface IActorTrack
	{
		/// <summary>
		/// The actor for the track.
		/// </summary>
		UnityEngine.Transform Actor
		{
			// Read-only here. Tracks only expose the actor and do not take one through this
			// interface.
			get;
		}
	}
}

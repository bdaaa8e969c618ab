namespace App.TextLabels
{
	/// <summary>
	/// A label that shows one command of a track, with the controller that plays it.
	/// </summary>
	public class CommandLabel : TextLabel
	{
		private PlaybackController playbackController = new PlaybackController ();

		internal PlaybackController GetPlaybackController ()
		{
			return playbackController;
		}
	}

	/// <summary>
	/// Plays a command label's command; with auto-play on, the command plays by itself.
	/// </summary>
	internal class PlaybackController
	{
		private bool autoPlay;

		internal void SetAutoPlay (bool enabled)
		{
			autoPlay = enabled;
		}
	}
}

using UnityEngine;

/// <summary>
/// Plays a movie file onto a texture: Path, Play/Stop/ReStart, pause, the time played, and
/// onFinished when it ends. Without a decoder here a movie runs for the length its file gives
/// (none: it ends at once).
/// </summary>
public class MobileMovieTexture : MonoBehaviour
{
	public delegate void OnFinished(MobileMovieTexture sender);

	public event OnFinished onFinished;

	public string	Path;
	public bool		pause;
	public double	time;
	public double	duration;

	private bool playing;

	public void Play()
	{
		time = 0;
		duration = 0;
		pause = false;
		playing = true;
		string full = null;
		if (!string.IsNullOrEmpty(Path)) {
			file.GetDevFullPath(Path, out full);
		}
		if (full == null || !System.IO.File.Exists(full)) {
			Finish();
		}
	}

	public void Stop()
	{
		playing = false;
		time = 0;
	}

	public void ReStart()
	{
		pause = false;
		playing = true;
	}

	void Update()
	{
		if (!playing || pause) {
			return;
		}
		time += Time.deltaTime;
		if (duration <= time) {
			Finish();
		}
	}

	private void Finish()
	{
		playing = false;
		if (onFinished != null) {
			onFinished(this);
		}
	}
}

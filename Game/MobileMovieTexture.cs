using UnityEngine;

/// <summary>
/// Plays a movie file onto a texture: Path, Play/Stop/ReStart, pause, the time played, and
/// onFinished when it ends. Without a decoder here a movie runs for the length its file gives
/// (an Ogg Theora file's last granule over its frame rate; none: it ends at once).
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
		FileBytePtr data = new FileBytePtr();
		int size;
		if (!string.IsNullOrEmpty(Path) && file.LoadFile2(Path, ref data, out size)) {
			duration = OggTheoraDuration(data.byteptr.bytes, size);
		}
		if (duration <= 0) {
			Finish();
		}
	}

	/// <summary>
	/// The length of an Ogg Theora movie in seconds: the last granule position of its video stream
	/// (key frame number shifted by KFGSHIFT plus the frames since) over the frame rate FRN/FRD of
	/// its identification header; 0 when the file holds none.
	/// </summary>
	private static double OggTheoraDuration(byte[] d, int size)
	{
		size = System.Math.Min(size, d.Length);
		int id = -1;
		for (int i = 0; i + 42 <= size && id < 0; i++) {
			if (d[i] == 0x80 && d[i + 1] == 't' && d[i + 2] == 'h' && d[i + 3] == 'e' && d[i + 4] == 'o' && d[i + 5] == 'r' && d[i + 6] == 'a') {
				id = i;
			}
		}
		if (id < 0) {
			return 0;
		}
		uint frn = (uint)(d[id + 22] << 24 | d[id + 23] << 16 | d[id + 24] << 8 | d[id + 25]);
		uint frd = (uint)(d[id + 26] << 24 | d[id + 27] << 16 | d[id + 28] << 8 | d[id + 29]);
		int shift = ((d[id + 40] & 3) << 3) | (d[id + 41] >> 5);
		long granule = -1;
		uint serial = 0;
		for (int i = 0; i + 27 <= size; i++) {
			if (d[i] != 'O' || d[i + 1] != 'g' || d[i + 2] != 'g' || d[i + 3] != 'S') {
				continue;
			}
			uint s = System.BitConverter.ToUInt32(d, i + 14);
			if (i < id) {
				serial = s;		// the page holding the identification header names the video stream
			} else if (s == serial && System.BitConverter.ToInt64(d, i + 6) >= 0) {
				granule = System.BitConverter.ToInt64(d, i + 6);
			}
		}
		if (granule < 0 || frn == 0) {
			return 0;
		}
		long frames = (granule >> shift) + (granule & ((1L << shift) - 1));
		return (double)frames * frd / frn;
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

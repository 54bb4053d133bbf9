using System.IO;
using UnityEngine;

/// <summary>
/// A handle on one loaded asset bundle (data or scene): its main object, the clips and texts in
/// it, and whether it has arrived. The bundle is read when the accessor is made with a path.
/// </summary>
public class AssetAccessor
{
	public string		path;
	public bool			isScene;
	private AssetBundle	bundle;
	private bool		loaded;
	private bool		failed;

	public AssetAccessor(string path, bool isScene)
	{
		this.path = path;
		this.isScene = isScene;
		if (path != null) {
			Load();
		}
	}

	/// <summary>
	/// Reads the bundle file; a missing file counts as arrived but empty (isLoaded, no objects).
	/// </summary>
	public void Load()
	{
		bundle = File.Exists(path) ? AssetBundle.CreateFromFile(path) : null;
		failed = (bundle == null);
		loaded = true;
	}

	public bool isLoaded
	{
		get { return loaded; }
	}

	public bool isFailed
	{
		get { return failed; }
	}

	public Object getMainObject
	{
		get { return (bundle != null) ? bundle.mainAsset : null; }
	}

	public AudioClip getAudioClip(string name)
	{
		return (bundle != null) ? bundle.Load(name, typeof(AudioClip)) as AudioClip : null;
	}

	public Object getTextAsset(string name)
	{
		return (bundle != null) ? bundle.Load(name, typeof(TextAsset)) : null;
	}

	/// <summary>
	/// The motions of the bundle (the clip named after the bundle); null when it has none.
	/// </summary>
	public AnimationClip[] getAnimationClips()
	{
		if (bundle == null) {
			return null;
		}
		AnimationClip clip = bundle.Load(Path.GetFileNameWithoutExtension(path), typeof(AnimationClip)) as AnimationClip;
		return (clip != null) ? new AnimationClip[] { clip } : null;
	}

	private void Unload()
	{
		if (bundle != null) {
			bundle.Unload(false);
			bundle = null;
		}
		loaded = false;
	}

	/// <summary>Releases the bundle and clears the caller's reference.</summary>
	public static void Dispose(ref AssetAccessor accessor)
	{
		if (accessor == null) {
			return;
		}
		accessor.Unload();
		accessor = null;
	}

	/// <summary>Releases a scene bundle once its scene is gone.</summary>
	public static void UnloadScene(AssetAccessor accessor)
	{
		if (accessor != null) {
			accessor.Unload();
		}
	}
}

// Stand-in for the SoundManager library (global SoundManager class, static API). Sound is a
// device: this prints what would be played, and keeps the volumes so tests can read them.
// The host may put it on "prefab_soundmanager".
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static bool Paused { get; private set; }

	static float volumeSFX = 1f;
	static float volumeMusic = 1f;

	static SoundManager()
	{
		Engine.Resetting += Clear;
	}

	static void Clear()
	{
		Paused = false;
		volumeSFX = 1f;
		volumeMusic = 1f;
	}

	public static void PlayConnection(string connectionName, bool immediately = false, float delay = 0f)
	{
		Engine.Log("[Sound] PlayConnection " + connectionName);
	}

	public static void StopMusic()
	{
		Engine.Log("[Sound] StopMusic");
	}

	public static void SetVolumeSFX(float volume)
	{
		volumeSFX = Mathf.Clamp01(volume);
		Engine.Log("[Sound] SetVolumeSFX " + volumeSFX);
	}

	public static void SetVolumeMusic(float volume)
	{
		volumeMusic = Mathf.Clamp01(volume);
		Engine.Log("[Sound] SetVolumeMusic " + volumeMusic);
	}

	public static float GetVolumeSFX()
	{
		return volumeSFX;
	}

	public static float GetVolumeMusic()
	{
		return volumeMusic;
	}

	/// <summary>A clip is only its name here.</summary>
	public static AudioClip Load(string clipName)
	{
		return new AudioClip(clipName);
	}

	public static void PlaySFX(AudioClip clip, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue, Vector3 location = default(Vector3))
	{
		Record("PlaySFX", clip != null ? clip.name : null, looping, delay);
	}

	public static void PlaySFX(string clipName, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue, Vector3 location = default(Vector3))
	{
		Record("PlaySFX", clipName, looping, delay);
	}

	/// <summary>A capped effect plays at most once at a time per cap id in the library; here it is just recorded.</summary>
	public static void PlayCappedSFX(AudioClip clip, string cappedID, float volume = float.MaxValue, float pitch = float.MaxValue, Vector3 location = default(Vector3))
	{
		Record("PlayCappedSFX", clip != null ? clip.name : null, false, 0f);
	}

	public static void PlayCappedSFX(string clipName, string cappedID = "", float volume = float.MaxValue, float pitch = float.MaxValue, Vector3 location = default(Vector3))
	{
		Record("PlayCappedSFX", clipName, false, 0f);
	}

	public static void StopSFX()
	{
		Engine.Log("[Sound] StopSFX");
	}

	public static void Pause()
	{
		Paused = true;
		Engine.Log("[Sound] Pause");
	}

	public static void UnPause()
	{
		Paused = false;
		Engine.Log("[Sound] UnPause");
	}

	static void Record(string call, string clipName, bool looping, float delay)
	{
		string line = "[Sound] " + call + " " + (clipName ?? "(none)");
		if (looping)
			line += " looping";
		if (delay > 0f)
			line += " delay " + delay;
		Engine.Log(line);
	}
}

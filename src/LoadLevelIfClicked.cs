using UnityEngine;

/// <summary>
/// Plays a click sound, then asks the shared loader for the scene named LevelToLoad.
/// </summary>
public class LoadLevelIfClicked : MonoBehaviour
{
	public string LevelToLoad;
	
	// Use this for initialization
	void Start ()
	{
	    
	}
	
	// Update is called once per frame
	void Update ()
	{
	    
	}

    void OnMouseUpAsButton()
    {
        SoundManager.PlaySFX(SoundManager.Load("sfx-click"));
        // LevelToLoad is passed through unchanged, even when it is empty.
        Loading.instance.LoadLevel(LevelToLoad);
    }
}

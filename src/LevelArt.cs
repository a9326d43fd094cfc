using UnityEngine;

public class LevelArt : MonoBehaviour {

    public int Level = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void PlayLevel()
    {
        // The chosen level is written to the player before the scene loads, so the scene can read
        // which level to play.
        Main.main.player.Level = Level;
        Loading.instance.LoadLevel("scene1");
    }
}

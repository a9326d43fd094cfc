using UnityEngine;

public class formMenu : MonoBehaviour {

    public tk2dUIItem btOptions;

    // Use this for initialization
    void Start () {

        // Subscribed in Start, so the handler is added once for this instance's lifetime.
        btOptions.OnReleaseUIItem += Options;	
	}

    void Options(tk2dUIItem obj)
    {
        GameUtils.ShowDialog(Main.main.formOptions, 0, false);
    }
	
	// Update is called once per frame
	void Update () {	
	}




    public void ShowGameHelp()
    {        
        GameUtils.ShowDialog(LevelInterface.instance.formGameHelp);
    }
   
}

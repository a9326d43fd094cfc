/*
 * Prompt with two buttons that open external pages in the browser and two that close it. NoThanks
 * stores false and Later stores true in SaveData.ShowGreenLight, and each then refreshes the main
 * menu button and saves.
 */
using UnityEngine;

public class formGreenLight : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Forgotten()
    {
        Application.OpenURL("http://tiny.cc/Greenlight-Forgotten");
    }

    public void Secrets()
    {
        Application.OpenURL("http://tiny.cc/Greenlight-Secrets");
    }

    public void NoThanks()
    {
        Main.main.SaveData.ShowGreenLight = false;
        GameUtils.CloseDialog(gameObject);
        MainMenu.instance.ShowBtGreenLight();
        Main.main.Save();
    }

    public void Later()
    {
        Main.main.SaveData.ShowGreenLight = true;
        GameUtils.CloseDialog(gameObject);
        MainMenu.instance.ShowBtGreenLight();
        Main.main.Save();
    }


}

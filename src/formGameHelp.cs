/*
 * Paged help dialog. Prior and Next keep ActivePage within 0 to Pages.Length - 1, and
 * ShowActivePage hides every non-null page before showing the selected one. OnEnable fills the
 * version label from a localized format.
 */
using UnityEngine;
using TMPro;

public class formGameHelp : MonoBehaviour {

    public GameObject[] Pages;
    public int ActivePage;
    public TextMeshPro labelVersion;

    // Use this for initialization
    void Start()
    {
        ShowActivePage();
    }

    public void OnEnable()
    {
        labelVersion.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("version"), Main.GameVersion);
    }

    void ShowActivePage()
    {

        foreach (GameObject p in Pages)
        {
            if (p)
                p.gameObject.SetActive(false);
        }
        Pages[ActivePage].gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void Prior()
    {
        ActivePage--;
        if (ActivePage <= 0)
            ActivePage = 0;

        ShowActivePage();
    }

    public void Next()
    {
        ActivePage++;
        // With 3 pages, Next from index 2 gives 3, which is clamped back to 2.
        if (ActivePage >= (Pages.Length - 1))
            ActivePage = (Pages.Length - 1);

        ShowActivePage();
    }

    public void Close()
    {
        GameUtils.CloseDialog(gameObject);
    }
}

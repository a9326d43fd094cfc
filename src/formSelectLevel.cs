/*
 * Creates 100 level thumbnails from the "LevelArt" resource under Levels, one page of ten at a
 * time in the layout. Next and Prior page through them, and UpdateButtons keeps active only the
 * levels from ActiveLevel to ActiveLevel + 9.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class formSelectLevel : MonoBehaviour
{
    public GameObject Levels;
    public int ActiveLevel = 1;
    public List<GameObject> Buttons = new List<GameObject>();

    private void Awake()
    {
        var x = -370;
        var y = 94;
        var slotInPage = 0;

        // Within a page, each level alternates between rows y = 94 and y = -128, and x moves 190
        // to the right after each bottom slot. Levels 1 and 2 sit at x -370, and level 10 sits at
        // (390, -128). Level 11 resets x to -370, so every page reuses the same ten positions.
        for (var i = 1; i <= 100; i++)
        {
            slotInPage++;
            if (slotInPage > 10)
            {
                x = -370;
                slotInPage = 1;
            }
            var formLevel = (GameObject) Instantiate(Resources.Load("LevelArt"));
            formLevel.transform.parent = Levels.transform;
            formLevel.transform.localPosition = new Vector3(x, y, 0);
            formLevel.GetComponent<LevelArt>().Level = i;
            formLevel.GetComponent<tk2dSprite>().SetSprite("screen_" + i);
            // The translated "level" term is used as the format string, with i as its argument.
            formLevel.GetComponentInChildren<TMPro.TextMeshPro>().SetText(LocalizationManager.GetTermTranslation("level"), i);
            Buttons.Add(formLevel);
            if (y == 94)
                y = -128;
            else
            {
                y = 94;
                x += 190;
            }
        }

        UpdateButtons();
    }

    private void Update()
    {
    }

    public void Next()
    {
        // ActiveLevel steps through 1, 11, and so on up to 91. At 91 this guard stops it, and 91
        // to 100 stays the last page.
        if (ActiveLevel < 90)
            ActiveLevel += 10;
        UpdateButtons();
    }

    private void UpdateButtons()
    {
        foreach (var button in Buttons)
        {
            var level = button.GetComponent<LevelArt>();
            level.gameObject.SetActive((level.Level >= ActiveLevel) && (level.Level < ActiveLevel + 10));
        }
    }

    public void Prior()
    {
        // ActiveLevel stops at 1, the first page.
        if (ActiveLevel > 1)
            ActiveLevel -= 10;
        UpdateButtons();
    }
}

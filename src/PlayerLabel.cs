/*
 * Writes one player value, chosen by Info, into the attached TextMeshPro every frame: level, extra
 * moves, score or gold text. Any other Info value throws.
 */
using System;
using I2.Loc;
using UnityEngine;
using TMPro;

public class PlayerLabel : MonoBehaviour {
	public PlayerLabelInfo Info;
	private TextMeshPro label;
	public string FreePlay;

	// Use this for initialization
	void Start () {
		label = gameObject.GetComponent<TextMeshPro>();
		FreePlay = LocalizationManager.GetTermTranslation("freeplay");
	}
	
	// Update is called once per frame
	void Update () {
		switch (Info) {
			case PlayerLabelInfo.Level:
				// The level shows as the translated free-play text once the ending flag is set or
				// the level is above 100.
				if (Main.main.player.Messages.Ending || Main.main.player.Level > 100) {
					label.text = FreePlay;
				}
				else {
					label.text = Main.main.player.Level.ToString();
				}
				break;
			case PlayerLabelInfo.ExtraMoves:
				label.text = Main.main.player.ExtraMoves.ToString();
				break;
			case PlayerLabelInfo.Score:
				label.text = Main.main.player.Score.ToString();
				break;
			case PlayerLabelInfo.Gold:
				label.text = Main.main.player.GoldText();
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}
	}
}

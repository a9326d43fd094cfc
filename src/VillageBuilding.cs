/*
 * Makes a village building pulse while hovered and opens the hint dialog when it is clicked.
 * Status drives Update. Waiting shrinks an enlarged sprite back to scale 1. GlowUp and GlowDown
 * bounce the scale between 1 and 1.05. Hovering starts the glow and leaving returns to Waiting.
 */
using I2.Loc;
using UnityEngine;

public class VillageBuilding : MonoBehaviour {
    private const float GlowSpeed = 0.1f;
    public string HintName;
    public string HintSprite;
    public BuildingStatus Status;

    private tk2dSprite sprite;

    private void Start() {
        sprite = gameObject.GetComponent<tk2dSprite>();
    }

    private void Update() {
        switch (Status) {
            case BuildingStatus.Waiting:
                // At 0.1 per second, shrinking from the 1.05 peak back to 1 takes about half a
                // second.
                if (sprite.scale.x > 1) {
                    sprite.scale = new Vector3(sprite.scale.x - Time.deltaTime*GlowSpeed, sprite.scale.y - Time.deltaTime*GlowSpeed, sprite.scale.z - Time.deltaTime*GlowSpeed);
                    if (sprite.scale.x < 1) {
                        sprite.scale = new Vector3(1, 1, 1);
                    }
                }
                break;
            // Each half of the pulse lasts about 0.5 seconds (0.05 divided by 0.1), and overshoot
            // is clamped to exactly 1.05.
            case BuildingStatus.GlowUp:
                sprite.scale = new Vector3(sprite.scale.x + Time.deltaTime*GlowSpeed, sprite.scale.y + Time.deltaTime*GlowSpeed, sprite.scale.z + Time.deltaTime*GlowSpeed);
                if (sprite.scale.x > 1.05f) {
                    Status = BuildingStatus.GlowDown;
                    sprite.scale = new Vector3(1.05f, 1.05f, 1.05f);
                }
                break;
            case BuildingStatus.GlowDown:
                sprite.scale = new Vector3(sprite.scale.x - Time.deltaTime*GlowSpeed, sprite.scale.y - Time.deltaTime*GlowSpeed, sprite.scale.z - Time.deltaTime*GlowSpeed);
                if (sprite.scale.x < 1) {
                    Status = BuildingStatus.GlowUp;
                    sprite.scale = new Vector3(1, 1, 1);
                }
                break;
        }
    }

    private void OnMouseEnter() {
        SoundManager.PlaySFX(SoundManager.Load("sfx-mouse-hover"));
    }

    private void OnMouseOver() {
        // Only Waiting is changed, so hovering does not restart a pulse that is already running.
        if (Status == BuildingStatus.Waiting) {
            Status = BuildingStatus.GlowUp;
        }
    }

    private void OnMouseUpAsButton() {
        // Title and description come from localization terms formed by appending "name" and "text"
        // to HintName.
        Village.instance.Hint.hintTitle.text = LocalizationManager.GetTermTranslation(HintName + "name");
        Village.instance.Hint.hintDescription.text = LocalizationManager.GetTermTranslation(HintName + "text");
        Village.instance.Hint.hintSprite.SetSprite(HintSprite);
        GameUtils.ShowDialog(Village.instance.Hint.formHint);
    }

    private void OnMouseExit() {
        Status = BuildingStatus.Waiting;
    }
}

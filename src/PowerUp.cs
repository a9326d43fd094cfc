/*
 * Drives one power-up slot of type Katana, Dragon, Kunai or Shuriken. Each frame it refreshes the
 * unlock state, registers itself in the static field for its type, and shows that power's charge
 * as a clipped bar plus a count still needed. When the charge reaches its threshold, it calls
 * UsePowerUp.Activate and rotates out; while unlocked, not ready and the board is playing, it
 * rotates back in. SetTokens links the board's first four tokens to the powers, getDestino maps a
 * token back to its slot, and SomaToken adds one charge and starts a glow pulse.
 */
using UnityEngine;
using TMPro;

public class PowerUp : MonoBehaviour {
	/// <summary>
	/// Each field is set by that slot's Update, so it stays null until that slot has run a frame.
	/// </summary>
	static public PowerUp KatanaSprite;
	static public PowerUp DragonSprite;
	static public PowerUp KunaiSprite;
	static public PowerUp ShurikenSprite;
	public GameObject Base;
	public GameObject Chain;
	public tk2dSprite GlowFill;
	/// <summary>
	/// GlowFillDir 0 means idle, 1 rising and 2 falling; at 2.5 per second each half of the pulse
	/// takes about 0.4 s.
	/// </summary>
	public float GlowFillAlpha;
	public float GlowFillDir;
	public GameObject Hint;
	public tk2dClippedSprite PowerBar;
	public tk2dClippedSprite PowerBarGlow;
	public PowerType PowerType;
	/// <summary>
	/// True from the frame the charge reaches its threshold until the charge falls below it; it
	/// blocks repeat activation and turns off the collider.
	/// </summary>
	public bool ReadForUse;
	public TextMeshPro ToFill;
	public tk2dSprite Token;
	public bool Unlocked;
	public UsePowerUp UsePowerUp;
	public bool Visible;

	void Start() {
		// Initial pose is the hint turned edge-on and the base rotated 120 degrees out. Show and
		// Hide rotate the base between 0 and 120; OnMouseDown flips the hint to 0 and back to -90
		// after 2.5 s.
		Hint.transform.eulerAngles = new Vector3(0, -90, 0);
		Base.transform.localEulerAngles = new Vector3(0, 0, 120);
		CheckUnlocked();
	}

	void CheckUnlocked() {
		switch (PowerType) {
		case PowerType.Katana:
			Unlocked = Main.main.player.Powers.KatanaUnlocked;
			break;
		case PowerType.Dragon:
			Unlocked = Main.main.player.Powers.DragonUnlocked;
			break;
		case PowerType.Kunai:
			Unlocked = Main.main.player.Powers.KunaiUnlocked;
			break;
		case PowerType.Shuriken:
			Unlocked = Main.main.player.Powers.ShurikenUnlocked;
			break;
		default:
			throw new System.ArgumentOutOfRangeException();
		}
		// The chain overlay is shown only while the power is locked.
		Chain.SetActive(!Unlocked);
	}

	public void Show() {
		LeanTween.rotateZ(Base, 0, 0.5f)
			.setEase(LeanTweenType.easeOutBack)
			.setDelay(1);
		SoundManager.PlaySFX("sfx-slip", false, 1);
		Visible = true;
	}

	public void Hide() {
		LeanTween.rotateZ(Base, 120, 0.5f)
			.setEase(LeanTweenType.easeInBack)
			.setDelay(1);
		SoundManager.PlaySFX("sfx-slip", false, 1);
		Visible = false;
	}

	public void OnMouseDown() {
		LeanTween.rotateY(Hint, 0, 0.5f)
			.setEase(LeanTweenType.easeOutBack);
		LeanTween.rotateY(Hint, -90, 0.5f)
			.setEase(LeanTweenType.easeInOutExpo)
			.setDelay(2.5f);

		SoundManager.PlaySFX("sfx-slip");
		SoundManager.PlaySFX("sfx-slip", false, 2.5f);
	}

	void Update() {
		CheckUnlocked();

		// OnMouseDown needs this collider, so the hint can only be opened while the power is
		// unlocked and not ready.
		GetComponent<Collider>().enabled = Unlocked && !ReadForUse;
		// Show sets Visible at once, so this call happens only on the first frame that qualifies.
		if (Unlocked && !Visible && !ReadForUse && Match3Board.Board.board.Status == Match3Board.BoardStatus.bsPlaying)
			Show();

		// A pulse runs from 0 to 1 and back to 0, then stops at 0 until SomaToken sets the
		// direction to 1 again.
		if (GlowFillDir == 1) {
			GlowFillAlpha += Time.deltaTime * 2.5f;
			if (GlowFillAlpha > 1f) {
				GlowFillDir = 2;
				GlowFillAlpha = 1;
			}
		} else if (GlowFillDir == 2) {
			GlowFillAlpha -= Time.deltaTime * 2.5f;
			if (GlowFillAlpha < 0f) {
				GlowFillDir = 0;
				GlowFillAlpha = 0;
			}
		}
		GlowFill.color = new Color(1, 1, 1, GlowFillAlpha);

		switch (PowerType) {
		case PowerType.Katana:
			KatanaSprite = this;
                Token.SetSprite(Main.main.player.Powers.KatanaToken);

			// Example: charge 3 with threshold 10 clips the bar to a height of 0.3 and the count
			// shows 7.
			PowerBar.ClipRect = new Rect(0, 0, 1, Mathf.Clamp(Main.main.player.Powers.KatanaPower / (float)Main.main.player.Powers.KatanaToUnlock, 0, 1));
			ToFill.text = (Main.main.player.Powers.KatanaToUnlock - Main.main.player.Powers.KatanaPower).ToString();

			// Activate and Hide run only on the frame the threshold is first reached. Dropping
			// below it clears ReadForUse, so the next fill triggers again.
			if (Main.main.player.Powers.KatanaPower >= Main.main.player.Powers.KatanaToUnlock) {
				if (!ReadForUse) {
					ReadForUse = true;
					UsePowerUp.Activate();
					Hide();
				}
			} else
				ReadForUse = false;
			break;
		case PowerType.Dragon:
			DragonSprite = this;
                Token.SetSprite(Main.main.player.Powers.DragonToken);

			PowerBar.ClipRect = new Rect(0, 0, 1, Mathf.Clamp(Main.main.player.Powers.DragonPower / (float)Main.main.player.Powers.DragonToUnlock, 0, 1));
			ToFill.text = (Main.main.player.Powers.DragonToUnlock - Main.main.player.Powers.DragonPower).ToString();

			if (Main.main.player.Powers.DragonPower >= Main.main.player.Powers.DragonToUnlock) {
				if (!ReadForUse) {
					ReadForUse = true;
					UsePowerUp.Activate();
					Hide();
				}
			} else
				ReadForUse = false;
			break;
		case PowerType.Kunai:
			KunaiSprite = this;
                Token.SetSprite(Main.main.player.Powers.KunaiToken);

			PowerBar.ClipRect = new Rect(0, 0, 1, Mathf.Clamp(Main.main.player.Powers.KunaiPower / (float)Main.main.player.Powers.KunaiToUnlock, 0, 1));
			ToFill.text = (Main.main.player.Powers.KunaiToUnlock - Main.main.player.Powers.KunaiPower).ToString();

			if (Main.main.player.Powers.KunaiPower >= Main.main.player.Powers.KunaiToUnlock) {
				if (!ReadForUse) {
					ReadForUse = true;
					UsePowerUp.Activate();
					Hide();
				}
			} else
				ReadForUse = false;
			break;
		case PowerType.Shuriken:
			ShurikenSprite = this;
                Token.SetSprite(Main.main.player.Powers.ShurikenToken);

			PowerBar.ClipRect = new Rect(0, 0, 1, Mathf.Clamp(Main.main.player.Powers.ShurikenPower / (float)Main.main.player.Powers.ShurikenToUnlock, 0, 1));
			ToFill.text = (Main.main.player.Powers.ShurikenToUnlock - Main.main.player.Powers.ShurikenPower).ToString();

			if (Main.main.player.Powers.ShurikenPower >= Main.main.player.Powers.ShurikenToUnlock) {
				if (!ReadForUse) {
					ReadForUse = true;
					UsePowerUp.Activate();
					Hide();
				}
			} else
				ReadForUse = false;
			break;
		default:
			throw new System.ArgumentOutOfRangeException();
		}
		// The glow bar always uses the same clip as the charge bar.
		PowerBarGlow.ClipRect = PowerBar.ClipRect;
	}

    public static void SetTokens()
    {
        // Token order here is index 0 Katana, 1 Kunai, 2 Shuriken and 3 Dragon, so the board must
        // offer at least four tokens.
        Main.main.player.Powers.KatanaToken = Match3Board.Board.board.AvailableTokens[0];
        Main.main.player.Powers.KunaiToken = Match3Board.Board.board.AvailableTokens[1];
        Main.main.player.Powers.ShurikenToken = Match3Board.Board.board.AvailableTokens[2];
        Main.main.player.Powers.DragonToken = Match3Board.Board.board.AvailableTokens[3];
    }


    /// <summary>
    /// Checks run in the order Katana, Dragon, Kunai, Shuriken, so if tokens repeat, the first
    /// match wins. It returns null when no token matches or the matching slot has not yet
    /// registered.
    /// </summary>
    public static PowerUp getDestino(string token)
    {
        if (Main.main.player.Powers.KatanaToken == token)
        {
            return PowerUp.KatanaSprite;
        }
        else if (Main.main.player.Powers.DragonToken == token)
        {
            return PowerUp.DragonSprite;
        }
        else if (Main.main.player.Powers.KunaiToken == token)
        {
            return PowerUp.KunaiSprite;
        }
        else if (Main.main.player.Powers.ShurikenToken == token)
        {
            return PowerUp.ShurikenSprite;
        }
        return null;
    }

    /// <summary>
    /// Only the charge changes here; the bar, count and ready check catch up on the next Update.
    /// </summary>
    public void SomaToken() {
		switch (PowerType) {
		case PowerType.Katana:
			Main.main.player.Powers.KatanaPower++;
			break;
		case PowerType.Dragon:
			Main.main.player.Powers.DragonPower++;
			break;
		case PowerType.Kunai:
			Main.main.player.Powers.KunaiPower++;
			break;
		case PowerType.Shuriken:
			Main.main.player.Powers.ShurikenPower++;
			break;
		default:
			throw new System.ArgumentOutOfRangeException();
		}
		GlowFillDir = 1;
	}
}

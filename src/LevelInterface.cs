/*
 * Runs the in-level interface around the match-3 board. Start parks the toolbars off screen and
 * the rotate buttons and power-up bar at zero scale, fades the black overlay and opens the
 * level-start dialog. StartLevel then animates them back in, and it uses Invoke to call ShowBoard
 * at 1.5 s and PlayStart at 2.5 s, so the board fades in before the game starts. Each frame Update
 * handles cheat keys, Escape, and board rotation from the buttons, the arrow keys and device
 * orientation. It also refreshes the gold label and, after every 3 seconds of play, shows at most
 * one pending help message and saves.
 */
using I2.Loc;
using UnityEngine;
using DG.Tweening;
using TMPro;

public class LevelInterface : MonoBehaviour {
	public Match3Board.Board GameBoard;
	public GameObject       TaskToolbar;
	public GameObject       ToolbarUp;
	public GameObject       ToolbarPowerUp;

	public tk2dUIHoverItem          btMenu;
	public tk2dUIItem               btSkip;
	public tk2dUIHoverDisabledItem  btRotateLeft;
	public tk2dUIHoverDisabledItem  btRotateRight;
	public tk2dUIItem               btStartLevel;

	public GameObject formLevelStart;
	public GameObject formLevelCompleted;
	public GameObject formMenu;
	public GameObject formNoMovesLeft;
	public TextMeshPro formNoMovesLeftLabel;
	public GameObject fornNoMovesLeftNoExtraMoves;
	
	public GameObject       Black;

	public TextMeshPro      labelLevelStart;
	public tk2dCamera       CameraInterface;
	/// <summary>
	/// Set in Awake rather than Start, so other scripts can reach it from their own Start;
	/// Buy5Hints also reads formNoMovesLeft through it.
	/// </summary>
	public static LevelInterface instance;

	public labelCounter labelGold;

	public tk2dSprite Background;

	public formHelpVideo formHelpVideo;
	public formHelp formHelp;
	public formHelp formHelpMatchMode;
	public GameObject formGameHelp;

	public HintArrow	HintArrow;

	/// <summary>
	/// Seconds counted only while the help condition in Update holds; it resets to 0 each time it
	/// passes 3.
	/// </summary>
	private float       HelpTickCount;

	public TextMeshPro    labelExtraMoves;

	[Header("RunTime")]
	private DeviceOrientation currentOrientation;

    void Awake()
    {
		instance = this;
    }

	void Start () {

		// Seeded from the device so the first comparison uses the real starting orientation rather
		// than the enum's default value.
		this.currentOrientation = UnityEngine.Input.deviceOrientation;

		btRotateLeft.uiItem.OnReleaseUIItem += RotateLeft;
		btRotateRight.uiItem.OnReleaseUIItem += RotateRight;
		btMenu.uiItem.OnReleaseUIItem += ShowMenu;
		btSkip.OnReleaseUIItem += Skip;

		// The translated "level" term serves as the format and the player's level as its value.
		labelLevelStart.SetText(LocalizationManager.GetTermTranslation("level"), Main.main.SaveData.player.Level);

		// These 150-unit offsets are undone by the matching 150-unit moves in StartLevel.
		ToolbarUp.transform.Translate(0,150,0);
		TaskToolbar.transform.Translate(0,-150,0);

		// Zero scale hides these until StartLevel scales them back to one.
		btRotateLeft.transform.localScale = new Vector3(0, 0, 1);
		btRotateRight.transform.localScale = new Vector3(0, 0, 1);
		ToolbarPowerUp.transform.localScale = new Vector3(0, 0, 1);

		Black.GetComponent<SpriteFadeInOut>().FadeOut();
		GameUtils.ShowDialog(formLevelStart, 1, true);

		// Match-mode help opens when it has never been seen, or whenever the mode is still
		// mmToChoose. The flag is set at once, before any save. The start dialog slides right at
		// 1.5 s, the help grows in at 2 s, and the start button is left at zero scale here.
		if (!Main.main.player.Messages.helpmatchmode || Main.main.player.MatchMode == Match3Board.MatchMode.mmToChoose)
        {
			Main.main.player.Messages.helpmatchmode = true;
			formHelpMatchMode.gameObject.SetActive(true);
			formHelpMatchMode.transform.localScale = new Vector3(0, 0, 1);
			btStartLevel.transform.localScale = new Vector3(0, 0, 1);
			formHelpMatchMode.transform.DOScale(Vector3.one, 0.5f).SetDelay(2).SetEase(Ease.OutBack);
			formLevelStart.transform.DOLocalMoveX(200, 0.5f).SetDelay(1.5f).SetEase(Ease.OutBack);
		}
	}

	/// <summary>
	/// Saving here writes out flags and values changed during the level whenever this component is
	/// disabled, including when its object is destroyed.
	/// </summary>
	public void OnDisable() {
		Main.main.Save();
	}

	void Skip(tk2dUIItem obj) {
		Match3Board.Board.board.Objectives.Skip();
	}

	void StartLevel(tk2dUIItem obj) {
		GameUtils.CloseDialog(formLevelStart);
		// Timeline: the toolbars move back over 1 s after a 0.5 s delay, and the rotate buttons
		// and power-up bar grow over 1 s from 1.5 s.
		LeanTween.moveY(ToolbarUp, ToolbarUp.transform.position.y - 150, 1)
			.setEase(LeanTweenType.easeOutQuint)
			.setDelay(0.5f);
		LeanTween.moveY(TaskToolbar, TaskToolbar.transform.position.y + 150, 1)
			.setEase(LeanTweenType.easeOutBounce)
			.setDelay(0.5f);
		LeanTween.scale(btRotateLeft.gameObject, Vector3.one, 1)
			.setEase(LeanTweenType.easeOutQuint)
			.setDelay(1.5f);
		LeanTween.scale(btRotateRight.gameObject, Vector3.one, 1)
			.setEase(LeanTweenType.easeOutQuint)
			.setDelay(1.5f);
		LeanTween.scale(ToolbarPowerUp.gameObject, Vector3.one, 1)
			.setEase(LeanTweenType.easeOutQuint)
			.setDelay(1.5f);

		// Invoke looks these methods up by name string, so renaming ShowBoard or PlayStart without
		// changing these strings stops them from running.
		Invoke("ShowBoard", 1.5f);
		Invoke("PlayStart", 2.5f);
	}

	public void ShowBoard()
    {
		GameBoard.FadeIn();
		SoundManager.PlaySFX(SoundManager.Load("sfx-frame-show"));
		// Only swap mode runs the board's TrocaRepetidos pass, one second before PlayStart starts
		// the game.
		if (Match3Board.Board.board.MatchMode == Match3Board.MatchMode.mmSwap)
			Match3Board.Board.board.TrocaRepetidos();
	}

	public void PlayStart()
    {
		Match3Board.Board.board.StartGame();
	}

	void ShowMenu(tk2dUIItem obj) {
		GameUtils.ShowDialog(formMenu, 0, false);
		SoundManager.PlaySFX(SoundManager.Load("sfx-frame-show"));
	}


	/// <summary>
	/// The left handler calls the board's RotateRight, and RotateRight below calls RotateLeft. The
	/// arrow keys and the device-orientation check go through these same handlers, so every input
	/// source uses this one mapping.
	/// </summary>
	void RotateLeft( tk2dUIItem obj ) {
		GameBoard.RotateRight();
    }

    void RotateRight( tk2dUIItem obj )
    {
	    GameBoard.RotateLeft();
    }

	void Update() {

		// Cheat keys work only with CheatMode on. N skips the objective. P sets each power's
		// charge to exactly its unlock threshold, and PowerUp.Update treats that as ready on its
		// next frame.
		if (Main.main.MainConfig.CheatMode) {
			if (Input.GetKeyDown(KeyCode.N)) {
				Skip(null);
			}
			if (Input.GetKeyDown(KeyCode.P)) {
				Main.main.player.Powers.DragonPower = Main.main.player.Powers.DragonToUnlock;
				Main.main.player.Powers.KatanaPower = Main.main.player.Powers.KatanaToUnlock;
				Main.main.player.Powers.KunaiPower = Main.main.player.Powers.KunaiToUnlock;
				Main.main.player.Powers.ShurikenPower = Main.main.player.Powers.ShurikenToUnlock;
			}
		}

		// The menu opens once per press; the early return skips the rest of this Update on that
		// frame.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			ShowMenu(null);
			return;
		}

		// Button state follows PodeRotacionar every frame; the arrow keys check it again
		// themselves.
		btRotateLeft.Enabled = GameBoard.PodeRotacionar();
		btRotateRight.Enabled = GameBoard.PodeRotacionar();

		if (Input.GetKeyDown(KeyCode.LeftArrow) && GameBoard.PodeRotacionar()) {
			RotateLeft(null);
		}

		if (Input.GetKeyDown(KeyCode.RightArrow) && GameBoard.PodeRotacionar()) {
			RotateRight(null);
		}

		this.CheckRotateBoardWithDeviceRotation();
		
		// The gold label is refreshed from the board's statistics on every frame that reaches this
		// line.
		labelGold.Value = Match3Board.Board.board.Statistics.Gold;

		// Once 3 seconds have built up, the checks below run in a fixed order, and the first
		// unseen message whose condition holds is shown, flagged and saved. The return then ends
		// this Update, so each 3-second tick shows at most one. Example: in swap mode with nothing
		// seen, the first tick shows the swap video and the next tick shows the taskbar help.
		if (Match3Board.Board.board.isPlaying() && Main.main.SaveData.ShowHelp && GameUtils.CanShowDialog()) {
			HelpTickCount += Time.deltaTime;
			if (HelpTickCount > 3) {
				HelpTickCount = 0;
				if (!Main.main.player.Messages.helpswapmode && Main.main.player.MatchMode == Match3Board.MatchMode.mmSwap) {
					Main.main.player.Messages.helpswapmode = true;
					formHelpVideo.Show("swap.focused", "helpswapmode", 1);
					Main.main.Save();
					return;
				}
				if (!Main.main.player.Messages.helpchainmode && Main.main.player.MatchMode == Match3Board.MatchMode.mmChain) {
					Main.main.player.Messages.helpchainmode = true;
					formHelpVideo.Show("chain.focused", "helpchainmode", 1);
					Main.main.Save();
					return;
				}
				if (!Main.main.player.Messages.helppopmode && Main.main.player.MatchMode == Match3Board.MatchMode.mmPop) {
					Main.main.player.Messages.helppopmode = true;
					formHelpVideo.Show("pop.focused", "helppopmode", 1);
					Main.main.Save();
					return;
				}
				if (!Main.main.player.Messages.helptaskbar) {
					Main.main.player.Messages.helptaskbar = true;
					formHelp.Show("helptaskbar");
					formHelp.ArrowTaskBar.FadeIn();
					Main.main.Save();
					return;
				}
				if (!Main.main.player.Messages.helpgoldentile) {
					Main.main.player.Messages.helpgoldentile = true;
					formHelpVideo.Show("gold_tile", "helpgoldentile", 2);
					Main.main.Save();
					return;
				}
				if (!Main.main.player.Messages.helprotate) {
					Main.main.player.Messages.helprotate = true;
					formHelp.Show("helprotate");
					formHelp.ArrowRotate.FadeIn();
					Main.main.Save();
					return;
				}
				// The pinch-zoom and drag-move videos are skipped on the Windows, macOS and Linux
				// standalone players.
				if (Application.platform != RuntimePlatform.WindowsPlayer &&
				    Application.platform != RuntimePlatform.OSXPlayer &&
				    Application.platform != RuntimePlatform.LinuxPlayer) {
					if (!Main.main.player.Messages.helppinchzoom) {
						Main.main.player.Messages.helppinchzoom = true;
						formHelpVideo.Show("PinchZoom", "helppinch", 1);
						Main.main.Save();
						return;
					}
					if (!Main.main.player.Messages.helppinchmove) {
						Main.main.player.Messages.helppinchmove = true;
						formHelpVideo.Show("DragMove", "helpzoom", 1);
						Main.main.Save();
						return;
					}
				}
				// These level tips need an exact match with the player's current level, so each
				// can only appear while that level is being played.
				if (!Main.main.player.Messages.helpbox && Main.main.player.Level == 3) {
					Main.main.player.Messages.helpbox = true;
					formHelpVideo.Show("box1", "helpbox", 2);
					Main.main.Save();
					return;
				}
				if (!Main.main.player.Messages.helpwood && Main.main.player.Level == 6) {
					Main.main.player.Messages.helpwood = true;
					formHelpVideo.Show("wood", "helpwood", 2);
					Main.main.Save();
					return;
				}
				if (!Main.main.player.Messages.helprock && Main.main.player.Level == 17) {
					Main.main.player.Messages.helprock = true;
					formHelpVideo.Show("rock1", "helprock", 2);
					Main.main.Save();
					return;
				}
				if (!Main.main.player.Messages.helpice && Main.main.player.Level == 8) {
					Main.main.player.Messages.helpice = true;
					formHelpVideo.Show("ice1", "helpice", 2);
					Main.main.Save();
					return;
				}
				if (!Main.main.player.Messages.helpchain && Main.main.player.Level == 24) {
					Main.main.player.Messages.helpchain = true;
					formHelpVideo.Show("chain1", "helpchain", 2);
					Main.main.Save();
					return;
				}
				if (!Main.main.player.Messages.helpmetal && Main.main.player.Level == 30) {
					Main.main.player.Messages.helpmetal = true;
					formHelpVideo.Show("metal1", "helpmetal", 2);
					Main.main.Save();
					return;
				}
				// Shuffle help waits until the shuffle button is enabled.
				if (!Main.main.player.Messages.helpshuffle && Shuffle.instance.btShuffle.Enabled) {
					Main.main.player.Messages.helpshuffle = true;
					formHelp.Show("helpshuffle");
					formHelp.ArrowShuffle.FadeIn();
					Main.main.Save();
					return;
				}
				if (!Main.main.player.Messages.helptimer && Main.main.player.GameMode == GameMode.gmChallenge) {
					Main.main.player.Messages.helptimer = true;
					formHelp.Show("helptimer");
					formHelp.ArrowTimer.FadeIn();
					Main.main.Save();
					return;
				}
				// Each power-up video waits until that power is unlocked; they are tried in the
				// order Katana, Shuriken, Kunai, Dragon.
				if (!Main.main.player.Messages.HelpPower1 && Main.main.player.Powers.KatanaUnlocked) {
					Main.main.player.Messages.HelpPower1 = true;
					formHelpVideo.Show("katana", "helppowerup1", 1);
					Main.main.Save();
					return;
				}
				if (!Main.main.player.Messages.HelpPower2 && Main.main.player.Powers.ShurikenUnlocked) {
					Main.main.player.Messages.HelpPower2 = true;
					formHelpVideo.Show("shuriken", "helppowerup2", 1);
					Main.main.Save();
					return;
				}					
				if (!Main.main.player.Messages.HelpPower3 && Main.main.player.Powers.KunaiUnlocked) {
					Main.main.player.Messages.HelpPower3 = true;
					formHelpVideo.Show("kunai", "helppowerup3", 1);
					Main.main.Save();
					return;
				}					
				if (!Main.main.player.Messages.HelpPower4 && Main.main.player.Powers.DragonUnlocked) {
					Main.main.player.Messages.HelpPower4 = true;
					formHelpVideo.Show("dragon", "helppowerup4", 1);
					Main.main.Save();
					return;
				}					
			}
		}

	}

	/// <summary>
	/// Rotates only when the last recorded orientation was landscape or face-up and the device now
	/// reports portrait: Portrait goes through the RotateRight handler and upside-down through
	/// RotateLeft. Turning back to landscape never rotates. The orientation is recorded only while
	/// rotation is allowed, so a turn made while it is blocked is acted on once rotation is allowed
	/// again, if the device is still in portrait.
	/// </summary>
	private void CheckRotateBoardWithDeviceRotation()
	{
		if (this.GameBoard.PodeRotacionar())
		{
			if (this.currentOrientation == UnityEngine.DeviceOrientation.LandscapeLeft || 
			    this.currentOrientation == UnityEngine.DeviceOrientation.LandscapeRight || 
			    this.currentOrientation == UnityEngine.DeviceOrientation.FaceUp)
			{
				if (UnityEngine.Input.deviceOrientation == UnityEngine.DeviceOrientation.Portrait)
				{
					this.RotateRight(null);
				}
				if (UnityEngine.Input.deviceOrientation == UnityEngine.DeviceOrientation.PortraitUpsideDown)
				{
					this.RotateLeft(null);
				}
			}
			this.currentOrientation = UnityEngine.Input.deviceOrientation;
		}
	}

	/// <summary>
	/// Plays the click sound, then reloads "scene1" through the Loading instance.
	/// </summary>
	public void RestartLevel() {
		SoundManager.PlaySFX(SoundManager.Load("sfx-click"));
		Loading.instance.LoadLevel("scene1");
	}

	/// <summary>
	/// This spends the extra moves the dialog offers, at most 5, and adds them to the level's total.
	/// </summary>
	public void Buy5Hints() {
		GameUtils.CloseDialog(instance.formNoMovesLeft);

		// Example: 12 extra moves gives moves 5, leaves 7 and adds 5 to the level's total; 3 gives
		// 3 and leaves 0; 0 adds nothing and the label reads 0.
		int moves = Mathf.Min(Main.main.player.ExtraMoves, 5);
		Main.main.player.ExtraMoves-=moves;
		Match3Board.Board.board.Info.TotalMovimentos+=moves;

		labelExtraMoves.text = string.Format(LocalizationManager.GetTermTranslation("buyextramoves"),moves);
		labelExtraMoves.gameObject.SetActive(true);
		// Starting at zero scale lets the first tween pop the label in at 0.5 s. The second
		// shrinks it from 2 s and then calls DisableLabelExtraMoves to hide it.
		labelExtraMoves.transform.localScale = Vector3.zero;

		// The two sound calls pass 0.5 and 2, the same times as the grow and shrink tweens.
		SoundManager.PlaySFX("sfx-frame-show", false, 0.5f);
		LeanTween.scale(labelExtraMoves.gameObject,Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack).setDelay(0.5f);
		LeanTween.scale(labelExtraMoves.gameObject,Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack).setDelay(2f).setOnComplete(DisableLabelExtraMoves);

		SoundManager.PlaySFX("sfx-frame-show", false, 2f);

		// Saving keeps the reduced ExtraMoves.
		Main.main.Save();
	}

	private void DisableLabelExtraMoves() {
		labelExtraMoves.gameObject.SetActive(false);
	}

}

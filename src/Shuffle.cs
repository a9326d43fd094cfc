/*
 * Shuffle button whose charge fills only while the board reports play; after ShuffleTimeToUnlock
 * seconds (70 by default) the button enables, and releasing it reshuffles the board. Update
 * advances the charge and mirrors it on a progress bar with a halo riding the bar's edge. It also
 * plays a ready sound when the charge completes and whenever the button's enabled state changes.
 */
using PathologicalGames;using UnityEngine;

public class Shuffle : MonoBehaviour {

    public tk2dSprite HaloSprite;
    public tk2dUIProgressBar ProgreesBar;
    public float ShuffleTimeToUnlock = 70f;
    public float ShuffleTime = 0;
    public tk2dUIHoverDisabledItem btShuffle;
    public static Shuffle instance;

	// Use this for initialization
	void Start () {
        instance = this;
	}

    void OnEnable()
    {
        // The handler is added on enable and removed on disable, so a disabled panel never
        // shuffles.
        btShuffle.gameObject.GetComponent<tk2dUIItem>().OnReleaseUIItem += ShuffleBoard;
    }

    void ShuffleBoard(tk2dUIItem obj)
    {
        Match3Board.Board.board.Shuffle();
    }

    void OnDisable()
    {
        btShuffle.gameObject.GetComponent<tk2dUIItem>().OnReleaseUIItem -= ShuffleBoard;
    }
	
	// Update is called once per frame
	void Update () {
	    if (Match3Board.Board.board.isPlaying() && ShuffleTime < ShuffleTimeToUnlock)
        {
            // Clamped so the charge stops exactly at the limit, and the check below fires only on
            // the frame it is reached.
            ShuffleTime = Mathf.Clamp(ShuffleTime + Time.deltaTime, 0, ShuffleTimeToUnlock);
            if (ShuffleTime >= ShuffleTimeToUnlock)
            {
                SoundManager.PlaySFX(SoundManager.Load("sfx-shuffle-ready"));
            }
        }
        ProgreesBar.Value = ShuffleTime / ShuffleTimeToUnlock;
        // The halo x runs from -123 at an empty clip to 122 at a full one; e.g. a clip width of
        // 0.5 gives -0.5.
        HaloSprite.transform.localPosition = new Vector3(-123 + (ProgreesBar.clippedSpriteBar.ClipRect.width * 245), HaloSprite.transform.localPosition.y,
            HaloSprite.transform.localPosition.z);
        bool ActiveBefore = btShuffle.Enabled;
        btShuffle.Enabled = ShuffleTime >= ShuffleTimeToUnlock;
        // The sound plays on any change of the enabled state, in either direction.
        if (btShuffle.Enabled != ActiveBefore)
        {
            SoundManager.PlaySFX("sfx-shuffle-ready", false, 0.0f, float.MaxValue, float.MaxValue, new Vector3());
            
        }
	}
}

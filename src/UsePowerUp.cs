/*
 * A board power-up button: pressing it makes this instance the single shared selection, and
 * pressing it again clears that selection. Shuriken fires at once, while UseSelectedPower starts
 * the coroutine that matches PowerUp.PowerType. Each coroutine sets the player's stored count for
 * that power to zero, spawns pooled effects, and then hides the button behind SpriteOff. The
 * shared static selection links all instances: each Update shows Glow only on the selected one.
 * Activate brings a used button back one second later through DelayActivate.
 */
using System.Collections;
using UnityEngine;
using Match3Board;

public class UsePowerUp : MonoBehaviour
{
    /// <summary>
    /// Static and shared by every instance, so at most one power is selected at a time. Assigning
    /// it here implicitly deselects any other button, whose Update then turns its Glow off.
    /// </summary>
    public static UsePowerUp PoderSelecionado = null;
    public GameObject Colisao;
    public GameObject Glow;
    /// <summary>
    /// Captured once in Awake; the coroutines move the button back here after a press or an
    /// animation has moved it.
    /// </summary>
    private Vector3 OriginalPosition;
    public PowerUp PowerUp;
    public ScaleUpDown ScaleUpDown;
    public GameObject SpriteOff;
    public tk2dUIItem buttonPower;
    public tk2dSprite sprite;

    private void Awake()
    {
        // A missing child named "Colisao", or a missing tk2dUIItem on this object, throws a
        // NullReferenceException here in Awake.
        Colisao = gameObject.transform.Find("Colisao").gameObject;
        ScaleUpDown = gameObject.GetComponent<ScaleUpDown>();
        buttonPower = gameObject.GetComponent<tk2dUIItem>();
        // Selection reacts to press down, not to release.
        buttonPower.OnDownUIItem += SelecionaPoder;
        OriginalPosition = gameObject.transform.localPosition;
        PowerUp = transform.parent.GetComponent<PowerUp>();
    }

    private void SelecionaPoder(tk2dUIItem obj)
    {
        // A second press on the selected button only deselects it and leaves the board's focus as
        // it is.
        if (PoderSelecionado == this)
        {
            PoderSelecionado = null;
            return;
        }
        // The board's focused and selected tokens are cleared before this power becomes the
        // selection.
        Board.board.TokenEmFoco = null;
        Board.board.TokenSelecionado = null;
        PoderSelecionado = this;
        // Shuriken picks its own random targets in UsaShuriken, so it fires at once. Any other
        // type only becomes the selection here.
        if (PowerUp.PowerType == PowerType.Shuriken)
        {
            UseSelectedPower();
            // StartCoroutine has already run UsaShuriken up to its first yield, and that step
            // reset the position to OriginalPosition. This line then moves the button to its
            // parent's origin, where it stays until the coroutine hides it 0.7 s later.
            gameObject.transform.localPosition = Vector3.zero;
        }
    }

    private void SelecionaDeselecionaPoder(tk2dUIItem obj)
    {
        if (!PoderSelecionado)
            return;

        var paraOPoder = false;
        var selectedPowerType = PoderSelecionado.PowerUp.PowerType;

        if (Token.TokenFocoPoder != null)
        {
            Board.board.TokenEmFoco = Token.TokenFocoPoder;
            PoderSelecionado.UseSelectedPower();
            paraOPoder = true;
        }
        if (!paraOPoder || (selectedPowerType != PowerType.Katana))
            gameObject.transform.localPosition = OriginalPosition;

        PoderSelecionado = null;
    }

    public IEnumerator UsaShuriken()
    {
        SoundManager.PlaySFX(SoundManager.Load("sfx-powerup-axe"));
        Main.main.player.Powers.ShurikenPower = 0;
        GetComponent<Renderer>().enabled = false;
        transform.localPosition = OriginalPosition;
        // Runs for i = 1 to 5, so five shurikens are launched from the button's world position.
        for (var i = 1; i <= 5; i++)
        {
            var _token = Token.RandomToken();
            _token.Blocked = true;
            var shuri =
                PathologicalGames.PoolManager.Pools["BoardItems"]
                    .Spawn("Power_Shuriken");
            shuri.GetComponent<Power_Shuriken>().SetToken(transform.position, _token);
        }
        yield return new WaitForSeconds(0.7f);
        GetComponent<Renderer>().enabled = true;
        SpriteOff.SetActive(true);
        // The lines after this one still run in the same step, because deactivation only stops the
        // coroutine at a later yield and none follows.
        gameObject.SetActive(false);
        PoderSelecionado = null;
        ScaleUpDown.Active = true;
    }

    public IEnumerator UsaDragon()
    {
        SoundManager.PlaySFX(SoundManager.Load("sfx-bonus-powerup-used"));
        Main.main.player.Powers.DragonPower = 0;
        SpriteOff.SetActive(true);
        gameObject.SetActive(false);
        // Cells are indexed [column, row], so the first loop walks the focused token's row and the
        // second walks its column. The crossing cell is met twice, and the Contains check keeps it
        // once. On an 8 by 8 board that gives at most 8 + 8 - 1 = 15 tokens, with empty cells
        // skipped.
        var TokenWillDie = new System.Collections.Generic.List<Token>();
        for (var i = 0; i <= Board.board.Info.TotalColunas - 1; i++)
        {
            // TokenEmFoco is read before the first yield. UseSelectedPower nulls it as soon as
            // StartCoroutine returns.
            var _token = Board.board.Tabs[i, Board.board.TokenEmFoco.AnexadoEm.Linha].Token;
            if ((_token != null) && !TokenWillDie.Contains(_token))
                TokenWillDie.Add(_token);
        }
        for (var j = 0; j <= Board.board.Info.TotalLinhas - 1; j++)
        {
            var _token = Board.board.Tabs[Board.board.TokenEmFoco.AnexadoEm.Coluna, j].Token;
            if ((_token != null) && !TokenWillDie.Contains(_token))
                TokenWillDie.Add(_token);
        }
        foreach (var token in TokenWillDie)
        {
            token.Blocked = true;
            var fire =
                PathologicalGames.PoolManager.Pools["BoardItems"]
                    .Spawn("prefab_dragonfire", transform.position,
                        Quaternion.identity);
            fire.GetComponent<Power_Dragon>().SetToken(transform.position, token.AnexadoEm, true);
        }
        // The button was deactivated above, which stops this coroutine at its yield, so it goes
        // back to its place first.
        transform.localPosition = OriginalPosition;
        yield return new WaitForSeconds(1.0f);
        PoderSelecionado = null;
        ScaleUpDown.Active = true;
    }

    public IEnumerator UsaKunai()
    {
        Main.main.player.Powers.KunaiPower = 0;
        SoundManager.PlaySFX(SoundManager.Load("sfx-powerup-bow-and_arrow"));
        // The button's renderer stays hidden for the 0.7 s wait while the two kunai spawned at the
        // focused token play.
        GetComponent<Renderer>().enabled = false;
        PathologicalGames.PoolManager.Pools["BoardItems"].Spawn("Power_Kunai_Left",
            Board.board.TokenEmFoco.transform.position,
            Quaternion.identity);
        PathologicalGames.PoolManager.Pools["BoardItems"].Spawn("Power_Kunai_Right",
            Board.board.TokenEmFoco.transform.position,
            Quaternion.identity);
        transform.localPosition = OriginalPosition;
        yield return new WaitForSeconds(0.7f);
        GetComponent<Renderer>().enabled = true;
        SpriteOff.SetActive(true);
        gameObject.SetActive(false);
        PoderSelecionado = null;
        ScaleUpDown.Active = true;
    }

    public IEnumerator UsaKatana()
    {
        Main.main.player.Powers.KatanaPower = 0;
        // The target is cached before the first yield because UseSelectedPower clears
        // Board.board.TokenEmFoco right after StartCoroutine returns. Blocking it keeps it marked
        // for the whole animation.
        var _token = Board.board.TokenEmFoco;
        _token.Blocked = true;
        Main.main.player.Powers.KatanaPower = 0;
        LeanTween.move(gameObject,
            new Vector3(_token.transform.position.x + 30, _token.transform.position.y, _token.transform.position.z),
            1.0f).setEase(
                LeanTweenType.easeOutSine);
        LeanTween.rotateZ(gameObject, 30, 0.3f).setDelay(1.2f);
        LeanTween.rotateZ(gameObject, 0, 0.3f).setDelay(1.55f);
        SoundManager.PlaySFX("sfx-powerup-axe", false, 1.2f);
        // The timeline is a 1 s move, a swing from 1.2 s to 1.5 s and a swing back from 1.55 s to
        // 1.85 s. Waiting 1.9 s lets both rotations finish before the token is killed.
        yield return new WaitForSeconds(1.9f);
        _token.Blocked = false;
        _token.Mata(false);
        GetComponent<Renderer>().enabled = false;
        yield return new WaitForSeconds(0.5f);
        GetComponent<Renderer>().enabled = true;
        SpriteOff.SetActive(true);
        gameObject.SetActive(false);
        // Here the position is reset after deactivation; an inactive object's transform can still
        // be set.
        transform.localPosition = OriginalPosition;
        PoderSelecionado = null;
        ScaleUpDown.Active = true;
    }

    private void Update()
    {
        // Every instance compares itself with the shared selection each frame.
        Glow.SetActive(PoderSelecionado == this);
    }

    public void Activate()
    {
        Invoke("DelayActivate", 1.0f);
    }

    /// <summary>
    /// Resets the sprite scale to 0.8, swaps SpriteOff back out for the live button and plays the
    /// ready sound.
    /// </summary>
    public void DelayActivate()
    {
        sprite = gameObject.GetComponent<tk2dSprite>();
        sprite.scale = new Vector3(0.8f, 0.8f, 0.8f);
        SpriteOff.SetActive(false);
        gameObject.SetActive(true);
        SoundManager.PlaySFX(SoundManager.Load("sfx-powerup-ready"));
    }


    /// <summary>
    /// The type checks are separate ifs, but only one can match, so at most one coroutine starts.
    /// That coroutine runs synchronously up to its first yield before the clean-up below executes.
    /// </summary>
    public void UseSelectedPower()
    {
        if (PowerUp.PowerType == PowerType.Katana)
        {
            StartCoroutine(UsaKatana());
        }
        if (PowerUp.PowerType == PowerType.Kunai)
        {
            StartCoroutine(UsaKunai());
        }
        if (PowerUp.PowerType == PowerType.Dragon)
        {
            StartCoroutine(UsaDragon());
        }
        if (PowerUp.PowerType == PowerType.Shuriken)
        {
            StartCoroutine(UsaShuriken());
        }
        // This clean-up follows the coroutine's first step. Any coroutine that needs the focused
        // token must therefore read it before its first yield.
        Glow.SetActive(false);
        PoderSelecionado = null;
        ScaleUpDown.Active = true;
        Board.board.TokenEmFoco = null;
        Board.board.TokenSelecionado = null;
    }
}

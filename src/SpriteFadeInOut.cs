/*
 * Fades a tk2d sprite's alpha in or out over FadeTime. FadeIn and FadeOut reset the timer and set
 * a status code that Update reads each frame. Update moves the alpha along it and runs a one-shot
 * callback when the fade ends. Every enabled instance registers in a static list, so FadeOutAll
 * can fade them all at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SpriteFadeInOut : MonoBehaviour
{
    public static List<SpriteFadeInOut> SpriteListFadeInOut = new List<SpriteFadeInOut>();

    public tk2dSprite _sprite;
    private float FadeTickCount;
    public float FadeTime = 1f;
    private int status; // 0 - idle  1 - in  2 - out
    public Action OnFadeOut;
    private Action OnFadeIn;
    // Use this for initialization
    void Awake()
    {
        _sprite = this.gameObject.GetComponent<tk2dSprite>();
        // The sprite starts fully transparent until a fade-in runs.
        _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, 0);
    }
    void Start()
    {

    }

    void OnEnable()
    {
        SpriteListFadeInOut.Add(this);
    }

    void OnDisable()
    {
        SpriteListFadeInOut.Remove(this);
    }

    // Update is called once per frame
    void Update()
    {
        if (status != 0)
        {
            FadeTickCount += Time.deltaTime;
            // The timer is held at FadeTime, so the final lerp step lands exactly on the target
            // alpha.
            if (FadeTickCount > FadeTime)
                FadeTickCount = FadeTime;
        }
        if (status == 1)
        {
            
            // With FadeTime 1 and 0.25 s elapsed, alpha is 0.25 here, and 0.75 in the fade-out
            // branch below.
            _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, Mathf.Lerp(0, 1, FadeTickCount / FadeTime));
            if (FadeTickCount >= FadeTime)
            {
                status = 0;
                if (OnFadeIn != null)
                {
                    OnFadeIn();
					// The callback is cleared after it runs, so each callback fires once.
					OnFadeIn = null;
                }
            }
        }
        if (status == 2)
        {
            
            _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, Mathf.Lerp(1, 0, FadeTickCount / FadeTime));
            if (FadeTickCount >= FadeTime)
            {
                status = 0;
                // Turning the object off also removes it from the static list through OnDisable,
                // before the callback runs.
                this.gameObject.SetActive(false);
                if (OnFadeOut != null)
                {
                    OnFadeOut();
					OnFadeOut = null;
                }

            }
        }
    }

    public void FadeIn()
    {
        // Fetches the sprite here so _sprite is set even if Awake has not yet run on an object
        // that has never been active.
        _sprite = this.gameObject.GetComponent<tk2dSprite>();
        _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, 0);
        
        _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, 0);
        FadeTickCount = 0;
        status = 1;
		this.gameObject.SetActive(true);
    }

    public void FadeOut()
    {
        // The object must be active for Update to drive the fade; alpha is forced to 1 so the fade
        // always starts from fully visible.
        this.gameObject.SetActive(true);
        _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, 1);
        
        FadeTickCount = 0;
        status = 2;
    }

    public static void FadeOutAll()
    {
        foreach (SpriteFadeInOut item in SpriteListFadeInOut)
        {
            // Any object named "Black" is left untouched by the bulk fade.
            if (item.gameObject.name != "Black")
			{
                    item.FadeOut();
			}
		}
    }

    public void FadeOut(Action callback)
    {
        // Setting the callback before starting the fade means it runs once, when this fade ends.
        OnFadeOut = callback;
        FadeOut();
    }


    public void FadeIn(Action callback)
    {
        OnFadeIn = callback;
        FadeIn();
    }
}

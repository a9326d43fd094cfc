using UnityEngine;
using System;
using TMPro;

public class formGeisha : MonoBehaviour {

    public Action OnHide;
    public TextMeshPro TextLabel;

    // Use this for initialization
    void Awake () {
        
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public bool isVisible()
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// Hiding the dialog runs the callback given to Show, which is how callers chain a step after
    /// the player dismisses it.
    /// </summary>
    public void OnDisable()
    {
        if (OnHide != null)
            OnHide();
    }

    public void Show(string _text, Action _OnHide = null)
    {
        // Each Show replaces the last callback, so only the newest one runs on hide.
        OnHide = _OnHide;
        TextLabel.text = _text;
        Village.instance.formGeishaSamuraiTickCount = 0;
        GameUtils.ShowDialog(gameObject, 0.5f, true);
    }
}

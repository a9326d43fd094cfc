using System;
using UnityEngine;

public class formSamurai : MonoBehaviour {

    public Action OnHide;
    public TMPro.TextMeshPro TextLabel;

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

    public void OnDisable()
    {
        if (OnHide != null)
            OnHide();        
    }

    public void Show(string _text, Action _OnHide = null)
    {
        OnHide = _OnHide;
        TextLabel.text = _text;
        GameUtils.ShowDialog(gameObject, 0.5f, true);
        // Resets the shared tick counter after the dialog opens, unlike formGeisha, which resets
        // it before.
        Village.instance.formGeishaSamuraiTickCount = 0;
    }
}

/*
 * Shows a text label over a dimmed backdrop: Show activates both objects, pops the label in and
 * fades the sprite toward black at 0.7 alpha over half a second, and Hide just deactivates both.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class BlackMessage : MonoBehaviour
{
	public TextMeshPro labelBlack;
	public tk2dSprite BlackSprite;
	public bool Visible;

	// Start is called before the first frame update
	void Start()
	{
	}

	public void Show(string Text)
	{
		BlackSprite.gameObject.SetActive(true);
		labelBlack.text = Text;
		labelBlack.gameObject.SetActive(true);
		// The label starts at zero scale so the OutBack ease grows it, overshoots slightly, then
		// settles at 0.01.
		labelBlack.transform.localScale = new Vector3(0, 0, 1);
		labelBlack.transform.DOScale(new Vector3(0.01f, 0.01f, 1), 0.5f).SetEase(Ease.OutBack);

		DOTween.To(() => BlackSprite.color, x => BlackSprite.color = x, new Color(0f, 0f, 0f, 0.7f), 0.5f);
	}

	public void Hide()
	{
		labelBlack.gameObject.SetActive(false);
		BlackSprite.gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{
	}
}

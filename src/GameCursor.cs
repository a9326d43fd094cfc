/*
 * Shows a mesh cursor that follows the mouse in world space under the main camera; it is switched
 * off on phone platforms and stays hidden after each scene load until the mouse moves
 * horizontally.
 */
using UnityEngine;

public class GameCursor : MonoBehaviour {
	public MeshRenderer Renderer;
	public int LastScene = -1;

	void Start() {
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player) {
			gameObject.SetActive(false);
		}
		Renderer = GetComponent<MeshRenderer>();
		Renderer.enabled = false;
	}

	void Update() {
		// LastScene starts at -1, so the first frame counts as a new scene and hides the cursor
		// until the mouse moves.
		if (Application.loadedLevel != LastScene) {
			Renderer.enabled = false;
			LastScene = Application.loadedLevel;
		}

		if (Input.GetAxis("Mouse X") != 0)
			Renderer.enabled = true;

		if (Camera.main) {
			var p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			transform.position = new Vector3(p.x, p.y, -100);
		}
	}
}

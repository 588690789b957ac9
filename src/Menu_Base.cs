using UnityEngine;

/// <summary>
/// Base of the menus: MenuUpdate runs once a frame. The screen fade is one cover for the whole
/// program, so its calls hand on to System_MenuManager.
/// </summary>
public class Menu_Base : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		MenuUpdate();
	}

	protected virtual void MenuUpdate () {
	}

	protected float GetDeltaTime () {
		return Time.deltaTime;
	}

	// The black cover clears; IsSystemFadeInEnd is true once the screen is clear.
	protected void SetSystemFadeIn () {
		System_MenuManager.GetInst().SetFadeIn();
	}
	protected bool IsSystemFadeInEnd () {
		return System_MenuManager.GetInst().IsFadeInEnd();
	}

	// The screen goes black; IsSystemBlackOutEnd is true once it is fully black.
	protected void SetSystemBlackOut () {
		System_MenuManager.GetInst().SetBlackOut();
	}
	protected bool IsSystemBlackOutEnd () {
		return System_MenuManager.GetInst().IsBlackOutEnd();
	}
}

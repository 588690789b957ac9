using UnityEngine;

/// <summary>
/// Base of the field's moving objects: Awake sets them up and MoverUpdate_Normal runs once a frame.
/// </summary>
public class System_Mover_Base : MonoBehaviour {

	// Use this for initialization
	protected virtual void Awake () {
	}

	// Update is called once per frame
	void Update () {
		MoverUpdate_Normal();
	}

	protected virtual void MoverUpdate_Normal () {
	}

	protected float GetDeltaTime () {
		return Time.deltaTime;
	}
}

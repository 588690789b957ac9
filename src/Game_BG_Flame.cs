/*
 * Tints a target renderer with a hue taken from a per-level table, starting at the current level's
 * value and easing toward it every normal update so level changes blend in.
 */
using UnityEngine;

public class Game_BG_Flame : System_Mover_Base {

    public GameObject		m_goFlameTarget;

    public float			m_fFlameColorVal = 0.0f;

    // Use this for initialization
    override protected void Awake () {
    	m_fFlameColorVal = GetColorValue();
	}

  private float GetColorValue() {
	return Game_Info.sc_fBorderHsvColorTable[Game_Info.GetGameLevel()];
  }

	// Update is called once per frame
    override protected void MoverUpdate_Normal () {
   		float	fTrg = GetColorValue();
    	// Exponential smoothing, where each update covers one sixteenth of the gap; for example,
    	// starting at 0 with a target of 0.5 gives 0.03125.
    	m_fFlameColorVal = (fTrg * 1.0f + m_fFlameColorVal * 15.0f) / 16.0f;

		// The 0..1 table value is scaled to whole degrees, so 0.5 becomes hue 180.
		m_goFlameTarget.renderer.material.color = HsvColor.FromHsv((int)(m_fFlameColorVal * 360.0f),255,255);
}
}

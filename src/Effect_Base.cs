/*
 * Counts m_fWaitSec_Destroy down by frame time each normal update and, once it drops below zero,
 * adds System_Kill a single time, held back afterwards by the flag.
 */
using UnityEngine;

public class Effect_Base : System_Mover_Base {

    bool	m_bDestroyFlag = false;
    public float	m_fWaitSec_Destroy = 0.5f;

    override protected void MoverUpdate_Normal() {
    	if(m_bDestroyFlag) return;
    	m_fWaitSec_Destroy -= GetDeltaTime();
    	if(m_fWaitSec_Destroy < 0.0f) {
				gameObject.AddComponent<System_Kill>();
				m_bDestroyFlag = true;
			}
    }
}

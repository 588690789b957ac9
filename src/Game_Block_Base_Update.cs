/*
 * Per-update block logic. An armed vanish takes priority and suppresses movement, and a pending
 * move drops the block with growing steps until it reaches its target.
 */
using UnityEngine;

public partial class Game_Block_Base : Game_Gimmick_Base {

  protected void ExecCtrl() {

    // Á–Å¢‚Ì‰‰Z
    if( m_bVanishFlag ) {
      if( m_iVanishCounter >= 0 ) {
        m_iVanishCounter--;
        // This fires once, because the next tick moves the counter to -1 and it stops changing.
        if( m_iVanishCounter == 0 ) {
          SetVanishEffect();
					OnVanish();
					gameObject.AddComponent<System_Kill>();
        }
      }
      return;
    }

    //---------------------------------------
    // XV
    if( m_bMoveFlag ) {
      // The step grows by 4 each update (0, 4, 8, ...) and only y changes; once the next step
      // would pass the target, the block snaps to it.
      if( m_vecNextPos.y < (transform.position.y - m_iMoveCount_Now*4) ) {
        Vector3 pos = transform.position;
        pos.y -= m_iMoveCount_Now*4;
        transform.position = pos;
        m_iMoveCount_Now++;
      } else {
        transform.position = m_vecNextPos;
        m_bMoveFlag = false;
      }
    }
  }

  protected virtual void SetVanishEffect() {
    if( m_goVanishEffect ) {
      Instantiate(m_goVanishEffect,transform.position,transform.rotation);
    }
  }

  // Á–Å‚µ‚½‚Æ‚«
  protected virtual void OnVanish() {
  }
}

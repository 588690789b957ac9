/*
 * Query and command entry points for a block: MoveTo starts a drop toward a new position and
 * SetVanish arms a staggered removal countdown.
 */
using UnityEngine;

public partial class Game_Block_Base : Game_Gimmick_Base {

  //==========================================
  // Get/Set

  public bool IsMove() {
    return m_bMoveFlag;
  }
  public bool IsVanishWait() {
    // This also stays true on the tick after removal fires, when the counter reaches -1.
    if( m_bVanishFlag && (m_iVanishCounter >= 0) ) return true;
    return false;
  }

  public void MoveTo(float fNextX, float fNextY) {
    m_bMoveFlag = true;
    m_vecOldPos = transform.position;
    m_vecNextPos = new Vector3(fNextX,fNextY,0.0f);
    m_iMoveCount_Now = 0;
  }

  public void SetVanish(int iWait) {
    m_bVanishFlag = true;
    // Wait 0 gives 5 ticks and wait 2 gives 13.
    m_iVanishCounter = iWait * 4 + 5;
  }
}

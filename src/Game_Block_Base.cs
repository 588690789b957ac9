/*
 * Base for field blocks. On wake it finds the first child whose name contains "Draw", activates it
 * and records the starting position. Each normal update hands control to ExecCtrl in the Update
 * part of this partial class, which runs the vanish countdown and the drop movement that the
 * GetSet part arms.
 */
using UnityEngine;

public partial class Game_Block_Base : Game_Gimmick_Base {

    public GameObject	m_goVanishEffect;

    // ‘ÎÛƒIƒuƒWƒFƒNƒg
    GameObject			m_goDrawObj = null;

    // ˆÚ“®ŒnƒIƒuƒWƒFƒNƒgˆÚ“®‹óŒü‚«
    protected Vector3	m_vecOriginalPos = Vector3.zero;
    protected Vector3	m_vecOldPos = Vector3.zero;
    protected Vector3	m_vecNextPos = Vector3.zero;

    // ˆÚ“®ŠÖŒW
    protected bool		m_bMoveFlag     = false;
    protected int		m_iMoveCount_Now  = 0;
    protected int		m_iMoveCount_Max  = 20;

    // Á–ÅŠÖŒW
    protected bool		m_bVanishFlag = false;
    /// <summary>
    /// Vanish countdown in update ticks, overwritten by SetVanish.
    /// </summary>
    protected int		m_iVanishCounter = 10;

    //==========================================
    // Event

    override protected void Awake() {
      Reset();
    }

    protected void Reset() {

      // •\¦‚ğİ’è‚µ‚Ä‚¢‚éW(ŽÀ‘Ì‚ª•Ê‚É‚ ‚é)‚ğŒŸõ
      foreach(Transform	trgTran in gameObject.transform) {
				if(trgTran.name.IndexOf("Draw") >= 0) {
	  			m_goDrawObj = trgTran.gameObject;
	  			break;
				}
      }
        // A child with "Draw" in its name is required, because otherwise m_goDrawObj is still null
        // here.
        m_goDrawObj.SetActive(true);

      // Œ³X‚ÌˆÊ’u
      m_vecOriginalPos = transform.position;
    }

    // •`‰æ—pƒ^ƒCƒ€‚ÉÅ‘P‚É‚·‚é
    protected void SetDrawTransform() {
    }

    override protected void MoverUpdate_Normal() {
    	ExecCtrl();
		}
}

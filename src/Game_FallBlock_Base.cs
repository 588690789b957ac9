/*
 * Runs a falling piece of up to eight blocks, each tracked by a FallBlockData holding its object
 * and grid cell. AddBlock lays blocks out as a preview under this object, SetNext shifts that
 * preview, and SetLinkCut hands the blocks to this object's parent for play. The caller then
 * drives ExecBlock once per update with a bit field of inputs. It handles timed falling, sideways
 * moves and rotations, and it returns true only after the piece has been written into the field.
 * Rotations animate through a temporary pivot object that RotateWait turns before it snaps the
 * blocks to their new cells.
 */
using UnityEngine;

/// <summary>
/// One block of a piece: its object plus grid column iX, row iY and depth iZ.
/// </summary>
public class FallBlockData {
  public GameObject	goBlock;

  public int iX;
  public int iY;
  public int iZ;
}

public partial class Game_FallBlock_Base : System_Mover_Base {

    public static readonly int sc_iBlockListNum = 8;

    FallBlockData[]		m_stBlockList;
    /// <summary>
    /// Count of filled slots; every loop over the blocks stops here.
    /// </summary>
    int				m_iBlockListUseMax = 0;

    /// <summary>
    /// Seconds between automatic one-row falls, clamped to 0..1 by SetFallSpeed.
    /// </summary>
    float	m_fMoveCounter_Max = 1.0f;
    float	m_fMoveCounter_Now = 0.0f;

    /// <summary>
    /// Lock delay, the seconds the piece may rest on something before FallDown stops it.
    /// </summary>
    float	m_fWaitCounter_Now = 0.6f;
    /// <summary>
    /// Stays true until the first resting update so the lock sound plays once per landing.
    /// </summary>
    bool	m_bWaitCounter_First = true;

    float			m_fWaitSec_Rotate_Now		= 0.0f;
    /// <summary>
    /// Number of ExecBlock calls to wait after SetLinkCut before the field refreshes the turn
    /// block.
    /// </summary>
    int				m_iTurnBlockUpdateWaitFrame	= 0;

    GameObject	m_goRotateParent = null;
    /// <summary>
    /// Euler angles the rotation pivot reaches at the end of a turn.
    /// </summary>
    Vector3	m_vecRotate_Target = Vector3.zero;
    /// <summary>
    /// Accumulated idle spin angle.
    /// </summary>
    Vector3	m_vecRotate = Vector3.zero;

      const float sc_fWaitSec_Rotate_Default = 0.2f;

  //==============================

  override protected void Awake() {      // Initializer
    // ‘€ìŒnƒI[ƒuƒWƒFƒNƒgì¬
    m_stBlockList = new FallBlockData[sc_iBlockListNum];
    for(int ii = 0; ii < sc_iBlockListNum; ii++) {
      m_stBlockList[ii] = new FallBlockData();
    }

    // XV
    m_iBlockListUseMax = 0;
  }

    override protected void MoverUpdate_Normal() {

      // ‘‚è‚ÄˆÚ“®‹–‰Â‚ª o‚Ä‚±‚È‚¢ŽžŠÔ‚ÌŒã“ª•ª‚ÅXV‚ðVŽ~‚·‚é
      if(null == Game_Manager.GetInst()) return;
      // The idle spin runs only when a game manager exists and allows game movement, adding 3
      // degrees about y per update.
      if(!Game_Manager.GetInst().IsMoveOK(Game_Manager.eMoveOKFlagKind.eGame)) return;

	m_vecRotate.y += 3.0f;
	transform.rotation = Quaternion.Euler(m_vecRotate);
}

  //==============================
  // Get/Set

  public void SetFallSpeed(float fSpeed) {
    // For example, 0.4 gives a 0.4 s fall interval and a 0.2 s lock delay; 1.5 clamps to 1, which
    // leaves -0.4, so the first resting update locks.
    m_fMoveCounter_Max = Mathf.Clamp01(fSpeed);

    // ‚Æ‚è‚ ‚¦‚¸
    m_fWaitCounter_Now = 0.6f - m_fMoveCounter_Max;
  }

    /// <summary>
    /// Records the block at grid cell (iBaseX+iShiftX, iBaseY+iShiftY, iShiftZ), places it at the
    /// preview point offset by the shifts times the grid spacing times the preview scale squared,
    /// and parents it here.
    /// </summary>
    public void AddBlock(int iBaseX, int iBaseY, int iShiftX, int iShiftY, int iShiftZ, GameObject goTemp) {
      // ‚à‚æ‚¨‰ºŽè‚ÉŒû‚·ŽžŠÔ‚ª‚ ‚é‚Ì‚ÅŽÀ‘Ì‰»
      Vector3 pos = Game_FieldManager.sc_vecNextBlock_Pos;
      Vector3 vAdd = new Vector3(Game_FieldManager.sc_fFieldGrid_ShiftX * iShiftX,Game_FieldManager.sc_fFieldGrid_ShiftY * iShiftY,Game_FieldManager.sc_fFieldGrid_ShiftZ * iShiftZ);
      pos += vAdd *  Game_FieldManager.sc_fNextBlock_Scale * Game_FieldManager.sc_fNextBlock_Scale; // ‚©‚ÈÛŒë·‚ ‚è
      m_stBlockList[m_iBlockListUseMax].goBlock = goTemp;
 		m_stBlockList[m_iBlockListUseMax].iX = iBaseX + iShiftX;
		m_stBlockList[m_iBlockListUseMax].iY = iBaseY + iShiftY;
		m_stBlockList[m_iBlockListUseMax].iZ = iShiftZ;
      goTemp.transform.position = pos;
		goTemp.transform.parent = gameObject.transform;
		m_iBlockListUseMax++;
    }

    public void SetNext() {
      // ‚Ü‚¾n‚Ü‚Á‚Ä‚È‚¢‚©‚à‚µ‚ê‚È‚¢‚Ì‚ÅˆÚ“®
      transform.position += Game_FieldManager.sc_vecNextBlock_Shift;
    }

    /// <summary>
    /// Lifts every block to y 512, resets this object's rotation and sets the field scale. It then
    /// zeroes each block's z and moves the block to this object's parent, leaving the grid indices
    /// as they were.
    /// </summary>
    public void	SetLinkCut() {
      int ii;
      for(ii = 0; ii < m_iBlockListUseMax; ii++) {
		Vector3	vecPos = m_stBlockList[ii].goBlock.transform.position;
       	vecPos.y = 512.0f;
		m_stBlockList[ii].goBlock.transform.position = vecPos;
    }

      // Elemt‚à‰ñ“]‚³‚¹‚é
		transform.rotation = Quaternion.identity;
      transform.localScale = new Vector3(Game_FieldManager.sc_fFieldBlock_Scale,Game_FieldManager.sc_fFieldBlock_Scale,Game_FieldManager.sc_fFieldBlock_Scale);

      for(ii = 0; ii < m_iBlockListUseMax; ii++) {
		Vector3	vecPos = m_stBlockList[ii].goBlock.transform.position;
       	vecPos.z = 0.0f;
		m_stBlockList[ii].goBlock.transform.position = vecPos;
		m_stBlockList[ii].goBlock.transform.parent = gameObject.transform.parent;
    }

      // The first ExecBlock call lowers this to 1 and the second call triggers the field refresh.
      m_iTurnBlockUpdateWaitFrame = 2;
    }

    //==============================
    // Work

    public bool ExecBlock(int iCtrlTable) {
      if(m_iTurnBlockUpdateWaitFrame > 0) {
      if((--m_iTurnBlockUpdateWaitFrame) <= 0) {
        Game_FieldManager.GetInst().UpdateTurnBlock();
      }
    }

      // ‰ñ“]‚â‚è’¼‚µ‚½’¼‚Ég—p‚·‚é‚Ì‚ÅAƒtƒŒ[ƒ€‹l‚ß‚æ‚¤‚©‘Ò‹@—p‚³‚¹‚é
      if(RotateWait()) return false;

      // Reached only when RotateWait found no rotation pivot.
      bool bStopFlag = false;

      //------------------------
      // ¡‚ÌX—Ê‚ÅŽâ‚ç‚¹‚é
      m_fMoveCounter_Now -= GetDeltaTime();
      // When the fall timer expires the piece drops one row, and bit 0x0002 forces an early drop.
      // FallDown resets the timer only when the drop succeeds.
      if(m_fMoveCounter_Now < 0.0f) {
        bStopFlag = FallDown();
      } else {
        // ‹­§Žâ‚ç‚·
        if((iCtrlTable & 0x0002) > 0) {
          //------------------------
          // Â–°
        bStopFlag = FallDown();
      }
    }
      // True only after FallDown has stopped the blocks into the field.
      if(bStopFlag) return true;

      //------------------------
      // ‰¡ˆÚ“®
      if((iCtrlTable & 0x0004) > 0) {
        // Bit 0x0004 moves left, or else 0x0008 moves right; a blocked move leaves the piece where
        // it is.
        bStopFlag = MoveBlock(-1,0);
      } else if((iCtrlTable & 0x0008) > 0) {
        bStopFlag = MoveBlock(1,0);
    }

      //------------------------
      // ‰ñ“]
      if((iCtrlTable & 0x0010) > 0) {
		// Only the first set rotation bit is acted on, checked in order from 0x0010 to 0x0200: Z,
		// then X, then Y, each in both directions.
		TurnBlockZ(false);
      } else
		if((iCtrlTable & 0x0020) > 0) {
		TurnBlockZ(true);
       } else
      if((iCtrlTable & 0x0040) > 0) {
		TurnBlockX(false);
       } else
		if((iCtrlTable & 0x0080) > 0) {
		TurnBlockX(true);
     } else
		if((iCtrlTable & 0x0100) > 0) {
		TurnBlockY(false);
      } else
		if((iCtrlTable & 0x0200) > 0) {
		TurnBlockY(true);
      }

      return false;
    }

  //==============================
  // Work Rotate

  private bool RotateWait() {
    // Returns true while a pivot exists, including the update on which the turn finishes, and
    // returns false only when there is no pivot.
    if(null == m_goRotateParent) return false;

    m_fWaitSec_Rotate_Now -= GetDeltaTime();
      // The rate falls from 1 to 0 over 0.2 s, and the pivot turns by target times (1 - rate), so
      // with 0.1 s left it shows half the angle.
      float fRate = Mathf.Clamp01(m_fWaitSec_Rotate_Now / sc_fWaitSec_Rotate_Default);
      m_goRotateParent.transform.rotation = Quaternion.Euler(m_vecRotate_Target * (1.0f - fRate));
    // Near the end the blocks are snapped to the positions of their new cells, moved back to this
    // object's parent, the pivot is killed and the field refreshes.
    if(fRate < 0.01f) {

      {
        int ii;
		for(ii = 0; ii < m_iBlockListUseMax; ii++) {
			Vector3	vecPos;
			vecPos.x = Game_FieldManager.GetInst().GetStopBlockX(m_stBlockList[ii].iX);
			vecPos.y = Game_FieldManager.GetInst().GetStopBlockY(m_stBlockList[ii].iY);
			vecPos.z = Game_FieldManager.GetInst().GetStopBlockZ(m_stBlockList[ii].iZ);
			m_stBlockList[ii].goBlock.transform.position = vecPos;
			m_stBlockList[ii].goBlock.transform.parent = gameObject.transform.parent;
		}
      }
      m_goRotateParent.AddComponent<System_Kill>();

      Game_FieldManager.GetInst().UpdateTurnBlock();
    }

    return true;

  }

    private GameObject GetRotateParent(Vector3 vecCenter, Vector3 vecEulerAngles) {
    // Starts a 0.2 s turn by making an empty pivot at vecCenter and storing the angles RotateWait
    // eases toward.
    m_fWaitSec_Rotate_Now = sc_fWaitSec_Rotate_Default;
      m_goRotateParent = new GameObject();
    m_goRotateParent.transform.position = vecCenter;
    m_vecRotate_Target = vecEulerAngles;
    return m_goRotateParent;
  }
}

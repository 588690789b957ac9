/*
 * Collision and motion helpers for the falling piece. MoveBlock tests each block's shifted cell
 * against the field's stopped blocks and then moves either all blocks or none. FallDown uses it
 * for one-row drops and runs the lock delay. The three TurnBlock methods rotate the grid indices
 * 90 degrees around block 0 after a collision test, then hand the visual turn to a pivot from
 * GetRotateParent. StopBlock writes the final cells into the field, and the getters expose the
 * filled blocks.
 */
using UnityEngine;

public partial class Game_FallBlock_Base : System_Mover_Base {
    //==============================
    // Check

    protected void StopBlock() {
		// Registers each block object in the field at its current grid cell.
		for(int ii = 0; ii < m_iBlockListUseMax; ii++) {
      Game_FieldManager.GetInst().SetStopBlock(m_stBlockList[ii].iX, m_stBlockList[ii].iY,m_stBlockList[ii].iZ, m_stBlockList[ii].goBlock);
		}
    }

  protected void RemoveBlock() {
		for(int ii = 0; ii < m_iBlockListUseMax; ii++) {
	  		// Marks every filled block's object for removal.
	  		m_stBlockList[ii].goBlock.AddComponent<System_Kill>();		
		}
    }

    // trueŒÄ‚Ño‚µ‚Å‚ÍˆÚ“®‚µ‚Ä‚È‚¢ˆ—‚ðo—ˆ‚é
    //•Ç”»’èŠÖ”‚ç‚µ‚¢‚ÌŠù‚Éandroid“ÅŒ´ì‚±‚Á‚¿‚ÉˆÚ‚µ
    protected bool MoveBlock(int iX, int iY) {
		// Returns true when blocked, in which case nothing moved; the test uses only x and y, so z
		// plays no part.
		int ii;

      bool bCheckFlag = false;
		for(ii = 0; ii < m_iBlockListUseMax; ii++) {
			if(Game_FieldManager.GetInst().IsBlock_Stop(m_stBlockList[ii].iX + iX,m_stBlockList[ii].iY + iY )) {
				bCheckFlag = true;
				break;
			}
		}
        // The NG sound plays only for sideways attempts, so a blocked drop makes no sound.
        if(bCheckFlag) {
        	if(iX != 0) {
				Sound_Manager.GetInst().PlaySound(eSoundID.eGame_Stone_NG);
			  }
        	return true;
        }

		Vector3	trgPos = Vector3.zero;

		// Indices and world positions change together, using the field's grid-to-position lookups.
		for(ii = 0; ii < m_iBlockListUseMax; ii++) {
			m_stBlockList[ii].iX += iX;
			m_stBlockList[ii].iY += iY;
			trgPos.x = Game_FieldManager.GetInst().GetStopBlockX(m_stBlockList[ii].iX);
			trgPos.y = Game_FieldManager.GetInst().GetStopBlockY(m_stBlockList[ii].iY);
			trgPos.z = Game_FieldManager.GetInst().GetStopBlockZ(m_stBlockList[ii].iZ);
			m_stBlockList[ii].goBlock.transform.position = trgPos;
		}
        if(iX != 0) {
		Sound_Manager.GetInst().PlaySound(eSoundID.eGame_Stone_Move);
		}
        return false;
    }

    protected bool TurnBlockX(bool bDown) {
	// Turns the piece about X in the y-z plane, pivoting on block 0.
	int ii,sub_y,sub_z,iCheckZ,iCheckY,iWorkZ;
      if(bDown) {
		iCheckZ = -1;
        iCheckY  = 1;
		iWorkZ = -1;
      } else {
		iCheckZ = 1;
        iCheckY  = -1;
		iWorkZ = 1;
      }

      //Check
      int iY;
      int iBaseZ = m_stBlockList[0].iZ;
      int iBaseY = m_stBlockList[0].iY;
      bool bCheckFlag = false;
		for(ii = 0; ii < m_iBlockListUseMax; ii++) {
	  		sub_z = m_stBlockList[ii].iZ - iBaseZ;
	  		sub_y = m_stBlockList[ii].iY - iBaseY;
      		// The field test takes only x and y, so only the new row is checked.
      		iY = iBaseY + sub_z * iCheckY;
			if(Game_FieldManager.GetInst().IsBlock_Stop(m_stBlockList[ii].iX,iY)) {
        		bCheckFlag = true;
        		break;
        	}
		}
        // A blocked turn plays the NG sound and changes nothing.
        if(bCheckFlag) {
         Sound_Manager.GetInst().PlaySound(eSoundID.eGame_Stone_NG);
		return false;
        }

      // Á‚·
      Vector3 center = new Vector3(Game_FieldManager.GetInst().GetStopBlockX(m_stBlockList[0].iX),
      									Game_FieldManager.GetInst().GetStopBlockY(m_stBlockList[0].iY),
      									Game_FieldManager.GetInst().GetStopBlockZ(m_stBlockList[0].iZ));
      // The pivot sits at block 0's world position and turns -90 degrees about X when bDown is
      // set.
      GameObject goAngleParent = GetRotateParent(center, new Vector3(iCheckZ*90.0f, 0.0f, 0.0f));


		for(ii = 0; ii < m_iBlockListUseMax; ii++) {
	  		sub_z = m_stBlockList[ii].iZ - iBaseZ;
	  		sub_y = m_stBlockList[ii].iY - iBaseY;
      		// With bDown, a block one row above block 0 (sub_y 1, sub_z 0) moves to depth baseZ-1
      		// and row baseY, and one at sub_z 1 moves to row baseY+1.
      		m_stBlockList[ii].iZ = iBaseZ + sub_y * iWorkZ;
	  		m_stBlockList[ii].iY = iBaseY + sub_z * iCheckY;

      		// The grid indices already hold the end state, and parenting to the pivot lets
      		// RotateWait animate the turn.
      		m_stBlockList[ii].goBlock.transform.parent = goAngleParent.transform;
		}
        Sound_Manager.GetInst().PlaySound(eSoundID.eGame_Stone_Turn);
		return false;
    }

    // ‰E‚Å‚µ‚ ‚¢â’ID3D‚É‚æ‚é‚Æy²‚ª‚µ‚Á‚­‚èÀŒ»‚·‚é‚Æ·‚ª‚¨‚©‚µ‚¢BÄl—ˆ‚ˆc‚¤‚¦‚¤ˆCU
    protected bool TurnBlockY(bool bRight) {
      // Turns the piece about Y in the x-z plane; only the new column is checked because the field
      // test ignores z.
      int ii,sub_x,sub_z,iCheckZ,iCheckX,iWorkZ;
      if(bRight) {
        iCheckZ = 1;
        iCheckX  = -1;
    	iWorkZ = -1;
      } else {
        iCheckZ = -1;
        iCheckX  = 1;
    	iWorkZ = 1;
      }

      //Check
      int iX;
      int iBaseX = m_stBlockList[0].iX;
      int iBaseZ = m_stBlockList[0].iZ;
      bool bCheckFlag = false;
		for(ii = 0; ii < m_iBlockListUseMax; ii++) {
	  		sub_x = m_stBlockList[ii].iX - iBaseX;
	  		sub_z = m_stBlockList[ii].iZ - iBaseZ;
      		iX = iBaseX + sub_z * iCheckX;
			if(Game_FieldManager.GetInst().IsBlock_Stop(iX,m_stBlockList[ii].iY)) {
        		bCheckFlag = true;
        		break;
        	}
		}
        if(bCheckFlag) {
         Sound_Manager.GetInst().PlaySound(eSoundID.eGame_Stone_NG);
		return false;
        }
      
      // Á‚·
      Vector3 center = new Vector3(Game_FieldManager.GetInst().GetStopBlockX(m_stBlockList[0].iX),
      									Game_FieldManager.GetInst().GetStopBlockY(m_stBlockList[0].iY),
      									Game_FieldManager.GetInst().GetStopBlockZ(m_stBlockList[0].iZ));
      GameObject goAngleParent = GetRotateParent(center, new Vector3(0.0f, iWorkZ*90.0f, 0.0f));

		for(ii = 0; ii < m_iBlockListUseMax; ii++) {
	  		sub_x = m_stBlockList[ii].iX - iBaseX;
	  		sub_z = m_stBlockList[ii].iZ - iBaseZ;
			
      		// With bRight, a block at sub_x 1, sub_z 0 goes to column baseX and depth baseZ+1, and
      		// one at sub_z 1 goes to column baseX-1.
      		m_stBlockList[ii].iX = iBaseX + sub_z * iCheckX;
	  		m_stBlockList[ii].iZ = iBaseZ + sub_x * iCheckZ;

      		m_stBlockList[ii].goBlock.transform.parent = goAngleParent.transform;
		}
        Sound_Manager.GetInst().PlaySound(eSoundID.eGame_Stone_Turn);
		return false;
    }

    protected bool TurnBlockZ(bool bRight) {
      // Turns the piece about Z in the x-y plane, the only turn in which both tested coordinates
      // change.
      int ii,sub_x,sub_y,iCheckX,iCheckY,iWorkZ;
      if(!bRight) {
		iCheckX = 1;
        iCheckY  = -1;
    	iWorkZ = 1;
      } else {
		iCheckX = -1;
        iCheckY  = 1;
    	iWorkZ = -1;
      }

      //Check
      int iX,iY;
      int iBaseX = m_stBlockList[0].iX;
      int iBaseY = m_stBlockList[0].iY;
      bool bCheckFlag = false;
		for(ii = 0; ii < m_iBlockListUseMax; ii++) {
	  		sub_x = m_stBlockList[ii].iX - iBaseX;
	  		sub_y = m_stBlockList[ii].iY - iBaseY;
      		iX = iBaseX + sub_y * iCheckY;
      		iY = iBaseY + sub_x * iCheckX;
			if(Game_FieldManager.GetInst().IsBlock_Stop(iX, iY)) {
        		bCheckFlag = true;
        		break;
        	}
		}
        if(bCheckFlag) {
         Sound_Manager.GetInst().PlaySound(eSoundID.eGame_Stone_NG);
		return false;
        }
      
      // Á‚·
      Vector3 center = new Vector3(Game_FieldManager.GetInst().GetStopBlockX(m_stBlockList[0].iX),
      									Game_FieldManager.GetInst().GetStopBlockY(m_stBlockList[0].iY),
      									Game_FieldManager.GetInst().GetStopBlockZ(m_stBlockList[0].iZ));
      GameObject goAngleParent = GetRotateParent(center, new Vector3(0.0f, 0.0f, iWorkZ*90.0f));

		for(ii = 0; ii < m_iBlockListUseMax; ii++) {
	  		sub_x = m_stBlockList[ii].iX - iBaseX;
	  		sub_y = m_stBlockList[ii].iY - iBaseY;
      		// When not turning right, a block at offset (1,0) goes to (0,1) and one at (0,1) goes
      		// to (-1,0), matching the +90 degree pivot turn.
      		m_stBlockList[ii].iX = iBaseX + sub_y * iCheckY;
      		m_stBlockList[ii].iY = iBaseY + sub_x * iCheckX;

      		m_stBlockList[ii].goBlock.transform.parent = goAngleParent.transform;
		}
        Sound_Manager.GetInst().PlaySound(eSoundID.eGame_Stone_Turn);
		return false;
    }

    //¡‚Ìˆø”‚ÌêŠ‚É‚Ü‚¾‹ó‚«”’n‚ª‚ ‚é‚©Á‚¦‚é‚©”»’è
    // true‚ÅˆÚ“®‚µ‚Ä‚È‚¢
    protected bool FallDown() {
    	// On a blocked drop, the first resting update plays the lock sound and each resting update
    	// spends lock delay; when the delay runs out, the blocks are written to the field and true
    	// is returned. A successful drop restarts the fall timer and re-arms the sound but does
    	// not restore the lock delay.
    	if(MoveBlock(0,-1)) {
        	if(m_bWaitCounter_First) {
				Sound_Manager.GetInst().PlaySound(eSoundID.eGame_Stone_Lock);
			}
        	m_bWaitCounter_First = false;

        m_fWaitCounter_Now -= GetDeltaTime();
			if(m_fWaitCounter_Now < 0.0) {
				StopBlock();
			return	true;
			}
      } else {
        // XŒÅ’è
        m_fMoveCounter_Now = m_fMoveCounter_Max;
        m_bWaitCounter_First = true;
      }
      return false;

    }


    //==============================
    // Get/Set

    public int GetBlockNum() {
      return m_iBlockListUseMax;
    }
    public int GetBlockPosX(int iBlockID) {
      // An index at or beyond the filled count returns -1.
      if(iBlockID >= GetBlockNum()) return -1;
      return m_stBlockList[iBlockID].iX;
    }
    public int GetBlockPosY(int iBlockID) {
      if(iBlockID >= GetBlockNum()) return -1;
      return m_stBlockList[iBlockID].iY;
    }

    /// <summary>
    /// Returns the internal array itself, including unfilled slots beyond GetBlockNum whose goBlock
    /// is null.
    /// </summary>
    public FallBlockData[] GetBlockList() {
      return m_stBlockList;
    }
}

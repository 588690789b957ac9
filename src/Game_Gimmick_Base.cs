/*
 * Remembers the cell last given to SetBlockPos, which Game_FieldManager.SetBlockPos calls for
 * objects carrying this component, and returns it through three getters.
 */
using UnityEngine;

public class Game_Gimmick_Base : System_Mover_Base
{
    private int m_iBlockPosX;
    private int m_iBlockPosY;
    private int m_iBlockPosZ;

    public void SetBlockPos(int iX, int iY, int iZ)
    {
        m_iBlockPosX = iX;
        m_iBlockPosY = iY;
        m_iBlockPosZ = iZ;
    }
    public int GetBlockPosX()
    {
        return m_iBlockPosX;
    }
    public int GetBlockPosY()
    {
        return m_iBlockPosY;
    }
    public int GetBlockPosZ()
    {
        return m_iBlockPosZ;
    }
}

/*
 * Runs one game session on a flat grid of stopped blocks, driven by a step machine in
 * MoverUpdate_Normal. After an intro pause, the head of a queue of upcoming pieces becomes the
 * falling piece, and keyboard input goes to it until it reports done. Stopped rows are then
 * compacted toward row 0, and full rows are marked to vanish and scored. This repeats until a
 * block sits on the dead-line row. m_goFieldGrid holds the stopped blocks by cell, m_iCount is a
 * countdown shared across steps, and other components reach the single instance through GetInst.
 */
using UnityEngine;

public class Game_FieldManager : System_Mover_Base
{
    public GameObject m_goDeadLineObject;
    /// <summary>
    /// Block prefabs indexed by kind; MakeBlock clamps the kind to 0..8 before indexing, and
    /// GetBlockColor reads digits from these prefab names.
    /// </summary>
    public GameObject[] m_goOriginBlockList;
    public GameObject m_goGameOverObject;

    private GameObject m_goGameOverTemp;
    private GameObject m_goTurnBlockParent;

    /// <summary>
    /// Stopped blocks stored row-major at index y * m_iFieldGrid_GridX + x; a null entry is an
    /// empty cell.
    /// </summary>
    private GameObject[] m_goFieldGrid;
    /// <summary>
    /// The piece under player control; null between landing and the next FallBlock_FromNext.
    /// </summary>
    private Game_FallBlock_Base m_stFallBlock;
    /// <summary>
    /// Queue of upcoming pieces with slot 0 falling next; Make_NextBlock shifts it toward slot 0
    /// and refills the last slot.
    /// </summary>
    private Game_FallBlock_Base[] m_stNextBlock;

    /// <summary>
    /// World position of cell (0,0,0); cell i on any axis sits at this coordinate plus i * 14.5.
    /// </summary>
    private Vector3 m_vecFieldLeftTop = new Vector3(0.0f, -87.0f, 0.0f);
    /// <summary>
    /// Cell size in world units, shared by all three axes.
    /// </summary>
    public static readonly float sc_fFieldGrid_ShiftX = 14.5f;
    public static readonly float sc_fFieldGrid_ShiftY = sc_fFieldGrid_ShiftX;
    public static readonly float sc_fFieldGrid_ShiftZ = sc_fFieldGrid_ShiftX;

    public static readonly Vector3 sc_vecNextBlock_Shift = new Vector3(55.0f, 0.0f, 0.0f);
    /// <summary>
    /// Works out to (-105, 60, -350).
    /// </summary>
    public static readonly Vector3 sc_vecNextBlock_Pos = new Vector3(-50.0f, 60.0f, -350.0f) - sc_vecNextBlock_Shift;
    public static readonly float sc_fNextBlock_Scale = 0.8f;
    /// <summary>
    /// 14.5 / 10 = 1.45.
    /// </summary>
    public static readonly float sc_fFieldBlock_Scale = sc_fFieldGrid_ShiftX / 10.0f;

    public static readonly Vector3 sc_vecTurnBlock_Base = new Vector3(-70.0f, 10.0f, -350.0f);
    /// <summary>
    /// Offsets of the six rotated previews built by UpdateTurnBlock, three per row, with the second
    /// row 30 units lower in y.
    /// </summary>
    public static readonly Vector3[] sc_vecTurnBlock_Shift = new Vector3[]
        {
            new Vector3(-30.0f,   0.0f,   0.0f),
            new Vector3(  0.0f,   0.0f,   0.0f),
            new Vector3( 30.0f,   0.0f,   0.0f),
            new Vector3(-30.0f, -30.0f,   0.0f),
            new Vector3(  0.0f, -30.0f,   0.0f),
            new Vector3( 30.0f, -30.0f,   0.0f),
        };

    private float m_fFallSpeed_Defalut = 1.0f;
    private float m_fFallSpeed_Now = 1.0f;

    /// <summary>
    /// Defaults only; Initialize overwrites these four from Game_Info.
    /// </summary>
    private int m_iFieldGrid_GridX = 30;
    private int m_iFieldGrid_GridY = 40;
    private int m_iFallBlock_StartX = 10;
    private int m_iFallBlock_StartY = 1;
    /// <summary>
    /// Number of queued pieces; m_stNextBlock is allocated with this length.
    /// </summary>
    private int m_iNextBlock_Stock = 2;

    private eMainStep m_eMainStep;
    /// <summary>
    /// Countdown shared by several steps; Make_NextBlock resets it to 30, and that is the delay
    /// eStop_Fall spends after the next landing.
    /// </summary>
    private int m_iCount;

    private static Game_FieldManager g_srcInst = null;
    public static Game_FieldManager GetInst()
    {
        return g_srcInst;
    }
    protected override void Awake()
    {
        // OnDisable clears this again, so GetInst returns null while the manager is inactive.
        g_srcInst = this;
        Initialize();
    }
    private void OnDisable()
    {
        g_srcInst = null;
    }
    private void Initialize()
    {
        m_fFallSpeed_Now = m_fFallSpeed_Defalut;
        m_iFieldGrid_GridX = Game_Info.GetGridSizeX();
        m_iFieldGrid_GridY = Game_Info.GetGridSizeY();
        m_iFallBlock_StartX = Game_Info.GetBlockStartX();
        m_iFallBlock_StartY = Game_Info.GetBlockStartY();

        // Allocated for the maximum dimensions rather than the current grid size read above.
        m_goFieldGrid = new GameObject[Game_Info.sc_iGridMaxX * Game_Info.sc_iGridMaxY];
        m_stNextBlock = new Game_FallBlock_Base[m_iNextBlock_Stock];
        MakeBlock_First();

        // With a stock of 2, the first call fills slot 1, and the second shifts it to slot 0 and
        // fills slot 1 again.
        Init_NextBlock();

        // デッドラインの高さと横の大きさを調整
        {
            Vector3 vecPos = m_goDeadLineObject.transform.position;
            // Places the line halfway between the dead-line row and the row one index lower, e.g.
            // rows 20 and 19 give -87 + 19.5 * 14.5 = 195.75.
            vecPos.y = (GetStopBlockY(Game_Info.GetDeadLineY()) + GetStopBlockY(Game_Info.GetDeadLineY() - 1)) / 2.0f;
            vecPos.z = -200.0f;
            m_goDeadLineObject.transform.position = vecPos;
        }
    }

    protected override void MoverUpdate_Normal()
    {
        // Nothing advances, counters included, until the system move flag is set.
        if (!Game_Manager.GetInst().IsMoveOK(Game_Manager.eMoveOKFlagKind.eSystem))
        {
            return;
        }

        // The step is advanced on a copy with ++, so transitions depend on the declaration order
        // of eMainStep.
        eMainStep eWork = m_eMainStep;
        switch (eWork)
        {
            case eMainStep.eFirst_Init:
                Sound_Manager.GetInst().PlayMusic(eMusicID.eGame_Main);
                // Intro delay of 30 updates before play is enabled.
                m_iCount = 30;
                eWork++;
                break;
            case eMainStep.eFirst_Wait:
                if (m_iCount > 0)
                {
                    m_iCount--;
                }
                else
                {
                    // Turns on the eGame move flag, which stays on until the game-over branch
                    // below clears it.
                    Game_Manager.GetInst().SetMoveOK(Game_Manager.eMoveOKFlagKind.eGame, true);
                    eWork++;
                }
                break;

            case eMainStep.eFall_Make:
                // m_iCount arrives here at 0 from both eFirst_Wait and eStop_Fall, so a new piece
                // is normally released on the first update.
                if (m_iCount > 0)
                {
                    m_iCount--;
                }
                else
                {
                    FallBlock_FromNext();
                    eWork++;
                }
                break;
            case eMainStep.eFall_Move:
                // A true result from ExecBlock ends control of the piece; the field is then
                // compacted and the next step waits for it to settle.
                if (FallBlock_Move())
                {
                    StopBlock_Fall_Init();
                    eWork++;
                }
                break;
            case eMainStep.eStop_Fall:
                // Spends the 30-update delay set by Make_NextBlock or eVanish_Wait before polling
                // for settled blocks.
                if (m_iCount > 0)
                {
                    m_iCount--;
                }
                else
                {
                    if (StopBlock_Fall_Wait())
                    {
                        eWork++;
                    }
                }
                break;
            case eMainStep.eVanish_Check:
                // The dead-line row is only checked on an update where no row was marked to
                // vanish.
                if (Vanish_Init())
                {
                    eWork++;
                }
                else
                {
                    if (IsGameOver())
                    {
                        Game_Manager.GetInst().SetMoveOK(Game_Manager.eMoveOKFlagKind.eGame, false);
                        eWork = eMainStep.eGameOver1_Init;
                    }
                    else
                    {
                        eWork = eMainStep.eFall_Make;
                    }

                }
                break;
            case eMainStep.eVanish_Wait:
                if (Vanish_Wait())
                {
                    StopBlock_Fall_Init();
                    // After a clear, rows are compacted again and the cycle returns through
                    // eStop_Fall, so eVanish_Check runs again on the compacted field.
                    eWork = eMainStep.eStop_Fall;
                    m_iCount = 30;
                }
                break;

            case eMainStep.eGameOver1_Init:
                GameOver1_Init();
                eWork++;
                break;
            case eMainStep.eGameOver1_Wait:
                if (GameOver1_Wait())
                {
                    eWork++;
                }
                break;
            case eMainStep.eGameOver2_Init:
                GameOver2_Init();
                eWork++;
                break;
            case eMainStep.eGameOver2_Wait:
                if (GameOver2_Wait())
                {
                    eWork++;
                }
                break;
            // Terminal step, reported to callers by IsEnd.
            case eMainStep.eEnd:
                break;
            default:
                Debug.LogError("ERROR!");
                break;
        }

        if (eWork != m_eMainStep)
        {
            m_eMainStep = eWork;
        }
    }

    protected void Init_NextBlock()
    {
        for (int i = 0; i < m_iNextBlock_Stock; i++)
        {
            Make_NextBlock();
        }
    }
    protected void Make_NextBlock()
    {
        // Slot 0 must already have been emptied by FallBlock_FromNext or never filled; Unity's
        // object truth test also treats a destroyed block as empty.
        if (m_stNextBlock[0])
        {
            Debug.LogError("Make_NextBlock : NOT NULL");
        }

        // 順次、詰める
        for (int i = 0; i < (m_iNextBlock_Stock - 1); i++)
        {
            // Shifts each queued piece one slot toward the front and lets it update itself through
            // SetNext.
            m_stNextBlock[i] = m_stNextBlock[i + 1];
            if (m_stNextBlock[i])
            {
                m_stNextBlock[i].SetNext();
            }
        }

        // 最後を補充
        {
            GameObject goTemp = new GameObject();
            goTemp.transform.parent = transform;
            goTemp.transform.position = sc_vecNextBlock_Pos;
            goTemp.name = "NEXT";
            Game_FallBlock_Base comTemp = goTemp.AddComponent<Game_FallBlock_Base>();
            comTemp.SetFallSpeed(m_fFallSpeed_Now);
            {
                int iLevel = Game_Info.GetGameLevel();
                int[] iLevelBlockList = Game_Info.sc_BlockTypeList_Lv[iLevel];
                // Integer Random.Range excludes the maximum, so every listed kind can be picked,
                // and a kind listed twice is picked more often.
                int iKind = iLevelBlockList[Random.Range(0, iLevelBlockList.Length)];
                FallBlockTypeShift[] block = Game_Info.sc_BlockTypeList[iKind];

                for (int i = 0; i < block.Length; i++)
                {
                    // Each shift entry becomes one block of the chosen prefab kind, offset from
                    // the start cell.
                    comTemp.AddBlock(m_iFallBlock_StartX, m_iFallBlock_StartY, block[i].iShiftX, block[i].iShiftY, block[i].iShiftZ, MakeBlock(iKind));
                }
            }
            m_stNextBlock[m_iNextBlock_Stock - 1] = comTemp;

            // This runs each time a piece is released, so it also sets the delay eStop_Fall spends
            // after that piece lands.
            m_iCount = 30;

            goTemp.transform.localScale = new Vector3(sc_fNextBlock_Scale, sc_fNextBlock_Scale, sc_fNextBlock_Scale);
        }
    }
    protected void FallBlock_FromNext()
    {
        if (m_stFallBlock)
        {
            Debug.LogError("FallBlock_FromNext : NOT NULL");
        }

        // ネクストから落下するブロックに設定
        m_stFallBlock = m_stNextBlock[0];
        m_stFallBlock.SetLinkCut();
        // Emptying slot 0 satisfies Make_NextBlock's precondition before it shifts and refills.
        m_stNextBlock[0] = null;

        Make_NextBlock();
    }
    protected bool FallBlock_Move()
    {
        if (null == m_stFallBlock)
        {
            Debug.LogError("FallBlock_Move : IS NULL");
            // Returning true with no piece lets the step machine move on instead of stalling.
            return true;
        }

        // Bits passed to ExecBlock: Left 4, Right 8, held Down 2, Up 32, Q 16, E 32, W 64, S 128,
        // A 256, D 512. Only the first pressed key in each if/else chain counts. Down is read
        // while held; the others fire once per press, and Up and E set the same bit.
        int iCode = 0;

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            iCode |= 4;
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            iCode |= 8;
        }

        if (Input.GetKey(KeyCode.DownArrow))
        {
            iCode |= 2;
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            iCode |= 32;
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            iCode |= 16;
        }
        else if (Input.GetKeyDown(KeyCode.E))
        {
            iCode |= 32;
        }
        else if (Input.GetKeyDown(KeyCode.W))
        {
            iCode |= 64;
        }
        else if (Input.GetKeyDown(KeyCode.S))
        {
            iCode |= 128;
        }
        else if (Input.GetKeyDown(KeyCode.A))
        {
            iCode |= 256;
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            iCode |= 512;
        }

        return m_stFallBlock.ExecBlock(iCode);
    }
    protected void StopBlock_Fall_Init()
    {
        if (m_stFallBlock)
        {
            // Attaches System_Kill to the landed piece's container and forgets the reference.
            m_stFallBlock.gameObject.AddComponent<System_Kill>();
        }
        m_stFallBlock = null;

        // Compacts the field by moving each non-empty row, in order, onto the lowest free row
        // index. For rows 0 occupied, 1 empty and 2 occupied, y_Next is 1 when row 2 is read, so
        // row 2 moves to row 1 and y_Next becomes 2.
        bool bFlag = true;
        int x;
        int y_Now = 0;
        int y_Next = 0;
        for (y_Now = 0; y_Now < m_iFieldGrid_GridY; y_Now++)
        {
            bFlag = true;
            for (x = 0; x < m_iFieldGrid_GridX; x++)
            {
                // Occupancy is read before any move, so bFlag reflects the source row.
                if (IsBlock_Stop(x, y_Now))
                {
                    bFlag = false;
                }
            }

            // 移動が必要
            if (y_Now != y_Next)
            {
                for (x = 0; x < m_iFieldGrid_GridX; x++)
                {
                    if (IsBlock_Stop(x, y_Now))
                    {
                        // The target row is either originally empty or already moved out, since
                        // y_Next only passes rows that were occupied.
                        StopBlock_MoveTo(x, y_Now, x, y_Next);
                    }
                }
            }

            if (!bFlag)
            {
                y_Next++;
            }
        }
    }
    protected void StopBlock_MoveTo(int iNowX, int iNowY, int iNextX, int iNextY)
    {
        Game_Block_Base comTemp = null;
        {
            int iIndex_Now = iNowY * m_iFieldGrid_GridX + iNowX;
            int iIndex_Next = iNextY * m_iFieldGrid_GridX + iNextX;

            // Moves the reference, calls MoveTo with the new cell's world x and y, then clears the
            // old cell.
            m_goFieldGrid[iIndex_Next] = m_goFieldGrid[iIndex_Now];
            comTemp = m_goFieldGrid[iIndex_Next].GetComponent<Game_Block_Base>();
            comTemp.MoveTo(GetStopBlockX(iNextX), GetStopBlockY(iNextY));

            m_goFieldGrid[iIndex_Now] = null;
        }
    }

    protected bool StopBlock_Fall_Wait()
    {
        // Returns true once no occupied cell holds a block whose IsMove is true; the scan stops at
        // the first one still moving.
        bool bFlag = false;

        Game_Block_Base comTemp;
        int index = 0;
        int y, x;
        for (y = 0; y < m_iFieldGrid_GridY; y++)
        {
            for (x = 0; x < m_iFieldGrid_GridX; x++)
            {
                if (IsBlock_Stop(x, y))
                {
                    index = y * m_iFieldGrid_GridX + x;
                    comTemp = m_goFieldGrid[index].GetComponent<Game_Block_Base>();
                    if (comTemp.IsMove())
                    {
                        bFlag = true;
                        break;
                    }
                }
            }
            if (bFlag) break;
        }

        if (bFlag)
        {
            return false;
        }
        return true;
    }

    protected bool IsGameOver()
    {
        // Any occupied cell on the dead-line row ends the game; only the current width is scanned.
        bool bFlag = false;
        for (int x = 0; x < m_iFieldGrid_GridX; x++)
        {
            if (IsBlock_Stop(x, Game_Info.GetDeadLineY()))
            {
                bFlag = true;
                break;
            }
        }
        return bFlag;
    }
    public bool IsEnd()
    {
        bool bFlag = false;
        if (m_eMainStep == eMainStep.eEnd)
        {
            bFlag = true;
        }
        return bFlag;
    }

    protected bool Vanish_Init()
    {
        // Marks every completely filled row to vanish and scores the rows. combo counts full rows
        // found so far from row 0, so full rows 3 and 5 get SetVanish(4) and SetVanish(7). The
        // score is combo squared times 100, so two rows in one check give 400 and three give 900.
        bool flagAll = false;
        bool flagTemp = false;
        Game_Block_Base comTemp;

        int combo = 0;
        for (int y = 0; y < m_iFieldGrid_GridY; y++)
        {
            flagTemp = true;
            for (int x = 0; x < m_iFieldGrid_GridX; x++)
            {
                if (!IsBlock_Stop(x, y))
                {
                    // One empty cell disqualifies the row.
                    flagTemp = false;
                    break;
                }
            }
            if (flagTemp)
            {
                combo++;
                for (int x = 0; x < m_iFieldGrid_GridX; x++)
                {
                    int index = y * m_iFieldGrid_GridX + x;
                    // The row is full, so every index here holds a block.
                    comTemp = m_goFieldGrid[index].GetComponent<Game_Block_Base>();
                    comTemp.SetVanish(combo + y);
                }
            }
            flagAll |= flagTemp;
        }

        if (flagAll)
        {
            Game_Info.AddScore(combo * combo * 100);
            Game_Info.CheckHighScoreUpdate();
            Sound_Manager.GetInst().PlaySound(eSoundID.eGame_Stone_Vanish);
            return true;
        }
        return false;
    }
    protected bool Vanish_Wait()
    {
        // Returns true once no occupied cell's block reports IsVanishWait.
        bool bFlag = false;
        Game_Block_Base comTemp = null;
        int index = 0;
        int y, x;
        for (y = 0; y < m_iFieldGrid_GridY; y++)
        {
            for (x = 0; x < m_iFieldGrid_GridX; x++)
            {
                if (IsBlock_Stop(x, y))
                {
                    index = y * m_iFieldGrid_GridX + x;
                    comTemp = m_goFieldGrid[index].GetComponent<Game_Block_Base>();
                    if (comTemp.IsVanishWait())
                    {
                        bFlag = true;
                        break;
                    }
                }
            }
            if (bFlag) break;
        }

        if (bFlag)
        {
            return false;
        }
        return true;
    }


    protected void GameOver1_Init()
    {
        Sound_Manager.GetInst().StopMusic();
        Sound_Manager.GetInst().PlaySound(eSoundID.eGame_Over);

        // 60-update pause after the game-over sound before the second phase.
        m_iCount = 60;
    }
    protected bool GameOver1_Wait()
    {
        bool flag = false;
        if (m_iCount > 0)
        {
            m_iCount--;
        }
        else
        {
            flag = true;
        }
        return flag;
    }
    protected void GameOver2_Init()
    {
        Sound_Manager.GetInst().PlayMusic(eMusicID.eGame_Over);

        // Overlay spawned at the world origin and parented to this manager.
        m_goGameOverTemp = (GameObject)Instantiate(m_goGameOverObject, Vector3.zero, transform.rotation);
        m_goGameOverTemp.transform.parent = transform;
    }
    protected bool GameOver2_Wait()
    {
        bool flag = false;
        // Return, keypad Enter or Space moves on to eEnd.
        if ((Input.GetKeyDown(KeyCode.Return))
            || (Input.GetKeyDown(KeyCode.KeypadEnter))
            || (Input.GetKeyDown(KeyCode.Space)))
        {
            flag = true;
        }
        return flag;
    }

    protected void MakeBlock_First()
    {
    }

    public int GetGridX(float fX, bool bLimit = true)
    {
        // Subtracts the field origin and half a cell, then truncates by cell size: fX = 30 gives
        // (30 - 7.25) / 14.5 ≈ 1.57, so column 1. Without bLimit a negative offset returns -1,
        // because truncation toward zero would give 0 for offsets down to -14.5.
        float workX = fX - m_vecFieldLeftTop.x - (sc_fFieldGrid_ShiftX / 2.0f);
        if ((!bLimit) && (workX < 0.0f))
        {
            return -1;
        }

        int iResultX = (int)(workX / sc_fFieldGrid_ShiftX);
        if (bLimit)
        {
            iResultX = Mathf.Abs(Mathf.Clamp(iResultX, 0, Game_Info.GetGridSizeX() - 1));
        }
        return iResultX;
    }
    public int GetGridY(float fY, bool bLimit = true)
    {
        // fY = -50 gives (-50 + 87 - 7.25) / 14.5 ≈ 2.05, so row 2. The limit clamps to
        // sc_iGridMaxY - 1 rather than the current height, and negative offsets get no -1 case.
        int iResultY = (int)((fY - m_vecFieldLeftTop.y - (sc_fFieldGrid_ShiftY / 2.0f)) / sc_fFieldGrid_ShiftY);
        if (bLimit)
        {
            iResultY = Mathf.Abs(Mathf.Clamp(iResultY, 0, Game_Info.sc_iGridMaxY - 1));
        }
        return iResultY;
    }
    public float GetGridX_Percent(int iGridX, float fPosX)
    {
        // Fraction through the cell after the half-cell offset, clamped to 0..1: column 1 (x =
        // 14.5) with fPosX = 29 gives (29 - 14.5 - 7.25) / 14.5 = 0.5.
        float fResult = Mathf.Clamp01((fPosX - GetStopBlockX(iGridX) - (sc_fFieldGrid_ShiftX / 2.0f)) / sc_fFieldGrid_ShiftX);
        return fResult;
    }
    public float GetGridY_Percent(int iGridY, float fPosY)
    {
        float fResult = Mathf.Clamp01((fPosY - GetStopBlockY(iGridY) - (sc_fFieldGrid_ShiftY / 2.0f)) / sc_fFieldGrid_ShiftY);
        return fResult;
    }
    public float GetStopBlockX(int iX)
    {
        // No half-cell offset here: column 2 gives 0 + 2 * 14.5 = 29.
        return (m_vecFieldLeftTop.x + iX * sc_fFieldGrid_ShiftX);
    }
    public float GetStopBlockY(int iY)
    {
        return (m_vecFieldLeftTop.y + iY * sc_fFieldGrid_ShiftY);
    }
    public float GetStopBlockZ(int iZ)
    {
        return (m_vecFieldLeftTop.z + iZ * sc_fFieldGrid_ShiftZ);
    }

    public void SetStopBlock(int iX, int iY, int iZ, GameObject goTemp)
    {
        // Indices are checked against both the maximum and the current grid; a null object, or one
        // without Game_Block_Base, is logged and rejected.
        if ((iX >= Game_Info.sc_iGridMaxX) || (iY >= Game_Info.sc_iGridMaxY))
        {
            Debug.LogError("SetStopBlock : EX");
            return;
        }

        if ((iX < 0) || (iX >= m_iFieldGrid_GridX))
        {
            Debug.LogError("SetStopBlock : 1");
            return;
        }
        if ((iY < 0) || (iY >= m_iFieldGrid_GridY))
        {
            Debug.LogError("SetStopBlock : 2");
            return;
        }
        if (null == goTemp)
        {
            Debug.LogError("SetStopBlock : 3");
            return;
        }
        Game_Block_Base comTemp = goTemp.GetComponent<Game_Block_Base>();
        if (null == comTemp)
        {
            Debug.LogError("SetStopBlock : 4(" + goTemp + ")");
            return;
        }

        int iIndex = iY * m_iFieldGrid_GridX + iX;
        // A taken cell keeps its block, and the new one is parented under it instead of stored, so
        // the grid holds one object per cell.
        if (null != m_goFieldGrid[iIndex])
        {
            goTemp.transform.parent = m_goFieldGrid[iIndex].transform;
            return;
        }
        else
        {
            m_goFieldGrid[iIndex] = goTemp;
            SetBlockPos(iX, iY, iZ, m_goFieldGrid[iIndex]);
        }
    }

    public void SetBlockPos(int iX, int iY, int iZ, GameObject goTemp)
    {
        // Snaps the object to the cell's world position; a Game_Gimmick_Base on it also records
        // the cell indices.
        Vector3 vecPos = new Vector3(GetStopBlockX(iX), GetStopBlockY(iY), GetStopBlockZ(iZ));
        goTemp.transform.position = vecPos;

        Game_Gimmick_Base comGimmick = goTemp.GetComponent<Game_Gimmick_Base>();
        if (comGimmick)
        {
            comGimmick.SetBlockPos(iX, iY, iZ);
        }
    }

    public GameObject MakeBlock(int iKind)
    {
        // Kinds outside 0..8 are clamped, so 12 becomes 8 and -1 becomes 0.
        iKind = Mathf.Clamp(iKind, 0, 8);

        GameObject objTemp = (GameObject)Instantiate(m_goOriginBlockList[iKind], Vector3.zero, transform.rotation);
        objTemp.transform.parent = transform;
        // Replaces the "(Clone)" name Instantiate gives with the prefab name, which GetBlockColor
        // reads.
        objTemp.name = m_goOriginBlockList[iKind].name;

        return objTemp;
    }

    /// <summary>
    /// Columns beyond either side and negative rows are outside; rows are bounded by sc_iGridMaxY,
    /// not the current height.
    /// </summary>
    public bool IsOutField(int iX, int iY)
    {
        if ((iX < 0) || (iX >= m_iFieldGrid_GridX))
        {
            return true;
        }
        if (iY < 0)
        {
            return true;
        }
        if (iY >= Game_Info.sc_iGridMaxY)
        {
            return true;
        }
        return false;
    }
    public bool IsBlock_Stop(int iX, int iY)
    {
        // Rows at or past sc_iGridMaxY read as empty, while side columns and negative rows read as
        // occupied, so the sides and the space below row 0 act as solid.
        if (iY >= Game_Info.sc_iGridMaxY)
        {
            return false;
        }

        if (IsOutField(iX, iY))
        {
            return true;
        }

        int iIndex = iY * m_iFieldGrid_GridX + iX;
        if (null != m_goFieldGrid[iIndex])
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns the first of the digits 1 to 4 found in the block's name, checked in that order, or
    /// 0 for empty, out-of-range or unmatched cells; a name containing 1 and 3 gives 1.
    /// </summary>
    public int GetBlockColor(int iX, int iY)
    {
        if ((iX < 0) || (iX >= m_iFieldGrid_GridX))
        {
            return 0;
        }
        if ((iY < 0) || (iY >= m_iFieldGrid_GridY))
        {
            return 0;
        }

        int iIndex = iY * m_iFieldGrid_GridX + iX;
        if (null != m_goFieldGrid[iIndex])
        {
            string strName = "" + m_goFieldGrid[iIndex].name;
            
            if (strName.IndexOf("1") >= 0)
            {
                return 1;
            }
            else if (strName.IndexOf("2") >= 0)
            {
                return 2;
            }
            else if (strName.IndexOf("3") >= 0)
            {
                return 3;
            }
            else if (strName.IndexOf("4") >= 0)
            {
                return 4;
            }
        }
        return 0;
    }

    /// <summary>
    /// Rebuilds six rotated 0.4-scale copies of the falling piece as previews; m_stFallBlock must
    /// be set.
    /// </summary>
    public void UpdateTurnBlock()
    {
        // 前処理
        {
            // The previous preview set gets System_Kill before a new parent replaces it.
            if (m_goTurnBlockParent)
            {
                m_goTurnBlockParent.AddComponent<System_Kill>();
                m_goTurnBlockParent = null;
            }
            m_goTurnBlockParent = new GameObject();
            m_goTurnBlockParent.name = "TurnBlock_Parent";
            m_goTurnBlockParent.transform.parent = transform;
            m_goTurnBlockParent.transform.position = sc_vecTurnBlock_Base;
        }

        int iNum = m_stFallBlock.GetBlockNum();
        FallBlockData[] block = m_stFallBlock.GetBlockList();

        GameObject[] goWork = new GameObject[6]
            {
                new GameObject(),
                new GameObject(),
                new GameObject(),
                new GameObject(),
                new GameObject(),
                new GameObject()
            };

        for (int iPos = 0; iPos < 6; iPos++)
        {
            // Each group's pivot starts at the first piece's cell, so once the group is moved to
            // local zero, every preview rotates about that first piece.
            goWork[iPos].transform.position = new Vector3(
                Game_FieldManager.GetInst().GetStopBlockX(block[0].iX),
                Game_FieldManager.GetInst().GetStopBlockY(block[0].iY),
                Game_FieldManager.GetInst().GetStopBlockZ(block[0].iZ)
                );

            GameObject goTemp;
            for (int i = 0; i < iNum; i++)
            {
                // Copies keep their world position when parented, so their offsets from the pivot
                // match the piece's layout.
                goTemp = (GameObject)Instantiate(block[i].goBlock, block[i].goBlock.transform.position, Quaternion.identity);
                goTemp.transform.parent = goWork[iPos].transform;
            }
            goWork[iPos].name = "TurnBlock_" + iPos;
            goWork[iPos].transform.parent = m_goTurnBlockParent.transform;
            goWork[iPos].transform.localPosition = Vector3.zero;
            goWork[iPos].transform.localScale = Vector3.one * 0.4f;
        }

        // 回転
        {
            // 右
            goWork[0].transform.rotation = Quaternion.Euler(0.0f, 0.0f, 90.0f);
            // 下
            goWork[1].transform.rotation = Quaternion.Euler(90.0f, 0.0f, 0.0f);
            // 左
            goWork[2].transform.rotation = Quaternion.Euler(0.0f, 0.0f, -90.0f);

            // θ
            goWork[3].transform.rotation = Quaternion.Euler(0.0f, -90.0f, 0.0f);
            // θ
            goWork[4].transform.rotation = Quaternion.Euler(-90.0f, 0.0f, 0.0f);
            // θ
            goWork[5].transform.rotation = Quaternion.Euler(0.0f, 90.0f, 0.0f);
        }

        // 位置調整
        for (int iPos = 0; iPos < 6; iPos++)
        {
            // Spreads the six rotated groups into a 3-by-2 layout.
            goWork[iPos].transform.localPosition = sc_vecTurnBlock_Shift[iPos];
        }
    }

    /// <summary>
    /// The step machine advances with ++, so inserting a value here shifts every transition that
    /// follows it.
    /// </summary>
    private enum eMainStep
    {
        eFirst_Init,
        eFirst_Wait,
        eFall_Make,
        eFall_Move,
        eStop_Fall,
        eVanish_Check,
        eVanish_Wait,
        eGameOver1_Init,
        eGameOver1_Wait,
        eGameOver2_Init,
        eGameOver2_Wait,
        eEnd,
    }
}

/*
 * Holds game-wide static data: board dimensions, the block-shape tables, the shapes each level may
 * use, the score thresholds for each level, and the score state. Scores live in static fields, so
 * they outlast any one scene object. AddScore raises the current score and at once folds it into
 * the high score. GetGameLevel derives the level from the start level chosen by SetStartClass and
 * the current score. Its result ranges over the six indices of sc_iLevelUpScore, the same count as
 * the rows of sc_BlockTypeList_Lv.
 */
using UnityEngine;

public class Game_Info {

	// 盤面のサイズ（横）
	static public readonly int sc_iGridMaxX = 7;
	// 盤面のサイズ（縦）
	static public readonly int sc_iGridMaxY = 20;
	// 危険ライン
	static public readonly int sc_iGrid_DeadLine_Y = 12;
	// 初期位置
	static public readonly int sc_iGrid_Start_Y = 14;


	// 現在のスコア
	static private int g_iPlayerScore_Now = 0;
	// ハイスコア
	static private int g_iPlayerScore_High = 0;
	// 開始レベル
	static private int g_iStartLevel = 0;

	// ブロックの種類[GBA版XY反転]
	static public readonly FallBlockTypeShift[] sc_BlockType_A = new FallBlockTypeShift[]{
		new FallBlockTypeShift(  0, 0, 0 ),
		new FallBlockTypeShift(  0, 0, 1 ),
		new FallBlockTypeShift( -1, 0, 1 ),
		new FallBlockTypeShift( -1, 0, 0 ),
		new FallBlockTypeShift( -1, 0, -1 ),
		new FallBlockTypeShift( -1, 1, -1 ),
	};
	/// <summary>
	/// Each shape table lists six FallBlockTypeShift triples, and the first is always (0,0,0) in
	/// every table.
	/// </summary>
	static public readonly FallBlockTypeShift[] sc_BlockType_B = new FallBlockTypeShift[]{
		new FallBlockTypeShift(  0, 0, 0 ),
		new FallBlockTypeShift(  0, 0, -1 ),
		new FallBlockTypeShift(  -1, 1, 0 ),
		new FallBlockTypeShift(  1, 1, 0 ),
		new FallBlockTypeShift(  -1, 2, 0 ),
		new FallBlockTypeShift(  1, 2, 0 ),
	};
	static public readonly FallBlockTypeShift[] sc_BlockType_C = new FallBlockTypeShift[]{
		new FallBlockTypeShift(  0, 0, 0 ),
		new FallBlockTypeShift(  0, 0, -1 ),
		new FallBlockTypeShift(  1, 0, 0 ),
		new FallBlockTypeShift( -1, 0, 0 ),
		new FallBlockTypeShift(  1, 1, 0 ),
		new FallBlockTypeShift( -1, 1, 0 ),
	};
	static public readonly FallBlockTypeShift[] sc_BlockType_D = new FallBlockTypeShift[]{
		new FallBlockTypeShift(  0, 0, 0 ),
		new FallBlockTypeShift(  0, 0, -1 ),
		new FallBlockTypeShift(  0, 1, 0 ),
		new FallBlockTypeShift(  0, -1, 0 ),
		new FallBlockTypeShift(  -1, 0, 0 ),
		new FallBlockTypeShift(  1, 0, 0 ),
	};
	static public readonly FallBlockTypeShift[] sc_BlockType_E = new FallBlockTypeShift[]{
		new FallBlockTypeShift(  0, 0, 0 ),
		new FallBlockTypeShift(  0, 1, 0 ),
		new FallBlockTypeShift(  -1, 1, 0 ),
		new FallBlockTypeShift(  0, 1, -1 ),
		new FallBlockTypeShift(  0, -1, 0 ),
		new FallBlockTypeShift(  1, -1, 0 ),
	};
	static public readonly FallBlockTypeShift[] sc_BlockType_F = new FallBlockTypeShift[]{
		new FallBlockTypeShift(  0, 0, 0 ),
		new FallBlockTypeShift(  -1, 0, 0 ),
		new FallBlockTypeShift(  0, 1, 0 ),
		new FallBlockTypeShift(  1, 0, 0 ),
		new FallBlockTypeShift(  0, 0, -1 ),
		new FallBlockTypeShift(  0, -1, -1 ),
	};
	static public readonly FallBlockTypeShift[] sc_BlockType_G = new FallBlockTypeShift[]{
		new FallBlockTypeShift(  0, 0, 0 ),
		new FallBlockTypeShift(  0, 1, 0 ),
		new FallBlockTypeShift(  0, 2, -1 ),
		new FallBlockTypeShift(  0, -1, -1 ),
		new FallBlockTypeShift(  1, 0, 1 ),
		new FallBlockTypeShift(  1, 1, 1 ),
	};
	static public readonly FallBlockTypeShift[] sc_BlockType_H = new FallBlockTypeShift[]{
		new FallBlockTypeShift(  0, 0, 0 ),
		new FallBlockTypeShift( -1, 1, 0 ),
		new FallBlockTypeShift(  0, 2, 0 ),
		new FallBlockTypeShift( -1, 3, 0 ),
		new FallBlockTypeShift( -1, -1, 0 ),
		new FallBlockTypeShift(  0, -2, 0 ),
	};
	static public readonly FallBlockTypeShift[] sc_BlockType_I = new FallBlockTypeShift[]{
		new FallBlockTypeShift(  0,  0, 0 ),
		new FallBlockTypeShift(  1,  0, 0 ),
		new FallBlockTypeShift( -1,  1, 1 ),
		new FallBlockTypeShift( -1, -1, 1 ),
		new FallBlockTypeShift(  1,  1, 1 ),
		new FallBlockTypeShift(  1, -1, 1 ),
	};
	/// <summary>
	/// The index order here (A=0 through I=8) is what the rows of sc_BlockTypeList_Lv refer to. For
	/// example, the first row {2, 1} allows only shapes C and B, and shape G (6) appears only in
	/// the last row.
	/// </summary>
	static public readonly FallBlockTypeShift[][] sc_BlockTypeList = new[]{ sc_BlockType_A, sc_BlockType_B, sc_BlockType_C, sc_BlockType_D, sc_BlockType_E, sc_BlockType_F, sc_BlockType_G, sc_BlockType_H, sc_BlockType_I };


	// ゲームの難易度に応じて使用するブロックを絞る
	static public readonly int[][] sc_BlockTypeList_Lv = new[] {
		new[] { 2, 1 },
		new[] { 0, 1, 2, 4, 7 },
		new[] { 0, 1, 2, 3, 4, 7 },
		new[] { 0, 1, 2, 3, 4, 5, 7 },
		new[] { 0, 1, 2, 3, 4, 5, 8, 7 },
		new[] { 0, 1, 2, 3, 4, 5, 8, 7, 6 },
	};
	// 各レベルの最低スコア
	static public readonly int[] sc_iLevelUpScore = new[] { 0, 1000, 3000, 5000, 8000 ,10000 };
	// 初期レベル候補リスト
	static public readonly int[] sc_iFirstLevelList = new[] { 0, 2, 4 } ;


	// ブロックの境界色[状態毎の色相]
	static public readonly float[] sc_fBorderHsvColorTable = {
		0.3f,
		0.2f,
		0.15f,
		0.05f,
		-0.95f,
		-0.95f,
	};
	

	// ============================================================
	// 横幅のエリア数を取得
	static public int GetGridSizeX() { return sc_iGridMaxX; }
	// 縦幅のエリア数を取得
	static public int GetGridSizeY() { return sc_iGridMaxY; }
	// デッドラインのエリア数を取得
	static public int GetDeadLineY() { return sc_iGrid_DeadLine_Y; }
	// 落下ブロック初期位置(X)のエリア数を取得
	static public int GetBlockStartX() { return sc_iGridMaxX / 2; }
	// 落下ブロック初期位置(Y)のエリア数を取得
	static public int GetBlockStartY() { return sc_iGrid_Start_Y; }

	// スコア初期化
	static public void InitScore()
	{
		// Only the current score is reset; the high score keeps its value in its static field.
		g_iPlayerScore_Now = 0;
	}
	// スコア加算
	static public void AddScore( int iAdd )
	{
		g_iPlayerScore_Now += iAdd;

		// Checking here keeps the high score current after every addition, so callers need not
		// call the check themselves; the returned flag is discarded.
		CheckHighScoreUpdate();
	}
	// スコア更新確認
	static public bool CheckHighScoreUpdate()
	{
		// The result is true only when the current score strictly exceeds the stored high score;
		// an equal score leaves it unchanged and returns false.
		bool bResult = false;

		// 現在のスコアがハイスコアを超えている場合はハイスコアを更新
		if ( g_iPlayerScore_Now > g_iPlayerScore_High )
		{
			g_iPlayerScore_High = g_iPlayerScore_Now;
			bResult = true;
		}
		return bResult;
	}
	// スコア取得：現在
	static public int GetScore_Now()
	{
		return g_iPlayerScore_Now;
	}
	// スコア取得：ハイスコア
	static public int GetScore_High()
	{
		return g_iPlayerScore_High;
	}

	static public void SetStartClass( int iClass )
	{
		// iClass must be 0, 1 or 2, which maps through sc_iFirstLevelList to start level 0, 2 or
		// 4; any other value throws IndexOutOfRangeException.
		g_iStartLevel = sc_iFirstLevelList[iClass];
	}

	static public int GetGameLevel()
	{
		// ゲームの難易度決定
		int iLevel = g_iStartLevel;
		int iScore = GetScore_Now();
		// The loop starts at the start level, so the result never drops below it, and it keeps the
		// highest threshold met. For example, start 2 with score 5500 passes 3000 and 5000 but not
		// 8000, giving level 3. Start 4 with score 0 meets no threshold and stays at 4.
		for ( int i=g_iStartLevel; i<sc_iLevelUpScore.Length; i++ )
		{
			if ( iScore >= sc_iLevelUpScore[i] )
			{
				iLevel = i;
			}
		}
		return iLevel;
	}
}

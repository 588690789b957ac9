/*
 * Builds an eight-digit score display from UI_Score_Base clones placed in a row under this object.
 * On each normal mover update, it refreshes the display from either the current or the high score
 * in Game_Info. The shown value eases toward the real score instead of jumping to it.
 */
using UnityEngine;

public class UI_Score_Manager : System_Mover_Base {

	// 状態
	public enum eScoreKind
	{
		eNormal = 0,
		eHigh,
	}

	// 色々な状態
	public eScoreKind	m_eDrawScoreKind;
	public GameObject	m_goScoreNumber;

	private int m_iScoreKetaNum = 8;
	private GameObject[]	m_goDrawObjList = new GameObject[0];

	// 見た感じを規定するマテリアル用の変数
	private static readonly float sc_fShiftPosX = 11.0f;

	private int m_iLstDrawScore = -1;

	// Use this for initialization
	override protected void Awake () {

		// スケール移動
		Vector3 vecPosition = transform.position;
		// The first digit object sits 11 units right of this object and each next one 11 units
		// further right, so the array runs from left to right.
		m_goDrawObjList = new GameObject[m_iScoreKetaNum];

		//　表示用のUI_Score_Baseクラスを生成して親子かする
		for ( int i=0; i<m_iScoreKetaNum; i++ )
		{
			// シフト
			vecPosition.x += sc_fShiftPosX;

			// 作成
			m_goDrawObjList[i] = Instantiate( m_goScoreNumber, vecPosition, Quaternion.identity ) as GameObject;

			// 親子かをする
			m_goDrawObjList[i].transform.parent = transform;
		}


		// 初回起動
		UpdateScore();
	}
	
	// Update is called once per frame
	override protected void MoverUpdate_Normal () {

		UpdateScore();
	}

	// スコア更新用
	private void UpdateScore()
	{
		int iDrawScore = 0;
		switch ( m_eDrawScoreKind )
		{
		case eScoreKind.eNormal:
			iDrawScore = Game_Info.GetScore_Now();
			break;
		case eScoreKind.eHigh:
			iDrawScore = Game_Info.GetScore_High();
			break;
		}
		// The shown value halves its gap to the target on each update and snaps once the gap is
		// under 2. For example, from -1 toward 100 it shows 49, 74, 87, 93, 96, 98, 99, then 100.
		if ( iDrawScore == m_iLstDrawScore )
		{
			return;
		}
		else if ( Mathf.Abs(m_iLstDrawScore - iDrawScore) < 2 )
		{
			m_iLstDrawScore = iDrawScore;
		}
		else
		{
			m_iLstDrawScore = (m_iLstDrawScore + iDrawScore) / 2;
		}

		int iLstDrawScore = m_iLstDrawScore;
		UI_Score_Base srcScoreBase;
		// Digits are taken least significant first and written from the last array entry
		// backwards, so the ones digit goes to the rightmost object. Digits above the eighth are
		// not shown.
		for ( int i=0; i<m_iScoreKetaNum; i++ )
		{
			// 逆順で渡さないとうまく表示されない
			srcScoreBase = m_goDrawObjList[(m_iScoreKetaNum-1)-i].GetComponent<UI_Score_Base>();

			// 渡す
			srcScoreBase.SetDrawNum( iLstDrawScore % 10 );

			// 桁下げ
			iLstDrawScore /= 10;
		}
	}
}

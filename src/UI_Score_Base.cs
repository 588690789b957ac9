/*
 * Shows one digit by cropping the material texture on m_goDrawTarget. The crop window is a tenth
 * of the texture width and a quarter of its height, placed at the top. SetDrawNum slides the
 * window sideways by a tenth per digit; for example, 7 gives offset (0.7, 0.75).
 */
using UnityEngine;

public class UI_Score_Base : System_Mover_Base {

	// 色々な状態
	public GameObject	m_goDrawTarget;

	// 見た感じを規定するマテリアル用の変数
	private static readonly float sc_fMaterial_OffsetX = 0.1f;
	private static readonly float sc_fMaterial_OffsetY = 0.25f;
	private static readonly Vector2 sc_vecMaterial_Offset = new Vector2( sc_fMaterial_OffsetX, 1.0f - sc_fMaterial_OffsetY );
	private static readonly Vector2 sc_vecMaterial_Scale = new Vector2( sc_fMaterial_OffsetX, sc_fMaterial_OffsetY );

	// Use this for initialization
	override protected void Awake () {
		// 画像の切り抜き状態を変更
		m_goDrawTarget.renderer.material.mainTextureOffset = sc_vecMaterial_Offset;
		m_goDrawTarget.renderer.material.mainTextureScale = sc_vecMaterial_Scale;
	}

	public void SetDrawNum( int iNum )
	{
		// 負荷は高いので外部から特に体経過を促したい場合など以外では使用しない
		m_goDrawTarget.renderer.material.mainTextureOffset = new Vector2( iNum*sc_fMaterial_OffsetX, sc_vecMaterial_Offset.y );
	}
}

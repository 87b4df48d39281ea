namespace AlmeRia.Scene.PlayGame
{
	/// <summary>
	/// エフェクトタイプ
	/// </summary>
	public enum EFFECTTYPE
	{
		/// <summary>
		/// Entries from WOOD on keep the same order as ELEMENT.
		/// </summary>
		BIKKURI = 0,	// ビックリステータス用エフェクトタイプ
		DAMAGE,			// モンスターのダメージエフェクト
		SUKA,			// トラップの空エフェクト
		TIMEADD,		// タイムアップエフェクト
		TIMESUB,		// タイムダウンエフェクト
		WOOD,			// 属性木
		FIRE,			// 属性炎
		WATER,			// 属性水
		EARTH,			// 属性土
	}

	/// <summary>
	/// 属性
	/// </summary>
	public enum ELEMENT
	{
		/// <summary>
		/// The order matches FIELDELEMENT pairs: FIELDELEMENT value / 2 gives the ELEMENT value for
		/// the first eight.
		/// </summary>
		WOOD = 0,		// 属性木
		FIRE,			// 属性火
		WATER,			// 属性水
		EARTH,			// 属性土
		NONE,			// 属性なし
		/// <summary>
		/// NULL marks an invalid value, apart from NONE, which marks an empty element.
		/// </summary>
		NULL,			// 属性無効
	}

	/// <summary>
	/// 敵の強さ
	/// </summary>
	public enum ENEMYLEVEL
	{
		NORMAL = 0,		// 通常
		LARGE,			// 大きい
	}

	/// <summary>
	/// 敵の種類
	/// </summary>
	public enum ENEMYTYPE
	{
		MISUMI = 0,		// ミスミ
		SUFIA,			// スフィア
		TETORA,			// テトラ
		NONE,			// なし
	}

	/// <summary>
	/// フィールドテクスチャ属性
	/// </summary>
	public enum FIELDELEMENT
	{
		WOOD1 = 0,		// 属性木1
		WOOD2,			// 属性木2
		FIRE1,			// 属性火1
		FIRE2,			// 属性火2
		WATER1,			// 属性水1
		WATER2,			// 属性水2
		EARTH1,			// 属性土1
		EARTH2,			// 属性土2
		NONE,			// 属性無し
		/// <summary>
		/// UpdateElement returns NULL to mean no change, since NONE is a real result meaning a
		/// cleared panel.
		/// </summary>
		NULL,			// 属性無効
	}
}

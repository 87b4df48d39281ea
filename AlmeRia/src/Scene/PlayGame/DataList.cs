/*
 * Holds the play scene's shared data as statics: the Game and GraphicsDevice set by Initialize,
 * per-type field object tables (model asset per type and element, model scale, collision scale), a
 * clear-time bonus table, a timed enemy spawn table and four character model holders. The arrays
 * are static readonly and built at type initialization; readonly stops the arrays from being
 * replaced, but their struct elements can still be written through the array. Each character
 * holder is one static instance whose Model fields stay null until its Load(ContentManager) runs
 * and go back to null after Unload, so readers must come after Load.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

#region ゲーム内共通データ

namespace AlmeRia.Scene.PlayGame
{
    /// <summary>
    /// 各データをまとめたクラス
    /// staticで作成し、All共通データやヘッダーファイルの役割を果たす
    /// </summary>
    class DataList
    {
		/// <summary>
		/// Static, so every caller and every DataList instance share this one reference; it stays
		/// null until Initialize has run on some instance.
		/// </summary>
		public static Microsoft.Xna.Framework.Game Game;
		/// <summary>
		/// Set in the same call as Game and read as DataList.GraphicsDevice, so any code that uses
		/// it must run after Initialize.
		/// </summary>
		public static Microsoft.Xna.Framework.Graphics.GraphicsDevice GraphicsDevice;
		
		//--------------------------
		// Initialize
		//--------------------------
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="game">ゲーム</param>
		/// <param name="device">グラフィックデバイス</param>
		public void Initialize(Microsoft.Xna.Framework.Game game, GraphicsDevice device)
		{
			// Initialize is an instance method but writes only static fields, so calling it on any
			// new DataList() is enough. A later call replaces both references for every reader.
			Game = game;
			// No null check is made, so passing null leaves GraphicsDevice null for all readers.
			GraphicsDevice = device;
		}


		#region  --- 構造体 ---

		/// <summary>
		/// フィールドオブジェクトの初期化構造体
		/// </summary>
		public struct FldObjInit
		{
			/// <summary>
			/// In FldObjInitList the type and element held here pick one row. Ten types (バケツ, 結晶,
			/// 骨, ホタル, 岩, 気球, キノコ, 鉱石, 小さい植物, 灯台) are listed with all five ELEMENT values and the
			/// other forty with NONE only, which gives ninety rows.
			/// </summary>
			public FldObjData data;		// データ
			/// <summary>
			/// Content asset name, used as written and without an extension. Rows can share a name:
			/// バケツ with NONE, WOOD and FIRE all use baketu_are, and WATER and EARTH use baketu_hei.
			/// </summary>
			public string path;			// モデルの場所

			/// <summary>
			/// Plain field copy. The default struct value instead leaves data at its default and
			/// path null.
			/// </summary>
			public FldObjInit(FldObjData data, string path)
			{
				this.data = data;
				this.path = path;
			}
		}

		/// <summary>
		/// フィールドオブジェクトのスケール構造体
		/// </summary>
		public struct FldObjScale
		{
			/// <summary>
			/// Lookup key: each type appears at most once in each table built from this struct.
			/// FldObjCollisionScaleList has one row for each of the fifty types that appear in
			/// FldObjInitList.
			/// </summary>
			public FLDOBJTYPE type;		// 種類
			/// <summary>
			/// What the value means depends on the table that holds it. For example, 氷１ and 氷２
			/// share the ice/ice model but get model scales 1.2 and 0.8 in FldObjModelScaleList and
			/// collision values 28 and 20 in FldObjCollisionScaleList.
			/// </summary>
			public float scale;			// スケール

			/// <summary>
			/// FldObjModelScaleList holds 41 rows and has none for 骨, ホタル, 風車, イソギンチャク, 木箱, 鯉のぼり,
			/// 蔦, 氷柱 or 積み石, so a search of it for those types finds nothing.
			/// </summary>
			public FldObjScale(FLDOBJTYPE type, float scale)
			{
				this.type = type;
				this.scale = scale;
			}
		};

		/// <summary>
		/// タイムボーナステーブル構造体
		/// </summary>
		public struct TimeBonusTable
		{
			/// <summary>
			/// TimeTable's thirteen rows rise from 3:01 to 6:01. new TimeSpan(0,3,1) is 0 hours, 3
			/// minutes and 1 second, i.e. 181 seconds, and (0,5,51) is 351 seconds.
			/// </summary>
			public TimeSpan time;	// このタイムを超えたら入る
			/// <summary>
			/// Scores climb slowly up to five minutes and steeply after: 4:46 gives 750, 5:01 gives
			/// 1130 and 5:51 gives 8500, while the last row at 6:01 adds only 500 to reach 9000.
			/// </summary>
			public int score;		// これだけのスコアがもらえる

			/// <summary>
			/// A default TimeBonusTable has a zero TimeSpan and a zero score.
			/// </summary>
			public TimeBonusTable(TimeSpan t, int s) 
			{
				time = t;
				score = s;
			}
		};

		/// <summary>
		/// 敵生成テーブル構造体
		/// </summary>
		public struct EnemyGenerateTable
		{
			/// <summary>
			/// EnemyGenTable has ten rows in rising time order, from 0:30 to 4:00. For example, new
			/// TimeSpan(0,1,10) is 70 seconds.
			/// </summary>
			public TimeSpan time;		// このタイムを超えたら生成
			/// <summary>
			/// Across the rows the normal count runs 3, 4, 4, 4, 4, 5, 6, 5, 4, 3, peaking at 6 in
			/// the 2:30 row and falling as the large count rises.
			/// </summary>
			public int normal;			// 通常敵の生成数
			/// <summary>
			/// The large count is 0 until the 1:10 row and then climbs to 6 by 4:00. Both counts
			/// together run 3, 4, 5, 6, 7, 8, 9 and then hold at 9 for the last four rows; the 3:00
			/// row, for example, gives 5 + 4.
			/// </summary>
			public int large;			// 特化敵の生成数

			/// <summary>
			/// Arguments are time, normal count and large count in that order. Swapping the last
			/// two in a row would swap which enemy kind gets which count.
			/// </summary>
			public EnemyGenerateTable(TimeSpan t, int n, int l)
			{
				time = t;
				normal = n;
				large = l;
			}
		};

		#endregion


		#region  --- フィールドオブジェクトデータ ---

		/// <summary>
		/// フィールドオブジェクトの初期化テーブル
		/// </summary>
		public static readonly FldObjInit[] FldObjInitList = {
			new FldObjInit(new FldObjData(FLDOBJTYPE.バケツ, ELEMENT.NONE), "Model/Object/baketu/baketu_are"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.バケツ, ELEMENT.WOOD), "Model/Object/baketu/baketu_are"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.バケツ, ELEMENT.FIRE), "Model/Object/baketu/baketu_are"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.バケツ, ELEMENT.WATER), "Model/Object/baketu/baketu_hei"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.バケツ, ELEMENT.EARTH), "Model/Object/baketu/baketu_hei"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.ローソク, ELEMENT.NONE), "Model/Object/candole/candole"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.結晶, ELEMENT.NONE), "Model/Object/crystal/crystal_mori"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.結晶, ELEMENT.WOOD), "Model/Object/crystal/crystal_mori"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.結晶, ELEMENT.FIRE), "Model/Object/crystal/crystal_mori"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.結晶, ELEMENT.WATER), "Model/Object/crystal/crystal_yuki"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.結晶, ELEMENT.EARTH), "Model/Object/crystal/crystal_mori"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.水晶, ELEMENT.NONE), "Model/Object/crystalball/crystalball"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.フルーツ, ELEMENT.NONE), "Model/Object/fluit/fluit"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.花, ELEMENT.NONE), "Model/Object/hana/flower"),
			
			new FldObjInit(new FldObjData(FLDOBJTYPE.骨, ELEMENT.NONE), "Model/Object/hone/born_siro"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.骨, ELEMENT.WOOD), "Model/Object/hone/born_m"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.骨, ELEMENT.FIRE), "Model/Object/hone/born_s"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.骨, ELEMENT.WATER), "Model/Object/hone/born_y"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.骨, ELEMENT.EARTH), "Model/Object/hone/born_h"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.ホタル, ELEMENT.NONE), "Model/Object/hotal/hotaru_01"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.ホタル, ELEMENT.WOOD), "Model/Object/hotal/hotaru_02"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.ホタル, ELEMENT.FIRE), "Model/Object/hotal/hotaru_01"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.ホタル, ELEMENT.WATER), "Model/Object/hotal/hotaru_02"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.ホタル, ELEMENT.EARTH), "Model/Object/hotal/hotaru_01"),
			
			new FldObjInit(new FldObjData(FLDOBJTYPE.間欠泉, ELEMENT.NONE), "Model/Object/hunsui/hunsui"),
			
			new FldObjInit(new FldObjData(FLDOBJTYPE.風車, ELEMENT.NONE), "Model/Object/huusya/huusya"),
			
			new FldObjInit(new FldObjData(FLDOBJTYPE.池, ELEMENT.NONE), "Model/Object/ike/ike"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.イソギンチャク, ELEMENT.NONE), "Model/Object/isogintyaku/isogintyaku"),
			
			new FldObjInit(new FldObjData(FLDOBJTYPE.岩, ELEMENT.NONE), "Model/Object/iwa/rock_hei"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.岩, ELEMENT.WOOD), "Model/Object/iwa/rock_mori"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.岩, ELEMENT.FIRE), "Model/Object/iwa/rock_are"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.岩, ELEMENT.WATER), "Model/Object/iwa/rock_yuki"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.岩, ELEMENT.EARTH), "Model/Object/iwa/rock_hei"),
			
			new FldObjInit(new FldObjData(FLDOBJTYPE.針葉樹, ELEMENT.NONE), "Model/Object/juhyou/juhyou"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.かまくら, ELEMENT.NONE), "Model/Object/kamakura/kamakura"),
			
			new FldObjInit(new FldObjData(FLDOBJTYPE.枯れ木, ELEMENT.NONE), "Model/Object/kareki/kareki"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.火山, ELEMENT.NONE), "Model/Object/kazan/kazan"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.木箱, ELEMENT.NONE), "Model/Object/kibako/woodbox"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.気球, ELEMENT.NONE), "Model/Object/kikyuu/balloon_m"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.気球, ELEMENT.WOOD), "Model/Object/kikyuu/balloon_m"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.気球, ELEMENT.FIRE), "Model/Object/kikyuu/balloon_m"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.気球, ELEMENT.WATER), "Model/Object/kikyuu/balloon_h"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.気球, ELEMENT.EARTH), "Model/Object/kikyuu/balloon_h"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.キノコ, ELEMENT.NONE), "Model/Object/kinoko/kinoko_h"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.キノコ, ELEMENT.WOOD), "Model/Object/kinoko/kinoko_h"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.キノコ, ELEMENT.FIRE), "Model/Object/kinoko/kinoko_h"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.キノコ, ELEMENT.WATER), "Model/Object/kinoko/kinoko_m"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.キノコ, ELEMENT.EARTH), "Model/Object/kinoko/kinoko_m"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.鯉のぼり, ELEMENT.NONE), "Model/Object/koinobori/koinobori"),
			
			new FldObjInit(new FldObjData(FLDOBJTYPE.鉱石, ELEMENT.NONE), "Model/Object/kouseki/kouseki_hei"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.鉱石, ELEMENT.WOOD), "Model/Object/kouseki/kouseki_mori"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.鉱石, ELEMENT.FIRE), "Model/Object/kouseki/kouseki_are"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.鉱石, ELEMENT.WATER), "Model/Object/kouseki/kouseki_yuki"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.鉱石, ELEMENT.EARTH), "Model/Object/kouseki/kouseki_hei"),
			
			new FldObjInit(new FldObjData(FLDOBJTYPE.ランプ, ELEMENT.NONE), "Model/Object/lamp/lamp2"),
			
			new FldObjInit(new FldObjData(FLDOBJTYPE.小さい植物, ELEMENT.NONE), "Model/Object/leaf/leaf_hei_01"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.小さい植物, ELEMENT.WOOD), "Model/Object/leaf/leaf_mori_01"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.小さい植物, ELEMENT.FIRE), "Model/Object/leaf/leaf_are_01"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.小さい植物, ELEMENT.WATER), "Model/Object/leaf/leaf_yuki_01"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.小さい植物, ELEMENT.EARTH), "Model/Object/leaf/leaf_hei_01"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.湧き水, ELEMENT.NONE), "Model/Object/mizu/mizu"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.沼, ELEMENT.NONE), "Model/Object/numa/numa"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.オアシス, ELEMENT.NONE), "Model/Object/oasis/oasis"),
										  	   
			new FldObjInit(new FldObjData(FLDOBJTYPE.モザイペンギン, ELEMENT.NONE), "Model/Object/penguin/pengin"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.ピラミッド, ELEMENT.NONE), "Model/Object/piramiddo/piramiddo"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.モザイらくだ, ELEMENT.NONE), "Model/Object/rakuda/rakuda"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.リース, ELEMENT.NONE), "Model/Object/riisu/ri-su"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.サボテン, ELEMENT.NONE), "Model/Object/saboten/saboten"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.祭壇, ELEMENT.NONE), "Model/Object/saidan/saidan"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.珊瑚, ELEMENT.NONE), "Model/Object/sango/sanngo"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.石像, ELEMENT.NONE), "Model/Object/sekihi/stonemonument"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.モザイ鹿, ELEMENT.NONE), "Model/Object/sika/sika"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.モザイ四角, ELEMENT.NONE), "Model/Object/sikaku/mozai"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.透明水槽, ELEMENT.NONE), "Model/Object/suikyuu/suikyuu"),
			
			new FldObjInit(new FldObjData(FLDOBJTYPE.太陽, ELEMENT.NONE), "Model/Object/sun/sun"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.たき火, ELEMENT.NONE), "Model/Object/takibi/takibi"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.灯台, ELEMENT.NONE), "Model/Object/toudai/toudai_mori"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.灯台, ELEMENT.WOOD), "Model/Object/toudai/toudai_mori"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.灯台, ELEMENT.FIRE), "Model/Object/toudai/toudai_mori"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.灯台, ELEMENT.WATER), "Model/Object/toudai/toudai_yuki"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.灯台, ELEMENT.EARTH), "Model/Object/toudai/toudai_yuki"),
			
			new FldObjInit(new FldObjData(FLDOBJTYPE.蔦, ELEMENT.NONE), "Model/Object/tree/tree"),
			
			new FldObjInit(new FldObjData(FLDOBJTYPE.氷柱, ELEMENT.NONE), "Model/Object/tsurara/tsurara"),
			
			new FldObjInit(new FldObjData(FLDOBJTYPE.壺, ELEMENT.NONE), "Model/Object/tubo/tubo"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.積み石, ELEMENT.NONE), "Model/Object/tumiisi/tumiisi"),
			
			new FldObjInit(new FldObjData(FLDOBJTYPE.浮島, ELEMENT.NONE), "Model/Object/ukishima/ukishima"),
			
			new FldObjInit(new FldObjData(FLDOBJTYPE.モザイうさぎ, ELEMENT.NONE), "Model/Object/usagi/usagi"),
			
			new FldObjInit(new FldObjData(FLDOBJTYPE.雪だるま, ELEMENT.NONE), "Model/Object/yukidaruma/snowman"),

			new FldObjInit(new FldObjData(FLDOBJTYPE.氷１, ELEMENT.NONE), "Model/Object/ice/ice"),
			new FldObjInit(new FldObjData(FLDOBJTYPE.氷２, ELEMENT.NONE), "Model/Object/ice/ice"),
				  
		};

		/// <summary>
		/// フィールドオブジェクトのモデルサイズを調整するためのテーブル
		/// </summary>
		public static readonly FldObjScale[] FldObjModelScaleList = {

			new FldObjScale(FLDOBJTYPE.バケツ, 1.2f),
			new FldObjScale(FLDOBJTYPE.ローソク, 1.5f),
			new FldObjScale(FLDOBJTYPE.結晶, 1.4f),
			new FldObjScale(FLDOBJTYPE.水晶, 2.3f),
			  new FldObjScale(FLDOBJTYPE.フルーツ, 1.7f),
			  new FldObjScale(FLDOBJTYPE.花, 1.6f),
			new FldObjScale(FLDOBJTYPE.間欠泉, 2.0f),
			new FldObjScale(FLDOBJTYPE.池, 1.7f),
			new FldObjScale(FLDOBJTYPE.沼, 2.0f),
			  new FldObjScale(FLDOBJTYPE.岩, 2.0f),
			  new FldObjScale(FLDOBJTYPE.針葉樹, 1.3f),
			  new FldObjScale(FLDOBJTYPE.かまくら, 1.5f),
			  new FldObjScale(FLDOBJTYPE.枯れ木, 1.3f),
			  new FldObjScale(FLDOBJTYPE.火山, 2.0f),
			new FldObjScale(FLDOBJTYPE.気球, 3.5f),
			new FldObjScale(FLDOBJTYPE.キノコ, 2.1f),
			new FldObjScale(FLDOBJTYPE.鉱石, 33.0f),
			new FldObjScale(FLDOBJTYPE.ランプ, 1.2f),
			new FldObjScale(FLDOBJTYPE.小さい植物, 0.7f),
			new FldObjScale(FLDOBJTYPE.湧き水, 2.0f),
			new FldObjScale(FLDOBJTYPE.オアシス, 1.2f),

			new FldObjScale(FLDOBJTYPE.モザイ四角, 2.4f),

			new FldObjScale(FLDOBJTYPE.モザイペンギン, 0.5f),
			new FldObjScale(FLDOBJTYPE.モザイらくだ, 0.8f),
			new FldObjScale(FLDOBJTYPE.モザイ鹿, 0.8f),
			new FldObjScale(FLDOBJTYPE.モザイうさぎ, 1.6f),

			new FldObjScale(FLDOBJTYPE.ピラミッド, 3.1f),
			new FldObjScale(FLDOBJTYPE.リース, 1.3f),
			new FldObjScale(FLDOBJTYPE.サボテン, 2.5f),
				 new FldObjScale(FLDOBJTYPE.祭壇, 2.6f),
				 new FldObjScale(FLDOBJTYPE.珊瑚, 0.8f),
				 new FldObjScale(FLDOBJTYPE.石像, 1.8f),
			
				new FldObjScale(FLDOBJTYPE.透明水槽, 1.4f),
				new FldObjScale(FLDOBJTYPE.太陽, 3.0f),
				new FldObjScale(FLDOBJTYPE.たき火, 2.5f),
				new FldObjScale(FLDOBJTYPE.灯台, 2.0f),
				new FldObjScale(FLDOBJTYPE.壺, 0.6f),
			  new FldObjScale(FLDOBJTYPE.浮島, 2.5f),
			  new FldObjScale(FLDOBJTYPE.雪だるま, 1.6f),
			  new FldObjScale(FLDOBJTYPE.氷１, 1.2f),
			  new FldObjScale(FLDOBJTYPE.氷２, 0.8f),
		};

		/// <summary>
		/// フィールドオブジェクトのコリジョンサイズを調整するためのテーブル
		/// </summary>
		public static readonly FldObjScale[] FldObjCollisionScaleList = {

			new FldObjScale(FLDOBJTYPE.バケツ, 15.0f),
			new FldObjScale(FLDOBJTYPE.ローソク, 15.0f),
			new FldObjScale(FLDOBJTYPE.結晶, 25.0f),
			new FldObjScale(FLDOBJTYPE.水晶, 25.0f),
			  new FldObjScale(FLDOBJTYPE.フルーツ, 25.0f),
			  new FldObjScale(FLDOBJTYPE.花, 25.0f),
			  new FldObjScale(FLDOBJTYPE.骨, 30.0f),
			  new FldObjScale(FLDOBJTYPE.ホタル, 25.0f),
			new FldObjScale(FLDOBJTYPE.間欠泉, 20.0f),
			new FldObjScale(FLDOBJTYPE.風車, 25.0f),
			new FldObjScale(FLDOBJTYPE.池, 75.0f),
			new FldObjScale(FLDOBJTYPE.イソギンチャク, 30.0f),
			  new FldObjScale(FLDOBJTYPE.岩, 35.0f),
			  new FldObjScale(FLDOBJTYPE.針葉樹, 25.0f),
			  new FldObjScale(FLDOBJTYPE.かまくら, 45.0f),
			  new FldObjScale(FLDOBJTYPE.枯れ木, 25.0f),
			  new FldObjScale(FLDOBJTYPE.火山, 62.0f),
			new FldObjScale(FLDOBJTYPE.木箱, 30.0f),
			new FldObjScale(FLDOBJTYPE.気球, 20.0f),
			new FldObjScale(FLDOBJTYPE.キノコ, 30.0f),
			new FldObjScale(FLDOBJTYPE.鯉のぼり, 15.0f),
			new FldObjScale(FLDOBJTYPE.鉱石, 23.0f),
			new FldObjScale(FLDOBJTYPE.ランプ, 20.0f),
			new FldObjScale(FLDOBJTYPE.小さい植物, 18.0f),
			new FldObjScale(FLDOBJTYPE.湧き水, 45.0f),
			new FldObjScale(FLDOBJTYPE.沼, 75.0f),
			new FldObjScale(FLDOBJTYPE.オアシス, 50.0f),

			new FldObjScale(FLDOBJTYPE.モザイペンギン, 30.0f),

			new FldObjScale(FLDOBJTYPE.ピラミッド, 72.0f),
			new FldObjScale(FLDOBJTYPE.モザイらくだ, 30.0f),
			new FldObjScale(FLDOBJTYPE.リース, 30.0f),
			new FldObjScale(FLDOBJTYPE.サボテン, 38.0f),
				 new FldObjScale(FLDOBJTYPE.祭壇, 63.0f),
				 new FldObjScale(FLDOBJTYPE.珊瑚, 30.0f),
				 new FldObjScale(FLDOBJTYPE.石像, 35.0f),
				
				new FldObjScale(FLDOBJTYPE.モザイ鹿, 30.0f),
				new FldObjScale(FLDOBJTYPE.モザイ四角, 45.0f),

				new FldObjScale(FLDOBJTYPE.透明水槽, 28.0f),
				new FldObjScale(FLDOBJTYPE.太陽, 25.0f),
				new FldObjScale(FLDOBJTYPE.たき火, 36.0f),
				new FldObjScale(FLDOBJTYPE.灯台, 23.0f),
				new FldObjScale(FLDOBJTYPE.蔦, 25.0f),
				new FldObjScale(FLDOBJTYPE.氷柱, 35.0f),
				  new FldObjScale(FLDOBJTYPE.壺, 22.0f),
				  new FldObjScale(FLDOBJTYPE.積み石, 25.0f),
				  new FldObjScale(FLDOBJTYPE.浮島, 30.0f),

				  new FldObjScale(FLDOBJTYPE.モザイうさぎ, 40.0f),

				  new FldObjScale(FLDOBJTYPE.雪だるま, 30.0f),
				  new FldObjScale(FLDOBJTYPE.氷１, 28.0f),
				  new FldObjScale(FLDOBJTYPE.氷２, 20.0f),
		};

		#endregion


		#region  --- スコア管理用データ ---

		/// <summary>
		/// クリアタイムにおけるボーナススコアテーブル
		/// </summary>
		public static readonly TimeBonusTable[] TimeTable = {
			new TimeBonusTable(new TimeSpan(0,3, 1),  100),
			new TimeBonusTable(new TimeSpan(0,3,31),  150),
			new TimeBonusTable(new TimeSpan(0,4, 1),  220),
			new TimeBonusTable(new TimeSpan(0,4,16),  340),
			new TimeBonusTable(new TimeSpan(0,4,31),  500),
			new TimeBonusTable(new TimeSpan(0,4,46),  750),

			new TimeBonusTable(new TimeSpan(0,5, 1), 1130),
			new TimeBonusTable(new TimeSpan(0,5,11), 1700),
			new TimeBonusTable(new TimeSpan(0,5,21), 2540),
			new TimeBonusTable(new TimeSpan(0,5,31), 3800),
			new TimeBonusTable(new TimeSpan(0,5,41), 5700),
			new TimeBonusTable(new TimeSpan(0,5,51), 8500),

			new TimeBonusTable(new TimeSpan(0,6, 1), 9000),
		};

		#endregion


		#region  --- 登場データ ---

		/// <summary>
		/// 敵キャラクタの時間と登場数の相関テーブル
		/// </summary>
		public static readonly EnemyGenerateTable[] EnemyGenTable = {
			new EnemyGenerateTable(new TimeSpan(0,0,30),  3,  0),
			new EnemyGenerateTable(new TimeSpan(0,1, 0),  4,  0),
			new EnemyGenerateTable(new TimeSpan(0,1,10),  4,  1),
			new EnemyGenerateTable(new TimeSpan(0,1,20),  4,  2),
			new EnemyGenerateTable(new TimeSpan(0,1,30),  4,  3),
			new EnemyGenerateTable(new TimeSpan(0,2, 0),  5,  3),
			new EnemyGenerateTable(new TimeSpan(0,2,30),  6,  3),
			new EnemyGenerateTable(new TimeSpan(0,3, 0),  5,  4),
			new EnemyGenerateTable(new TimeSpan(0,3,30),  4,  5),
			new EnemyGenerateTable(new TimeSpan(0,4, 0),  3,  6),
		};

		#endregion


		#region  --- キャラクタデータ ---

		/// <summary>
		/// Holds one character's body model and three motion models. The class exposes it through
		/// the static MisumiData instance, whose Model fields are null until Load.
		/// </summary>
		public class MisumiDatabase
		{
			/// <summary>
			/// The asset names are private constants, so this is the only place to change which
			/// files load.
			/// </summary>
			private const string MODELFILE_BODY		= "Model/Chara/misumi/misumi_body";
			private const string MODELFILE_WAIT		= "Model/Chara/misumi/misumi_wait";
			private const string MODELFILE_RUN		= "Model/Chara/misumi/misumi_run";
			private const string MODELFILE_DAMAGE	= "Model/Chara/misumi/misumi_damage";

			/// <summary>
			/// Loaded from its own asset, separate from the motion models.
			/// </summary>
			public Model		DATABODY;			// モデル本体情報

			/// <summary>
			/// Readonly instance strings rather than const, so they are read through an instance
			/// such as DataList.MisumiData.MOTIONRUN and cannot change after construction.
			/// </summary>
			public readonly string	MOTIONWAIT		= "wait";			// 待機モーション
			public readonly string	MOTIONRUN		= "run";			// 走るモーション
			public readonly string	MOTIONDAMAGE	= "damage";			// ダメージモーション

			/// <summary>
			/// Null before Load and again after Unload.
			/// </summary>
			public Model		DATAWAIT;			// 待機データ
			public Model		DATARUN;			// 走るデータ
			public Model		DATADAMAGE;			// ダメージデータ

			/// <summary>
			/// データの読み込み
			/// </summary>
			/// <param name="content">コンテント管理クラス</param>
			public void Load(ContentManager content)
			{
				// Loads run in field order. If ContentManager.Load throws for one asset, fields
				// assigned before it keep their new models and later ones keep their earlier
				// values. ContentManager caches by asset name, so a second Load through the same
				// manager gets the cached models.
				DATABODY   = content.Load<Model>(MODELFILE_BODY);
				DATAWAIT   = content.Load<Model>(MODELFILE_WAIT);
				DATARUN    = content.Load<Model>(MODELFILE_RUN);
				DATADAMAGE = content.Load<Model>(MODELFILE_DAMAGE);
			}

			/// <summary>
			/// 読み込んだデータの削除
			/// </summary>
			public void Unload()
			{
				// This only drops the holder's references. The ContentManager that loaded the
				// models keeps them cached until its own Unload is called.
				DATABODY   = null;
				DATAWAIT   = null;
				DATARUN    = null;
				DATADAMAGE = null;
			}

		}

		/// <summary>
		/// Same pattern as MisumiDatabase with walk and attack motions added, six models in all,
		/// exposed through the static SufiaData.
		/// </summary>
		public class SufiaDatabase
		{
			/// <summary>
			/// All six paths sit under Model/Chara/sufia and differ only in their suffix.
			/// </summary>
			private const string MODELFILE_BODY		= "Model/Chara/sufia/sufia_body";
			private const string MODELFILE_WAIT		= "Model/Chara/sufia/sufia_wait";
			private const string MODELFILE_WALK		= "Model/Chara/sufia/sufia_walk";
			private const string MODELFILE_RUN		= "Model/Chara/sufia/sufia_run";
			private const string MODELFILE_ATTACK	= "Model/Chara/sufia/sufia_attack";
			private const string MODELFILE_DAMAGE	= "Model/Chara/sufia/sufia_damage";

			public Model		DATABODY;			// モデル本体情報

			/// <summary>
			/// Five motion names, one for each motion model field below. The body model has no
			/// name.
			/// </summary>
			public readonly string	MOTIONWAIT		= "wait";			// 待機モーション
			public readonly string	MOTIONWALK		= "walk";			// 歩くモーション
			public readonly string	MOTIONRUN		= "run";			// 走るモーション
			public readonly string	MOTIONATTACK	= "attack";			// 攻撃モーション
			public readonly string	MOTIONDAMAGE	= "damage";			// ダメージモーション

			public Model		DATAWAIT;			// 待機データ
			public Model		DATAWALK;			// 歩くデータ
			public Model		DATARUN;			// 走るデータ
			public Model		DATAATTACK;			// 攻撃データ
			public Model		DATADAMAGE;			// ダメージデータ

			/// <summary>
			/// データの読み込み
			/// </summary>
			/// <param name="content">コンテント管理クラス</param>
			public void Load(ContentManager content)
			{
				// Six loads in declaration order. A failure partway leaves the fields split
				// between new and earlier values, as in MisumiDatabase.Load.
				DATABODY   = content.Load<Model>(MODELFILE_BODY);
				DATAWAIT   = content.Load<Model>(MODELFILE_WAIT);
				DATAWALK   = content.Load<Model>(MODELFILE_WALK);
				DATARUN    = content.Load<Model>(MODELFILE_RUN);
				DATAATTACK = content.Load<Model>(MODELFILE_ATTACK);
				DATADAMAGE = content.Load<Model>(MODELFILE_DAMAGE);
			}

			/// <summary>
			/// 読み込んだデータの削除
			/// </summary>
			public void Unload()
			{
				// Mirrors Load field by field. A model added to Load needs a matching line here,
				// or it keeps its reference after Unload.
				DATABODY   = null;
				DATAWAIT   = null;
				DATAWALK   = null;
				DATARUN    = null;
				DATAATTACK = null;
				DATADAMAGE = null;
			}
		}

		/// <summary>
		/// Four motions (wait, walk, attack and damage) with no run, so TetoraData has no DATARUN
		/// or MOTIONRUN field.
		/// </summary>
		public class TetoraDatabase
		{
			/// <summary>
			/// All five assets must exist under Model/Chara/tetora for Load to finish.
			/// </summary>
			private const string MODELFILE_BODY		= "Model/Chara/tetora/tetora_body";
			private const string MODELFILE_WAIT		= "Model/Chara/tetora/tetora_wait";
			private const string MODELFILE_WALK		= "Model/Chara/tetora/tetora_walk";
			private const string MODELFILE_ATTACK	= "Model/Chara/tetora/tetora_attack";
			private const string MODELFILE_DAMAGE	= "Model/Chara/tetora/tetora_damage";

			public Model		DATABODY;			// モデル本体情報

			public readonly string	MOTIONWAIT		= "wait";			// 待機モーション
			public readonly string	MOTIONWALK		= "walk";			// 歩くモーション
			public readonly string	MOTIONATTACK	= "attack";			// 攻撃モーション
			public readonly string	MOTIONDAMAGE	= "damage";			// ダメージモーション

			public Model		DATAWAIT;			// 待機データ
			public Model		DATAWALK;			// 歩くデータ
			public Model		DATAATTACK;			// 攻撃データ
			public Model		DATADAMAGE;			// ダメージデータ

			/// <summary>
			/// データの読み込み
			/// </summary>
			/// <param name="content">コンテント管理クラス</param>
			public void Load(ContentManager content)
			{
				// The body loads first, then the motions in declaration order.
				DATABODY   = content.Load<Model>(MODELFILE_BODY);
				DATAWAIT   = content.Load<Model>(MODELFILE_WAIT);
				DATAWALK   = content.Load<Model>(MODELFILE_WALK);
				DATAATTACK = content.Load<Model>(MODELFILE_ATTACK);
				DATADAMAGE = content.Load<Model>(MODELFILE_DAMAGE);
			}

			/// <summary>
			/// 読み込んだデータの削除
			/// </summary>
			public void Unload()
			{
				// Clears the same five fields that Load sets.
				DATABODY   = null;
				DATAWAIT   = null;
				DATAWALK   = null;
				DATAATTACK = null;
				DATADAMAGE = null;
			}
		}

		/// <summary>
		/// Body plus eight motion models, exposed through the static PlayerData.
		/// </summary>
		public class PlayerDatabase
		{
			private const string MODELFILE_BODY		= "Model/Chara/player/player_body";
			/// <summary>
			/// The wait motion loads player_stay and the idle motion loads player_stay_l, so these
			/// two motion names do not match their file names.
			/// </summary>
			private const string MODELFILE_WAIT		= "Model/Chara/player/player_stay";
			private const string MODELFILE_IDLE		= "Model/Chara/player/player_stay_l";
			private const string MODELFILE_WALK		= "Model/Chara/player/player_walk";
			private const string MODELFILE_RUN		= "Model/Chara/player/player_run";
			private const string MODELFILE_TRAP		= "Model/Chara/player/player_trap";
			private const string MODELFILE_ATTACK	= "Model/Chara/player/player_attack";
			private const string MODELFILE_DAMAGE	= "Model/Chara/player/player_damage";
			private const string MODELFILE_DIE		= "Model/Chara/player/player_die";

			public Model		DATABODY;			// モデル本体情報

			/// <summary>
			/// MOTIONIDLE is separate from MOTIONWAIT and pairs with DATAIDLE, which loads
			/// player_stay_l.
			/// </summary>
			public readonly string	MOTIONWAIT		= "wait";			// 待機モーション
			public readonly string	MOTIONIDLE		= "idle";			// 待機モーションItem
			public readonly string	MOTIONWALK		= "walk";			// 歩くモーション
			public readonly string	MOTIONRUN		= "run";			// 走るモーション
			public readonly string	MOTIONTRAP		= "trap";			// トラップ設置モーション
			public readonly string	MOTIONATTACK	= "attack";			// 攻撃モーション
			public readonly string	MOTIONDAMAGE	= "damage";			// ダメージモーション
			public readonly string	MOTIONDIE		= "die";			// 死亡モーション

			public Model		DATAWAIT;			// 待機データ
			public Model		DATAIDLE;			// 待機アイテムデータ
			public Model		DATAWALK;			// 歩くデータ
			public Model		DATARUN;			// 走るデータ
			public Model		DATATRAP;			// 設置モーションデータ
			public Model		DATAATTACK;			// 攻撃データ
			public Model		DATADAMAGE;			// ダメージデータ
			public Model		DATADIE;			// 死亡データ

			/// <summary>
			/// データの読み込み
			/// </summary>
			/// <param name="content">コンテント管理クラス</param>
			public void Load(ContentManager content)
			{
				// Nine loads in declaration order. Load finishes only if all nine assets exist.
				DATABODY   = content.Load<Model>(MODELFILE_BODY);
				DATAWAIT   = content.Load<Model>(MODELFILE_WAIT);
				DATAIDLE   = content.Load<Model>(MODELFILE_IDLE);
				DATAWALK   = content.Load<Model>(MODELFILE_WALK);
				DATARUN    = content.Load<Model>(MODELFILE_RUN);
				DATATRAP   = content.Load<Model>(MODELFILE_TRAP);
				DATAATTACK = content.Load<Model>(MODELFILE_ATTACK);
				DATADAMAGE = content.Load<Model>(MODELFILE_DAMAGE);
				DATADIE    = content.Load<Model>(MODELFILE_DIE);
			}

			/// <summary>
			/// 読み込んだデータの削除
			/// </summary>
			public void Unload()
			{
				// Clears all nine fields set by Load, so reading any of them afterwards yields
				// null until Load runs again.
				DATABODY   = null;
				DATAWAIT   = null;
				DATAIDLE   = null;
				DATAWALK   = null;
				DATARUN    = null;
				DATATRAP   = null;
				DATAATTACK = null;
				DATADAMAGE = null;
				DATADIE    = null;
			}
		}

		/// <summary>
		/// ミスミのデータ
		/// </summary>
		public static MisumiDatabase MisumiData = new MisumiDatabase();

		/// <summary>
		/// スーフィアのデータ
		/// </summary>
		public static SufiaDatabase SufiaData = new SufiaDatabase();

		/// <summary>
		/// テトラのデータ
		/// </summary>
		public static TetoraDatabase TetoraData = new TetoraDatabase();

		/// <summary>
		/// プレイヤーのデータ
		/// </summary>
		public static PlayerDatabase PlayerData = new PlayerDatabase();

		#endregion


    }
}

#endregion

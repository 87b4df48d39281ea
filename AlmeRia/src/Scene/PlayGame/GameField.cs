/*
 * Keeps a 5 by 5 grid of floor panels, each with a 3D model whose texture shows an element and a
 * level, plus counts of how often each element was set on it. SetObject turns a plane position
 * into a cell, updates that cell's counts and texture, and arms a deferred check. Update waits
 * until no panel is still blending textures, then re-judges the levels of that cell and its four
 * orthogonal neighbours. Every texture change is copied into the shared GameMap. Appear, change
 * and level-up counts build up until CheckChangeWorldCount reads and clears them.
 */
using System;
using System.Linq;
using AlmeRia.Utility;
using AlmeRia.Utility.Model3D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace AlmeRia.Scene.PlayGame
{
	/// <summary>
	/// ゲーム中フィールド
	/// </summary>
	internal class GameField : IGameObject
	{
		/// <summary>
		/// フィールド用モデル
		/// </summary>
		private struct FldMdl
		{
			/// <summary>
			/// FldMdl is a struct kept in jagged arrays, so its methods and fields are changed
			/// through m_FieldModel[i][j] directly; working on a copy held in a local would leave
			/// the grid unchanged.
			/// </summary>
			public FieldPanelModel model;		// フィールド用モデル
			public BoundingBox collision;		// コリジョン
			/// <summary>
			/// Times each element has been set on this panel, each capped at 999 by UpdateElement;
			/// the strictly largest count decides which element the panel shows.
			/// </summary>
			public short elmWood;				// 各属性パネルの上から乗った数
			public short elmFire;
			public short elmWater;
			public short elmEarth;

			/// <summary>
			/// 現在のテクスチャ
			/// </summary>
			/// <returns>FIELDELEMENT</returns>
			public FIELDELEMENT CurrentField()
			{
				return model.CurrentField;
			}

			/// <summary>
			/// 現在の属性
			/// </summary>
			/// <returns>ELEMENT</returns>
			public ELEMENT CurrentElement()
			{
				return model.CurrentElement;
			}

			/// <summary>
			/// テクスチャレベルアップ
			/// </summary>
			/// <param name="texList">FieldPanelTexture</param>
			/// <returns>レベルアップ時のFIELDELEMENT/アップしないときはFIELDELEMENT.NONE</returns>
			public FIELDELEMENT LevelUp(FieldPanelTexture texList)
			{
				// Only a level-1 texture has a next step; level-2, NONE and NULL leave next as
				// NONE, so nothing changes and the caller sees no level-up.
				FIELDELEMENT current = model.CurrentField;
				FIELDELEMENT next = FIELDELEMENT.NONE;

				switch (current)
				{
					case FIELDELEMENT.WOOD1: next = FIELDELEMENT.WOOD2; break;
					case FIELDELEMENT.FIRE1: next = FIELDELEMENT.FIRE2; break;
					case FIELDELEMENT.WATER1: next = FIELDELEMENT.WATER2; break;
					case FIELDELEMENT.EARTH1: next = FIELDELEMENT.EARTH2; break;
				}

				if (next != FIELDELEMENT.NONE)
				{
					model.ChangeNextTexture(next, texList[next]);
				}

				return next;
			}

			/// <summary>
			/// テクスチャレベルダウン
			/// </summary>
			/// <param name="texList">FieldPanelTexture</param>
			/// <returns>レベルダウン時のFIELDELEMENT/ダウンしないときはFIELDELEMENT.NONE</returns>
			public FIELDELEMENT LevelDown(FieldPanelTexture texList)
			{
				// Mirror of LevelUp: only level-2 textures drop to their level-1 form, and
				// anything else returns NONE untouched.
				FIELDELEMENT current = model.CurrentField;
				FIELDELEMENT next = FIELDELEMENT.NONE;

				switch (current)
				{
					case FIELDELEMENT.WOOD2: next = FIELDELEMENT.WOOD1; break;
					case FIELDELEMENT.FIRE2: next = FIELDELEMENT.FIRE1; break;
					case FIELDELEMENT.WATER2: next = FIELDELEMENT.WATER1; break;
					case FIELDELEMENT.EARTH2: next = FIELDELEMENT.EARTH1; break;
				}

				if (next != FIELDELEMENT.NONE)
				{
					model.ChangeNextTexture(next, texList[next]);
				}

				return next;
			}

			/// <summary>
			/// フィールド属性を更新する
			/// </summary>
			/// <param name="elem">属性</param>
			/// <param name="texList">FIELDELEMENTテクスチャリスト</param>
			/// <returns>変更されたフィールド属性/変更されていないときはFIELDELEMENT.NULL</returns>
			public FIELDELEMENT UpdateElement(ELEMENT elem, FieldPanelTexture texList)
			{
				// NULL means no texture change, while NONE is a real result here (the panel is
				// cleared to no element), so the two must stay distinct.
				FIELDELEMENT next = FIELDELEMENT.NULL;
				switch (elem)
				{
					// Math.Min runs before the cast, which keeps each count well inside short
					// range; once a count reaches 999, further hits leave it unchanged.
					case ELEMENT.WOOD: elmWood = (short)Math.Min(elmWood + 1, 999); break;
					case ELEMENT.FIRE: elmFire = (short)Math.Min(elmFire + 1, 999); break;
					case ELEMENT.WATER: elmWater = (short)Math.Min(elmWater + 1, 999); break;
					case ELEMENT.EARTH: elmEarth = (short)Math.Min(elmEarth + 1, 999); break;
				}

				// When all four counts tie (for example all 0, or all 2), the panel falls back to
				// the neutral NONE texture. If ChangeNextTexture reports false, control goes on,
				// but IsMoreElement cannot be true on a tie, so NULL is returned.
				if (IsSameElement())
				{
					next = FIELDELEMENT.NONE;
					if (model.ChangeNextTexture(next, texList[next]))
					{
						return next;
					}
				}

				// The set element must strictly beat every other count to take the panel. Example:
				// with wood 2 and fire 3, a wood hit makes wood 3 and fire 3, so the panel keeps
				// its texture.
				if (IsMoreElement(elem))
				{
					next = FIELDELEMENT.NONE;
					switch (elem)
					{
						case ELEMENT.WOOD: next = FIELDELEMENT.WOOD1; break;
						case ELEMENT.FIRE: next = FIELDELEMENT.FIRE1; break;
						case ELEMENT.WATER: next = FIELDELEMENT.WATER1; break;
						case ELEMENT.EARTH: next = FIELDELEMENT.EARTH1; break;
					}

					// A panel already showing this element keeps its current level instead of
					// being reset to level 1.
					if (model.CurrentElement != elem && model.ChangeNextTexture(next, texList[next]))
					{
						return next;
					}
				}

				return FIELDELEMENT.NULL;
			}

			/// <summary>
			/// 全属性が同じ数
			/// </summary>
			/// <returns>判定</returns>
			public bool IsSameElement()
			{
				// The three equalities chain wood=fire, wood=earth and water=earth, so the result
				// is true only when all four counts match.
				return elmWood == elmFire && elmWater == elmEarth && elmWood == elmEarth;
			}

			/// <summary>
			/// 指定属性が最大か
			/// </summary>
			/// <param name="elem">属性</param>
			/// <returns>判定</returns>
			public bool IsMoreElement(ELEMENT elem)
			{
				switch (elem)
				{
					case ELEMENT.WOOD:
						if (elmWood > elmFire && elmWood > elmWater && elmWood > elmEarth) return true;
						break;
					case ELEMENT.FIRE:
						if (elmFire > elmWood && elmFire > elmWater && elmFire > elmEarth) return true;
						break;
					case ELEMENT.WATER:
						if (elmWater > elmWood && elmWater > elmFire && elmWater > elmEarth) return true;
						break;
					case ELEMENT.EARTH:
						if (elmEarth > elmWood && elmEarth > elmFire && elmEarth > elmWater) return true;
						break;
				}
				return false;
			}
		}

		/// <summary>
		/// Edge length of one panel in world units; with PANELNUM 5 the field spans 5250 units,
		/// centred on the origin.
		/// </summary>
		private readonly float PANELSIZE = 1050f;
		private readonly float PANELOFS_Y = -35f;
		private readonly int PANELNUM = 5;

		private GameMap m_GameMap;
		private ContentManager m_ContentManager;
		private FieldPanelTexture m_TexField;
		private FldMdl[][] m_FieldModel;
		/// <summary>
		/// Set by SetObject and cleared by Update once the deferred neighbour check has run;
		/// m_CheckRow and m_CheckColumn hold the cell to check.
		/// </summary>
		private bool m_ElementCheck;
		private int m_CheckRow;
		private int m_CheckColumn;
		/// <summary>
		/// Count panels that gained an element from empty, switched texture, or rose a level since
		/// the last CheckChangeWorldCount call.
		/// </summary>
		private int m_WorldAppearCnt;
		private int m_WorldChangeCnt;
		private int m_WorldLevelupCnt;

		/// <summary>
		/// フィールドのパネルのサイズ
		/// </summary>
		public float PanelSize
		{
			get { return PANELSIZE; }
		}
		
		/// <summary>
		///１列のパネル数
		/// </summary>
		public int PanelNum
		{
			get { return PANELNUM; }
		}

		/// <summary>
		/// フィールド全体のサイズ
		/// </summary>
		public float WorldSize
		{
			get { return PANELSIZE * PANELNUM; }
		}

		#region interface

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="param">初期化時パラメータ</param>
		/// <returns>初期化成否</returns>
		public bool Initialize(GameObjectInitParam param)
		{
			m_ContentManager = param.Content;
			m_GameMap = param.Map;
			m_ElementCheck = false;
			m_CheckRow = 0;
			m_CheckColumn = 0;
			m_WorldAppearCnt = 0;
			m_WorldChangeCnt = 0;
			m_WorldLevelupCnt = 0;

			// フィールド共通テクスチャ用意
			m_TexField = new FieldPanelTexture();
			// Textures are only initialised here; the loading that CheckTexture requires happens
			// in AllLoadStart.
			m_TexField.Initialize(m_ContentManager);

			// 個別モデル/コリジョン用意
			m_FieldModel = new FldMdl[PANELNUM][];
			for (int i = 0; i < PANELNUM; i++)
			{
				m_FieldModel[i] = new FldMdl[PANELNUM];
				for (int j = 0; j < PANELNUM; j++)
				{
					m_FieldModel[i][j] = new FldMdl();
					// モデルとエフェクト
					m_FieldModel[i][j].model = new FieldPanelModel();
					m_FieldModel[i][j].model.Initialize(param.Content.Load<Model>("Model/Field/panel_siro_1"));
					m_FieldModel[i][j].model.InitEffect(param.Content, param.Game.GraphicsDevice);
					m_FieldModel[i][j].model.InitCurrentTexture(m_TexField[FIELDELEMENT.NONE]);
					// モデルの位置決め
					Vector3 pos = new Vector3((i - PANELNUM / 2) * PANELSIZE, PANELOFS_Y, (j - PANELNUM / 2) * PANELSIZE);
					m_FieldModel[i][j].model.Pos = pos;
					m_FieldModel[i][j].model.Optimize();
					// コリジョン
					Vector3 collmin = new Vector3(pos.X - (PANELSIZE / 2f), pos.Y - (PANELOFS_Y / 2f), pos.Z - (PANELSIZE / 2f));
					Vector3 collmax = new Vector3(pos.X + (PANELSIZE / 2f), pos.Y + (PANELOFS_Y / 2f), pos.Z + (PANELSIZE / 2f));
					m_FieldModel[i][j].collision = new BoundingBox(collmin, collmax);
					// 周りの属性のカウンタ初期化
					m_FieldModel[i][j].elmWood = 0;
					m_FieldModel[i][j].elmFire = 0;
					m_FieldModel[i][j].elmWater = 0;
					m_FieldModel[i][j].elmEarth = 0;
				}
			}

			return true;
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public void Destroy()
		{
			m_ContentManager = null;
			m_GameMap = null;

			// フィールドモデル解放
			for (int i = 0; i < PANELNUM; i++)
			{
				for (int j = 0; j < PANELNUM; j++)
				{
					// Relies on Initialize having built the full grid.
					m_FieldModel[i][j].model.Destroy();
					m_FieldModel[i][j].model = null;
				}
				m_FieldModel[i] = null;
			}
			m_FieldModel = null;
			// フィールドテクスチャ解放
			if (m_TexField != null) m_TexField.Destroy();
			m_TexField = null;
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="gametime">GameTime</param>
		/// <returns>更新成否</returns>
		public bool Update(GameTime gametime)
		{
			bool blending = false;

			for (int i = 0; i < PANELNUM; i++)
			{
				for (int j = 0; j < PANELNUM; j++)
				{
					m_FieldModel[i][j].model.Update(gametime);
					// A panel still partway through a texture blend postpones the level check to a
					// later frame, so levels are judged on finished textures.
					if (m_FieldModel[i][j].model.BlendAmount < 1f)
					{
						blending = true;
					}
				}
			}

			// Only one check can be pending; a second SetObject before it runs overwrites the
			// stored cell, so only the latest placement is checked.
			if (!blending && m_ElementCheck)
			{
				// 属性チェック終了
				m_ElementCheck = false;

				// 設置したパネルのレベル増減チェック
				CheckLevelChange(m_CheckRow, m_CheckColumn);

				// 周囲4パネルのレベル増減チェック
				int row, column;
				// ClampMatrix returns true when the cell lay outside the grid, so negating it
				// visits only neighbours that exist; edge and corner panels get three or two
				// neighbour checks.
				if (!ClampMatrix(out row, out column, m_CheckRow, m_CheckColumn - 1))
				{
					CheckLevelChange(row, column);
				}
				if (!ClampMatrix(out row, out column, m_CheckRow, m_CheckColumn + 1))
				{
					CheckLevelChange(row, column);
				}
				if (!ClampMatrix(out row, out column, m_CheckRow - 1, m_CheckColumn))
				{
					CheckLevelChange(row, column);
				}
				if (!ClampMatrix(out row, out column, m_CheckRow + 1, m_CheckColumn))
				{
					CheckLevelChange(row, column);
				}
			}

			return true;
		}

		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="camera">視点</param>
		public void Draw(ModelCamera camera)
		{
			for (int i = 0; i < PANELNUM; i++)
			{
				for (int j = 0; j < PANELNUM; j++)
				{
					m_FieldModel[i][j].model.Draw(camera);
				}
			}
		}

		#endregion interface

		/// <summary>
		/// 座標位置にオブジェクトを設置する
		/// </summary>
		/// <param name="type">設置タイプ</param>
		/// <param name="pos">平面座標</param>
		public bool SetObject(FLDOBJTYPE type, ELEMENT elem, Vector2 pos)
		{
			int row, column;
			// The position alone picks the cell, and GetFieldMatrix clamps it into the grid, so a
			// point beyond the field lands on an edge panel.
			GetFieldMatrix(pos, out row, out column);
			// The check is armed even when ElementUpdate changes nothing.
			m_ElementCheck = true;
			m_CheckRow = row;
			m_CheckColumn = column;

			return ElementUpdate(row, column, elem);
		}

		/// <summary>
		/// 指定行列パネルが有効か判定する
		/// </summary>
		/// <param name="row">行</param>
		/// <param name="column">列</param>
		/// <returns>判定</returns>
		/// <exception cref="System.Exception">フィールド範囲外を指定した場合</exception>
		public bool CheckMatrix(int row, int column)
		{
			// Out-of-range indices throw instead of returning false, so a call that returns always
			// yields true.
			if (row < 0 || PANELNUM <= row) throw new Exception("fieldmatrix out of bounds : row value " + row);
			if (column < 0 || PANELNUM <= column) throw new Exception("fieldmatrix out of bounds : column value " + column);
			return true;
		}

		/// <summary>
		/// 指定行列が有効であるかをチェックし有効な行列に補正する
		/// </summary>
		/// <param name="row">補正行</param>
		/// <param name="column">補正列</param>
		/// <param name="checkrow">チェック行</param>
		/// <param name="checkcolumn">チェック列</param>
		/// <returns>補正されたか</returns>
		public bool ClampMatrix(out int row, out int column, int checkrow, int checkcolumn)
		{
			bool clamped = false;
			if (checkrow < 0 || PANELNUM <= checkrow)
			{
				// For example, -1 becomes 0 and 5 becomes 4, so the out values are always valid
				// indices.
				row = (int)MathHelper.Clamp(checkrow, 0, PANELNUM - 1);
				clamped = true;
			}
			else
			{
				row = checkrow;
			}
			if (checkcolumn < 0 || PANELNUM <= checkcolumn)
			{
				column = (int)MathHelper.Clamp(checkcolumn, 0, PANELNUM - 1);
				clamped = true;
			}
			else
			{
				column = checkcolumn;
			}

			return clamped;
		}

		/// <summary>
		/// 平面上の座標位置をフィールドパネルの行列へ変換する
		/// </summary>
		/// <param name="pos">平面上の座標</param>
		/// <param name="row">対象行</param>
		/// <param name="column">対象列</param>
		public void GetFieldMatrix(Vector2 pos, out int row, out int column)
		{
			// With 5 panels center is 2, and the middle cell covers -525 to 525.
			int center = PANELNUM / 2;	// 真ん中の行列
			float half = PANELSIZE / 2f;

			row = center;
			column = center;
			if (Math.Abs(pos.X) > half)
			{
				// Example: X = 1600 gives (1600 - 525) / 1050 = 1.02, truncated to 1, so row = 2 +
				// 2 = 4; X = -600 gives 0, so row = 2 - 1 = 1. Beyond 2625 the result reaches 5 or
				// more and is clamped below.
				row = (int)((Math.Abs(pos.X) - half) / PANELSIZE);
				if (pos.X > 0f)
				{
					// 右半分
					row = center + (row + 1);
				}
				else
				{
					// 左半分
					row = center - (row + 1);
				}
			}
			if (Math.Abs(pos.Y) > half)
			{
				column = (int)((Math.Abs(pos.Y) - half) / PANELSIZE);
				if (pos.Y > 0f)
				{
					// 下半分（カメラは真上を向いているのでzは下半分）
					column = center + (column + 1);
				}
				else
				{
					// 上半分（カメラは真上を向いているのでzは上半分）
					column = center - (column + 1);
				}
			}
			// Here ClampMatrix both reads and writes row and column; its flag is ignored, so
			// positions outside the field map to edge cells.
			ClampMatrix(out row, out column, row, column);
		}

		/// <summary>
		/// 行列位置のパネルの属性を返す
		/// </summary>
		/// <param name="x">行位置</param>
		/// <param name="y">列位置</param>
		/// <returns>属性</returns>
		/// <exception cref="System.Exception">フィールド範囲外を指定した場合</exception>
		public ELEMENT GetPanelElement(int x, int y)
		{
			// x is the row and y the column, matching m_FieldModel[row][column].
			CheckMatrix(x, y);
			return m_FieldModel[x][y].CurrentElement();
		}

		/// <summary>
		/// 行列位置のパネルのフィールド属性を返す
		/// </summary>
		/// <param name="x">行位置</param>
		/// <param name="y">列位置</param>
		/// <returns>フィールド属性</returns>
		/// <exception cref="System.Exception">フィールド範囲外を指定した場合</exception>
		public FIELDELEMENT GetFieldElement(int x, int y)
		{
			CheckMatrix(x, y);
			return m_FieldModel[x][y].CurrentField();
		}

		/// <summary>
		/// 座標位置は世界の外か
		/// </summary>
		/// <param name="pos">平面座標</param>
		/// <returns>判定</returns>
		public bool IsOutofWorld(Vector2 pos)
		{
			// With WorldSize 5250 the field spans -2625 to 2625 on both axes; a point exactly on
			// the edge counts as inside.
			float range = WorldSize / 2f;
			if (pos.X < -range || range < pos.X) return true;
			if (pos.Y < -range || range < pos.Y) return true;
			return false;
		}

		/// <summary>
		/// 座標位置を世界の外から世界の中へ補正する
		/// </summary>
		/// <param name="pos">平面座標</param>
		/// <returns>補正された平面座標</returns>
		public Vector2 CorrectWorld(Vector2 pos)
		{
			float range = WorldSize / 2f;
			// Vector2 is a struct, so clamping pos changes only this copy, not the caller's value.
			pos.X = MathHelper.Clamp(pos.X, -range, range);
			pos.Y = MathHelper.Clamp(pos.Y, -range, range);
			return new Vector2(pos.X, pos.Y);
		}

		/// <summary>
		/// フィールド変化カウンタを確認する
		/// </summary>
		/// <param name="appear">新規生成カウンタ</param>
		/// <param name="change">変更カウンタ</param>
		/// <param name="levelup">レベル上昇カウンタ</param>
		public void CheckChangeWorldCount(out int appear, out int change, out int levelup)
		{
			// Read-and-reset: each call returns the counts since the previous call, so whichever
			// caller reads first consumes them.
			appear = m_WorldAppearCnt;
			change = m_WorldChangeCnt;
			levelup = m_WorldLevelupCnt;

			m_WorldAppearCnt = 0;
			m_WorldChangeCnt = 0;
			m_WorldLevelupCnt = 0;
		}

		/// <summary>
		/// レベル増減チェック
		/// </summary>
		/// <param name="row">行列位置</param>
		/// <param name="column">行列位置</param>
		/// <returns>同属性の隣接パネル数</returns>
		private int CheckLevelChange(int row, int column)
		{
			CheckMatrix(row, column);

			ELEMENT current = m_FieldModel[row][column].model.CurrentElement;
			ELEMENT target;
			int sameCount = 0;
			int r = row;
			int c = column;
			short woodCount = 0;
			short fireCount = 0;
			short waterCount = 0;
			short earthCount = 0;

			//
			// woodCount/fireCount/waterCount/earthCountは上下左右に隣接する各属性パネルの数
			//

			if (!ClampMatrix(out r, out c, row, column - 1))
			{
				target = m_FieldModel[r][c].model.CurrentElement;
				sameCount += current == target ? 1 : 0;
				switch (target)
				{
					case ELEMENT.WOOD: woodCount++; break;
					case ELEMENT.FIRE: fireCount++; break;
					case ELEMENT.WATER: waterCount++; break;
					case ELEMENT.EARTH: earthCount++; break;
				}
			}
			if (!ClampMatrix(out r, out c, row, column + 1))
			{
				target = m_FieldModel[r][c].model.CurrentElement;
				sameCount += current == target ? 1 : 0;
				switch (target)
				{
					case ELEMENT.WOOD: woodCount++; break;
					case ELEMENT.FIRE: fireCount++; break;
					case ELEMENT.WATER: waterCount++; break;
					case ELEMENT.EARTH: earthCount++; break;
				}
			}
			if (!ClampMatrix(out r, out c, row - 1, column))
			{
				target = m_FieldModel[r][c].model.CurrentElement;
				sameCount += current == target ? 1 : 0;
				switch (target)
				{
					case ELEMENT.WOOD: woodCount++; break;
					case ELEMENT.FIRE: fireCount++; break;
					case ELEMENT.WATER: waterCount++; break;
					case ELEMENT.EARTH: earthCount++; break;
				}
			}
			if (!ClampMatrix(out r, out c, row + 1, column))
			{
				target = m_FieldModel[r][c].model.CurrentElement;
				sameCount += current == target ? 1 : 0;
				switch (target)
				{
					case ELEMENT.WOOD: woodCount++; break;
					case ELEMENT.FIRE: fireCount++; break;
					case ELEMENT.WATER: waterCount++; break;
					case ELEMENT.EARTH: earthCount++; break;
				}
			}

			// Example: a WOOD panel with wood to its left and right, fire above and nothing below
			// has sameCount 2 and fireCount 1, so it levels up. With fire both above and below,
			// fireCount is 2 and it levels down. With fewer than 2 matching neighbours it always
			// tries to level down.
			if (sameCount >= 2)
			{
				// レベルアップ条件
				bool up = true;
				switch (current)
				{
					case ELEMENT.WOOD:
						// 他属性のパネルがどれも2つ以上隣接していないときレベルアップ条件を満たす
						up = fireCount <= 1 && waterCount <= 1 && earthCount <= 1;
						break;
					case ELEMENT.FIRE:
						up = woodCount <= 1 && waterCount <= 1 && earthCount <= 1;
						break;
					case ELEMENT.WATER:
						up = woodCount <= 1 && fireCount <= 1 && earthCount <= 1;
						break;
					case ELEMENT.EARTH:
						up = woodCount <= 1 && fireCount <= 1 && waterCount <= 1;
						break;
				}
				if (up)
				{
					ElementLevelUp(row, column);
				}
				else
				{
					ElementLevelDown(row, column);
				}
			}
			else if (sameCount < 2)
			{
				ElementLevelDown(row, column);
			}

			return sameCount;
		}

		/// <summary>
		/// 事前ロードチェック
		/// </summary>
		/// <returns>判定</returns>
		/// <exception cref="System.Exception">事前ロードされていないとき</exception>
		private bool CheckTexture()
		{
			// Throws unless the field textures report loaded, so element and level changes cannot
			// run before AllLoadStart.
			if (!m_TexField.IsLoad()) throw new Exception("texture not load");
			return true;
		}

		/// <summary>
		/// フィールド属性を更新する
		/// </summary>
		/// <param name="row">行列位置</param>
		/// <param name="column">行列位置</param>
		/// <param name="elem">属性</param>
		/// <returns>成功</returns>
		private bool ElementUpdate(int row, int column, ELEMENT elem)
		{
			CheckTexture();

			FIELDELEMENT prev = m_FieldModel[row][column].CurrentField();
			// UpdateElement returns NULL when nothing changed; any other value, including NONE
			// after a tie, is counted and copied to the map.
			FIELDELEMENT current = m_FieldModel[row][column].UpdateElement(elem, m_TexField);
			if (current != FIELDELEMENT.NULL)
			{
				// An empty (NONE) panel that gains an element counts as appearing; any other
				// change, including clearing to NONE, counts as a change.
				if (prev == FIELDELEMENT.NONE)
				{
					m_WorldAppearCnt++;
				}
				else
				{
					m_WorldChangeCnt++;
				}

				m_GameMap.SetElement(row, column, current);
				return true;
			}
			return false;
		}

		/// <summary>
		/// レベルアップ
		/// </summary>
		/// <param name="row">行列位置</param>
		/// <param name="column">行列位置</param>
		/// <returns>成功</returns>
		private bool ElementLevelUp(int row, int column)
		{
			CheckTexture();

			FIELDELEMENT current = m_FieldModel[row][column].LevelUp(m_TexField);
			if (current != FIELDELEMENT.NONE)
			{
				// Only level-ups are counted; level-downs update the map but no counter.
				m_WorldLevelupCnt++;
				m_GameMap.SetElement(row, column, current);
				return true;
			}
			return false;
		}

		/// <summary>
		/// レベルダウン
		/// </summary>
		/// <param name="row">行列位置</param>
		/// <param name="column">行列位置</param>
		/// <returns>成功</returns>
		private bool ElementLevelDown(int row, int column)
		{
			CheckTexture();

			FIELDELEMENT current = m_FieldModel[row][column].LevelDown(m_TexField);
			if (current != FIELDELEMENT.NONE)
			{
				m_GameMap.SetElement(row, column, current);
				return true;
			}
			return false;
		}

		/// <summary>
		/// 全ての事前ロードを開始する
		/// </summary>
		public void AllLoadStart()
		{
			// Throws if Initialize has not run or Destroy has cleared the content manager.
			if (m_ContentManager == null) throw new Exception("content manager is null");
			m_TexField.Load(m_ContentManager);
		}
	}
}

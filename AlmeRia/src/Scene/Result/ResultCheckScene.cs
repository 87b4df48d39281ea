/*
 * Shows a play result for checking: a full-screen result image, an evaluation image chosen from
 * the result data, and a 5×5 grid of map tiles tinted by each cell's element. Initialize loads
 * these through its own content manager and puts the cursor on the centre cell. While the fade is
 * idle, MainProc moves the cursor with the pad arrows and lets face buttons overwrite the cursor
 * cell's element in the shared ResultData. After any change it re-runs the evaluation to swap or
 * clear the evaluation image. MainDraw recolours every tile from the data before drawing the
 * layer.
 */
using System;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using AlmeRia.Scene.PlayGame;
using AlmeRia.Scene.Title;

using AlmeRia.Utility;
using AlmeRia.Utility.Sprite;
using AlmeRia.Utility.Component;

namespace AlmeRia.Scene.Result
{
	/// <summary>
	/// プレイ結果確認
	/// </summary>
	class ResultCheckScene : Hound.Scene.Scene
	{
		#region ********** fields **********
		private FadeComponent m_Fade;
		private ContentManager m_ContentManager;
		
		private PadMonitor m_PadMonitor;

		/// <summary>
		/// Supplied by the caller and edited in place by MainProc, so every holder of this object
		/// sees the changed cells.
		/// </summary>
		private ResultData m_ResultData;

		private SpriteLayer m_SpriteLayer;
		private Texture2D m_TexResult;
		private SpriteFill m_SprResult;
		private Texture2D m_TexEvaluate;
		private SpriteObj m_SprEvaluate;
		private Texture2D m_TexMap;
		private SpriteObj[][] m_SprMap;

		/// <summary>
		/// Cursor row and column on the 5×5 grid, kept within 0 to 4.
		/// </summary>
		private int m_CurrentR;
		private int m_CurrentC;
		#endregion

		#region ********** constructor **********
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="manager">シーンマネージャー</param>
		/// <param name="data">プレイ結果データ</param>
		public ResultCheckScene(Hound.Scene.SceneManager manager, ResultData data) : base(manager)
		{
			m_ResultData = data;
			m_TexResult = null;
			m_SprResult = null;
			m_TexEvaluate = null;
			m_SprEvaluate = null;
		}
		#endregion

		#region ********** シーン アニメーション **********
		protected override void Initialize()
		{
			m_ContentManager = new ContentManager(Game.Services, "Content");

			Utility.Manager.PlayerManager player =
				Game.Services.GetService(typeof(Utility.Manager.PlayerManager)) as Utility.Manager.PlayerManager;
			m_PadMonitor = new PadMonitor(Game, player.PlayerInfo[0].Index);
			Components.Add(m_PadMonitor);

			int evaluate; ELEMENT evaluateElem;
			GameData.ResultEvaluate.Evaluate(m_ResultData, out evaluate, out evaluateElem);
		
			//--- 表示設定
			m_TexResult = m_ContentManager.Load<Texture2D>("Image/Result/Result");
			// An evaluate of -1 leaves m_TexEvaluate null, so the evaluation sprite starts without
			// an image.
			if(evaluate != -1)
			{
				string filename = GameData.ResultEvaluate.GetResource(evaluate, evaluateElem);
				m_TexEvaluate = m_ContentManager.Load<Texture2D>(filename);
			}

			m_SprResult = new SpriteFill(m_TexResult);
			m_SprResult.DestRect = new Rectangle(0,0,(int)GameMain.ScreenWidth,(int)GameMain.ScreenHeight);
			m_SprResult.LayerDepth = 1.0f;
			m_SprEvaluate = new SpriteObj(m_TexEvaluate);
			m_SprEvaluate.Pos = new Vector2(690,540);
			m_SprEvaluate.LayerDepth = 0.0f;

			m_SpriteLayer = new SpriteLayer(GraphicsDevice);
			m_SpriteLayer.Entry(m_SprResult);
			m_SpriteLayer.Entry(m_SprEvaluate);

			//--- マップ設定
			Vector2 MAP_POS = new Vector2(640.0f, 360.0f);
			// Half of a five-tile span (5 × 29 = 145), used to centre the grid on MAP_POS.
			Vector2 MAP_HALF = new Vector2(29.0f*5.0f, 29.0f*5.0f);
			Vector2 BLOCK_SIZE = new Vector2(29.0f, 28.0f);

			m_TexMap = m_ContentManager.Load<Texture2D>("Image/Game/map_map");
			m_SprMap = new SpriteObj[5][];
			for(int r=0; r<5; r++)
			{
				m_SprMap[r] = new SpriteObj[5];

				for(int c=0; c<5; c++)
				{
					m_SprMap[r][c] = new SpriteObj(m_TexMap);
					m_SprMap[r][c].Alpha = 192;
					m_SprMap[r][c].Scale = new Vector2(0.2f);

					// Tiles sit 58 pixels apart, and MAP_ADD shifts each by one block. For
					// example, column 0 gives x = 640 - 145 + 0 + 29 = 524, column 4 gives 756,
					// and the centre cell (2,2) lands at (640, 359).
					Vector2 MAP_OFFSET = new Vector2(58.0f);
					Vector2 MAP_ADD = new Vector2(
						BLOCK_SIZE.X, BLOCK_SIZE.Y);
					Vector2 gridPos = Vector2.Zero;
					gridPos.X = MAP_POS.X - MAP_HALF.X + MAP_OFFSET.X*c;
					gridPos.Y = MAP_POS.Y - MAP_HALF.Y + MAP_OFFSET.Y*r;

					m_SprMap[r][c].Pos = MAP_ADD + gridPos;

					m_SpriteLayer.Entry(m_SprMap[r][c]);
				}
			}

			m_CurrentR = 2;
			m_CurrentC = 2;

			m_Fade = new FadeComponent(Game, FadeType.FadeIn);
			Components.Add(m_Fade);
		}
		protected override void Dispose()
		{
			if(m_PadMonitor != null)
			{
				Components.Remove(m_PadMonitor);
				m_PadMonitor.Dispose();
				m_PadMonitor = null;
			}
			if(m_Fade != null)
			{
				Components.Remove(m_Fade);
				m_Fade.Dispose();
				m_Fade = null;
			}

			// The layer is cleared before the sprites drop their textures and the textures are
			// disposed, so it keeps no entries pointing at them.
			m_SpriteLayer.Clear();
			if(m_SprResult != null)
			{
				m_SprResult.ResetResource(null);
				m_SprResult = null;
			}
			if(m_TexResult != null)
			{
				m_TexResult.Dispose();
				m_TexResult = null;
			}
			if(m_SprEvaluate != null)
			{
				m_SprEvaluate.ResetResource(null);
				m_SprEvaluate = null;
			}
			if(m_TexEvaluate != null)
			{
				m_TexEvaluate.Dispose();
				m_TexEvaluate = null;
			}
			m_SprMap = null;
			m_TexMap.Dispose();
			m_TexMap = null;

			// Unload releases every asset this manager loaded, including evaluation textures that
			// MainProc swapped out.
			if(m_ContentManager != null)
			{
				m_ContentManager.Unload();
				m_ContentManager.Dispose();
				m_ContentManager = null;
			}
			m_ResultData = null;
		}
		#endregion

		#region ********** Update/Draw **********
		protected override void Update(GameTime gametime)
		{
			if(Guide.IsVisible)
			{
				return;
			}
			
			if(!m_Fade.IsFade)
			{
				if(!m_Fade.IsEffect)
				{
					MainProc(gametime);
				}
				else
				{
					SceneManager.ChangeScene(
					new TitleScene(SceneManager));
				}
			}
		}
		protected override void Draw(GameTime gametime)
		{
			MainDraw(gametime);
		}
		private void MainProc(GameTime gametime)
		{
			// Each arrow check moves the cursor one cell, and the clamps below keep it on the
			// grid. For example, pressing up on row 0 leaves it at row 0.
			if(m_PadMonitor.IsArrowUp()) m_CurrentR--;
			if(m_PadMonitor.IsArrowDown()) m_CurrentR++;
			if(m_PadMonitor.IsArrowLeft()) m_CurrentC--;
			if(m_PadMonitor.IsArrowRight()) m_CurrentC++;
			if(m_CurrentR < 0) m_CurrentR = 0;
			if(m_CurrentR > 4) m_CurrentR = 4;
			if(m_CurrentC < 0) m_CurrentC = 0;
			if(m_CurrentC > 4) m_CurrentC = 4;

			bool change = false;
			
			// A, B, X and Y write wood, fire, water and earth, and RightShoulder clears the cell.
			// If several are pressed in one frame, the last check in this order wins.
			if(m_PadMonitor.IsPressedTrigger(Buttons.A))
			{
				m_ResultData.elem[m_CurrentR][m_CurrentC] = ELEMENT.WOOD;
				change = true;
			}
			if(m_PadMonitor.IsPressedTrigger(Buttons.B))
			{
				m_ResultData.elem[m_CurrentR][m_CurrentC] = ELEMENT.FIRE;
				change = true;
			}
			if(m_PadMonitor.IsPressedTrigger(Buttons.X))
			{
				m_ResultData.elem[m_CurrentR][m_CurrentC] = ELEMENT.WATER;
				change = true;
			}
			if(m_PadMonitor.IsPressedTrigger(Buttons.Y))
			{
				m_ResultData.elem[m_CurrentR][m_CurrentC] = ELEMENT.EARTH;
				change = true;
			}
			if(m_PadMonitor.IsPressedTrigger(Buttons.RightShoulder))
			{
				m_ResultData.elem[m_CurrentR][m_CurrentC] = ELEMENT.NONE;
				change = true;
			}

			if(change)
			{
				int evaluate; ELEMENT evaluateElem;
				// Here Evaluate's return value decides. True loads the matching image and puts it
				// on the sprite; false clears the sprite's image.
				if(GameData.ResultEvaluate.Evaluate(m_ResultData, out evaluate, out evaluateElem))
				{
					string filename = GameData.ResultEvaluate.GetResource(evaluate, evaluateElem);
					m_TexEvaluate = m_ContentManager.Load<Texture2D>(filename);
					m_SprEvaluate.ResetResource(m_TexEvaluate);
				}
				else
				{
					m_SprEvaluate.ResetResource(null);
				}
			}
		}
		private void MainDraw(GameTime gametime)
		{
			// Every tile's colour is reassigned each frame from the data with alpha 192. An
			// element outside these five cases keeps its previous colour.
			ELEMENT elem = ELEMENT.NONE;
			for(int r=0; r<5; r++)
			{
				for(int c=0; c<5; c++)
				{
					elem = m_ResultData.elem[r][c];
					switch(elem)
					{
						case ELEMENT.NONE:
							m_SprMap[r][c].Color = new Color(255,255,255,192);
							break;
						case ELEMENT.WOOD:
							m_SprMap[r][c].Color = new Color(127,255,127,192);
							break;
						case ELEMENT.FIRE:
							m_SprMap[r][c].Color = new Color(255,127,127,192);
							break;
						case ELEMENT.WATER:
							m_SprMap[r][c].Color = new Color(127,127,255,192);
							break;
						case ELEMENT.EARTH:
							m_SprMap[r][c].Color = new Color(255,255,127,192);
							break;
					}
					// The cursor cell is then raised to full alpha, which marks it on screen.
					if(r == m_CurrentR && c == m_CurrentC )
					{
						m_SprMap[r][c].Alpha = 255;
					}
				}
			}

			m_SpriteLayer.Draw(gametime);
		}
		#endregion
	}
}

/*
 * Runs the result screen shown after a stage. Initialize loads the background, button and
 * evaluation sprites, six digit counters, a 5×5 field of panels textured from the result's field
 * grid, and the stage's objects, then starts a fade-in. Each frame Update calls MainProc only
 * while no fade is running. MainProc steps a state machine that counts the scores up one after
 * another, pops the evaluation sprite in, then waits for a button that picks replay or title and
 * starts a fade-out. Once that fade ends, Update hands a new scene to the SceneManager. Meanwhile
 * the camera sways back and forth over the field, and Dispose releases what Initialize created.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

using AlmeRia.Utility;
using AlmeRia.Utility.Manager;
using AlmeRia.Utility.Component;
using AlmeRia.Utility.Sprite;
using AlmeRia.Utility.Model3D;
using AlmeRia.Scene.PlayGame;

using Hound.Scene;

namespace AlmeRia.Scene.Result
{
	/// <summary>
	/// シーン:リザルト画面
	/// </summary>
	internal class ResultScene : Hound.Scene.Scene
	{
		/// <summary>
		/// Scene to open once the fade-out ends; the field keeps its default, REPLAY, until a
		/// button press in state 5 sets it.
		/// </summary>
		private enum NEXTSCENE { REPLAY, TITLE, }

		private FadeComponent m_Fade;	//フェードUI

		private ContentManager m_ContentManager;
		private PadMonitor m_PadMonitor;

		private ResultData m_ResultData;

		private SpriteLayer m_SpriteLayer;
		private Texture2D m_TexResult;
		private SpriteFill m_SprResult;
		private Texture2D m_TexButton;
		private SpriteObj m_SprButton;
		private Texture2D m_TexEvaluate;
		private SpriteObj m_SprEvaluate;

		private ScoreObject m_ScoreObject;
		private ScoreObject m_ScoreField;
		private ScoreObject m_ScoreTime;
		private ScoreObject m_ScoreTotal;
		private ScoreObject m_TimeMinute;
		private ScoreObject m_TimeSecond;

		private FieldPanelTexture m_TexField;
		private FieldPanelModel[][] m_FieldPanel;
		private FieldObject m_FieldObject;

		private ModelCamera m_Camera;
		/// <summary>
		/// Position along the camera's back-and-forth path, kept in the range [0, 2) by MainProc.
		/// </summary>
		private float m_CamAmount;

		/// <summary>
		/// Step of the MainProc state machine: 0 to 3 count up the object, field, time and total
		/// scores, 4 animates the evaluation sprite, and 5 pulses the button and waits for input.
		/// </summary>
		private int m_State;
		/// <summary>
		/// Angle fed to Math.Sin for the evaluation sprite's pop-in; it starts at π/4 and the
		/// animation stops just past π.
		/// </summary>
		private float m_EvalScale;
		/// <summary>
		/// Angle fed to Math.Sin for the button's alpha pulse; it wraps back to 0 on reaching π.
		/// </summary>
		private float m_BtnAlpha;

		private NEXTSCENE m_NextScene;

		public ResultScene(SceneManager manager, ResultData data)
			: base(manager)
		{
			//結果データ
			m_ResultData = data;

			//画像
			m_TexResult = null;
			m_SprResult = null;
			m_TexButton = null;
			m_SprButton = null;
			m_TexEvaluate = null;
			m_SprEvaluate = null;
		}

		/// <summary>初期化</summary>
		protected override void Initialize()
		{
			// Every later step reads from this data, so a missing result fails here before
			// anything is loaded.
			if (m_ResultData == null)
			{	// "リザルトデータがnullが渡されています。"
				throw new Exception("result data is null");
			}

			//音声
			AudioUtil.Stop(AUDIOLABEL.BGM_TITLE);
			AudioUtil.Stop(AUDIOLABEL.BGM_STAGE);
			AudioUtil.PlaySmart(AUDIOLABEL.BGM_RESULT);

			//GMからマネージャー取得
			m_ContentManager = new ContentManager(Game.Services, "Content");
			PlayerManager player = Game.Services.GetService(typeof(PlayerManager)) as PlayerManager;
			// Input comes from the first entry in PlayerManager.PlayerInfo; adding the monitor to
			// Components lets it update along with the scene.
			m_PadMonitor = new PadMonitor(Game, player.PlayerInfo[0].Index);
			this.Components.Add(m_PadMonitor);

			//変数初期化
			m_State = 0;
			m_EvalScale = (float)Math.PI * 0.25f;
			m_BtnAlpha = 0.0f;

			//評価取得
			int evalIndex;
			ELEMENT evalElement;
			// Evaluate reports an index and an element through out parameters; an index of -1
			// loads no evaluation image, and m_TexEvaluate stays null.
			GameData.ResultEvaluate.Evaluate(m_ResultData, out evalIndex, out evalElement);

			//画像テクスチャ
			m_TexResult = m_ContentManager.Load<Texture2D>("Image/Result/Result");
			m_TexButton = m_ContentManager.Load<Texture2D>("Image/Result/Result_AB");
			if (evalIndex != -1)
			{
				string resource = GameData.ResultEvaluate.GetResource(evalIndex, evalElement);
				m_TexEvaluate = m_ContentManager.Load<Texture2D>(resource);
			}

			//スプライトオブジェクト
			m_SprResult = new SpriteFill(m_TexResult);
			m_SprResult.DestRect = new Rectangle(0, 0, (int)GameMain.ScreenWidth, (int)GameMain.ScreenHeight);
			// The background takes the largest depth, the button 0.5 and the evaluation 0.0, which
			// fixes how the three sprites order against each other.
			m_SprResult.LayerDepth = 1.00f;
			m_SprButton = new SpriteObj(m_TexButton);
			m_SprButton.Pos = new Vector2(1050.0f, 670.0f);
			m_SprButton.Scale = new Vector2(0.8f);
			m_SprButton.LayerDepth = 0.50f;
			// The button stays hidden until MainProc reaches state 5, and the evaluation until
			// state 4.
			m_SprButton.Visible = false;
			m_SprEvaluate = new SpriteObj(m_TexEvaluate);
			m_SprEvaluate.Pos = new Vector2(690.0f, 540.0f);
			m_SprEvaluate.LayerDepth = 0.0f;
			m_SprEvaluate.Visible = false;

			//スプライトレイヤー
			m_SpriteLayer = new SpriteLayer(GraphicsDevice);
			m_SpriteLayer.Entry(m_SprResult);
			m_SpriteLayer.Entry(m_SprButton);
			m_SpriteLayer.Entry(m_SprEvaluate);

			//スコアオブジェクト初期化
			m_ScoreObject = new ScoreObject();
			m_ScoreField = new ScoreObject();
			m_ScoreTime = new ScoreObject();
			m_ScoreTotal = new ScoreObject();
			m_ScoreObject.Initialize(Game,10);
			m_ScoreField.Initialize(Game,10);
			m_ScoreTime.Initialize(Game,10);
			m_ScoreTotal.Initialize(Game,10);
			m_ScoreObject.Pos = new Vector2(335, 200);
			m_ScoreField.Pos = new Vector2(335, 250);
			m_ScoreTime.Pos = new Vector2(335, 340);
			m_ScoreTotal.Pos = new Vector2(905, 250);
			m_ScoreObject.ZeroDisp = false;
			m_ScoreField.ZeroDisp = false;
			m_ScoreTime.ZeroDisp = false;
			m_ScoreTotal.ZeroDisp = false;

			//時間表示
			m_TimeMinute = new ScoreObject();
			m_TimeSecond = new ScoreObject();
			m_TimeMinute.Initialize(Game,2);
			m_TimeSecond.Initialize(Game,2);
			m_TimeMinute.Pos = new Vector2(333, 300);
			m_TimeSecond.Pos = new Vector2(400, 300);

			//フィールドテクスチャ
			m_TexField = new FieldPanelTexture();
			m_TexField.Initialize(m_ContentManager);
			m_TexField.Load(m_ContentManager);

			//フィールド初期化
			m_FieldPanel = new FieldPanelModel[5][];
			for (int depth = 0; depth < 5; ++depth)
			{
				m_FieldPanel[depth] = new FieldPanelModel[5];

				for (int width = 0; width < 5; ++width)
				{
					m_FieldPanel[depth][width] = new FieldPanelModel();
					m_FieldPanel[depth][width].Initialize(m_ContentManager.Load<Model>("Model/Field/panel_siro_1"));
					m_FieldPanel[depth][width].InitEffect(m_ContentManager, GraphicsDevice);
					// Each cell's texture is picked by indexing m_TexField with the value stored
					// for that cell in the result's field grid.
					m_FieldPanel[depth][width].InitCurrentTexture(m_TexField[m_ResultData.fld[depth][width]]);

					// Panels are 1050 units apart and centred on the origin: width index 0 gives x
					// = -2100, index 2 gives 0 and index 4 gives 2100; depth maps to z the same
					// way.
					m_FieldPanel[depth][width].Pos = new Vector3((width - 2) * 1050.0f, -35.0f, (depth- 2) * 1050.0f);
				}
			}

			//オブジェクト
			GameObjectInitParam gop = new GameObjectInitParam();
			gop.Content = m_ContentManager;
			m_FieldObject = new FieldObject();
			m_FieldObject.Initialize(gop);
			m_FieldObject.SetCapacity(256);
			// The objects are rebuilt from the package stored in the result data, after the
			// capacity has been set.
			m_FieldObject.ReadPackage(m_ResultData.obj);

			//ビュー
			m_Camera = new ModelCamera();
			m_Camera.Initialize((int)GameMain.ScreenWidth, (int)GameMain.ScreenHeight);
			m_Camera.Pos = new Vector3(0.0f, 4000.0f, 7000.0f);
			// This starting pose equals MainProc's camera path at amount 0, (0, 4000, 7000),
			// looking at the origin.
			m_Camera.SetTarget(Vector3.Zero);
			m_CamAmount = 0.0f;

			//フェード
			m_Fade = new FadeComponent(Game, FadeType.FadeIn);
			this.Components.Add(m_Fade);
		}

		/// <summary>終了</summary>
		protected override void Dispose()
		{
			// Release runs in stages: components first, then sprites before the textures they
			// draw, then the field, counters and result data, and last the ContentManager the
			// textures and models were loaded through.
			GC.Collect();

			//コンポーネント削除
			if (m_PadMonitor != null)
			{
				this.Components.Remove(m_PadMonitor);
				m_PadMonitor.Dispose();
				m_PadMonitor = null;
			}
			if (m_Fade != null)
			{
				this.Components.Remove(m_Fade);
				m_Fade.Dispose();
				m_Fade = null;
			}

			GC.Collect();

			//スプライト解放
			m_SpriteLayer.Clear();
			if (m_SprResult != null)
			{
				m_SprResult.ResetResource(null);
				m_SprResult = null;
			}
			if (m_TexResult != null)
			{
				m_TexResult.Dispose();
				m_TexResult = null;
			}
			if (m_SprEvaluate != null)
			{
				m_SprEvaluate.ResetResource(null);
				m_SprEvaluate = null;
			}
			if (m_TexEvaluate != null)
			{
				m_TexEvaluate.Dispose();
				m_TexEvaluate = null;
			}

			GC.Collect();

			//フィールド解放
			for (int depth = 0; depth < 5; ++depth)
			{
				for (int width = 0; width < 5; ++width)
				{
					m_FieldPanel[depth][width].Destroy();
					m_FieldPanel[depth][width] = null;
				}
				m_FieldPanel[depth] = null;
			}
			m_FieldPanel = null;
			m_TexField.Destroy();
			m_FieldObject.Destroy();
			m_FieldObject = null;

			GC.Collect();

			//スコアオブジェクト解放
			m_ScoreObject.Destroy();
			m_ScoreField.Destroy();
			m_ScoreTime.Destroy();
			m_ScoreTotal.Destroy();
			m_ScoreObject = null;
			m_ScoreField = null;
			m_ScoreTime = null;
			m_ScoreTotal = null;
			m_TimeMinute.Destroy();
			m_TimeSecond.Destroy();
			m_TimeMinute = null;
			m_TimeSecond = null;

			//結果データ
			m_ResultData = null;

			GC.Collect();

			//コンテントマネージャー解放
			if (m_ContentManager != null)
			{
				m_ContentManager.Unload();
				m_ContentManager.Dispose();
				m_ContentManager = null;
			}

			GC.Collect();
		}

		/// <summary>更新</summary>
		protected override void Update(GameTime gametime)
		{
			// While the platform Guide overlay is open, the scene neither updates nor reacts to
			// input.
			if (Guide.IsVisible) return;

			// Because of this check, score counting and button input wait until the fade-in has
			// finished.
			if (!m_Fade.IsFade)
			{
				if (!m_Fade.IsEffect)
				{	// フェード描画がされていなかったら通常の更新処理
					MainProc(gametime);
				}
				else
				{	// フェードアウトが完了した
					// The default branch is reached only if m_NextScene holds a value outside the
					// enum.
					switch (m_NextScene)
					{
					case NEXTSCENE.REPLAY:
						SceneManager.ChangeScene(new PlayGameScene(SceneManager));	//プレイ画面へ
						break;
					case NEXTSCENE.TITLE:
						SceneManager.ChangeScene(new Title.TitleScene(SceneManager));	//タイトルへ
						break;
					default:
						throw new Exception("illegal next scene");
					}
				}
			}
		}

		/// <summary>グラフィック描画</summary>
		protected override void Draw(GameTime gametime)
		{
			//メイン描画
			MainDraw(gametime);
		}

		/// <summary>
		/// Returns how far a counter moves per frame, larger for larger targets. A target of 25,000
		/// moves by 1,239 and is reached in 21 frames. A target of 500 moves by 19 and takes 27
		/// frames.
		/// </summary>
		private int AddScoreValue(int score)
		{
			if (score >= 10000000)		return 1234569;
			else if (score >= 1000000)	return 123459;
			else if (score >= 100000)	return 12349;
			else if (score >= 10000)	return 1239;
			else if (score >= 1000)		return 129;
			else						return 19;
		}

		private void MainProc(GameTime gametime)
		{
			//ステート
			switch (m_State)
			{
				case 0:
					// Each count-up state adds one step, then clamps to the exact target and moves
					// on once the target is met or passed, so an overshoot never shows. A target
					// of 0 is passed by the first step and clamped back to 0 in a single frame.
					m_ScoreObject.Value += AddScoreValue(m_ResultData.scObject);
					if (m_ScoreObject.Value >= m_ResultData.scObject)
					{
						m_ScoreObject.Value = m_ResultData.scObject;
						m_State = 1;
					}
					break;

				case 1:
					m_ScoreField.Value += AddScoreValue(m_ResultData.scField);
					if (m_ScoreField.Value >= m_ResultData.scField)
					{
						m_ScoreField.Value = m_ResultData.scField;
						m_State = 2;
					}
					break;

				case 2:
					// Minute and second are set directly, without counting, on every frame the
					// time score is counting up.
					m_TimeMinute.Value = m_ResultData.tmMinute;
					m_TimeSecond.Value = m_ResultData.tmSecond;
					m_ScoreTime.Value += AddScoreValue(m_ResultData.scTime);
					if (m_ScoreTime.Value >= m_ResultData.scTime)
					{
						m_ScoreTime.Value = m_ResultData.scTime;
						m_State = 3;
					}
					break;

				case 3:
					// The total is recomputed each frame from the three parts and counted up the
					// same way.
					int total = m_ResultData.scObject + m_ResultData.scField + m_ResultData.scTime;
					m_ScoreTotal.Value += AddScoreValue(total);
					if (m_ScoreTotal.Value >= total)
					{
						m_ScoreTotal.Value = total;
						m_State = 4;
					}
					break;

				case 4:
					m_SprEvaluate.Visible = true;
					m_EvalScale += 0.2f;
					// Scale is 1 + sin(angle)/4. It is about 1.21 on the first frame (angle ≈
					// 0.985), peaks at 1.25 at π/2, and falls back toward 1 near π, where it is
					// then set to exactly 1.
					m_SprEvaluate.Scale = new Vector2(1.0f + (float)(Math.Sin(m_EvalScale) / 4.0));
					// At 0.2 per frame, this is reached after 12 frames (π/4 + 12·0.2 ≈ 3.19).
					if (m_EvalScale > (float)Math.PI)	//180度回転したら変形処理をストップ
					{
						m_SprEvaluate.Scale = new Vector2(1.0f);
						m_State = 5;
					}
					break;

				case 5:
					m_SprButton.Visible = true;
					// The sine of an angle going from 0 to π rises from 0 to 1 and back, so alpha
					// fades 0 → 255 → 0. At 0.025 per frame, one pulse takes about 126 frames.
					m_SprButton.Alpha = (Byte)MathHelper.Lerp(0, 255, (float)Math.Sin(m_BtnAlpha));
					m_BtnAlpha += 0.025f;
					if (m_BtnAlpha >= (float)Math.PI)
					{
						m_BtnAlpha = 0.0f;
					}
					// Both checks run every frame; if both fire in the same frame, the second wins
					// and the title is chosen. Switching FadeType to FadeOut starts the fade,
					// which halts MainProc until Update switches scenes.
					if (m_PadMonitor.IsAorStart())
					{
						m_NextScene = NEXTSCENE.REPLAY;	//リプレイシーンへ
						m_Fade.FadeType = FadeType.FadeOut;
					}
					if (m_PadMonitor.IsBorBack())
					{
						m_NextScene = NEXTSCENE.TITLE;	//タイトルへ
						m_Fade.FadeType = FadeType.FadeOut;
					}
					break;
			}

			//フィールド更新
			for (int depth = 0; depth < 5; ++depth)
			{
				for (int width = 0; width < 5; ++width)
				{
					m_FieldPanel[depth][width].Update(gametime);
				}
			}

			//オブジェクト更新
			m_FieldObject.Update(gametime);

			//カメラ更新
			m_CamAmount += 0.010f;
			// The amount rises by 0.01 per frame and wraps at 2, so one swing out and back takes
			// 200 frames. Below 1 the camera moves from (0, 4000, 7000) toward (1200, 4000, 6900),
			// and from 1 to 2 it returns. For example, 0.5 and 1.5 both give (600, 4000, 6950).
			if (m_CamAmount >= 2.0f) m_CamAmount -= 2.0f;
			float posX;
			float posZ;
			if (m_CamAmount >= 1.0f)
			{
				posX = MathHelper.Lerp(1200.0f, 0.0f, m_CamAmount - 1.0f);
				posZ = MathHelper.Lerp(6900.0f, 7000.0f, m_CamAmount - 1.0f);
			}
			else
			{
				posX = MathHelper.Lerp(0.0f, 1200.0f, m_CamAmount);
				posZ = MathHelper.Lerp(7000.0f, 6900.0f, m_CamAmount);
			}
			m_Camera.Pos = new Vector3(posX, 4000.0f, posZ);
			// The target is set again each frame so the camera keeps facing the origin as it
			// moves.
			m_Camera.SetTarget(Vector3.Zero);
		}

		private void MainDraw(GameTime gametime)
		{
			//深度バッファ有効
			GraphicsDevice.RenderState.DepthBufferEnable = true;

			//フィールド描画
			for (int depth = 0; depth < 5; ++depth)
			{
				for (int width = 0; width < 5; ++width)
				{
					m_FieldPanel[depth][width].Draw(m_Camera);
				}
			}

			//オブジェクト描画
			m_FieldObject.Draw(m_Camera);

			//スプライト描画
			m_SpriteLayer.Draw(gametime);

			//スコアオブジェクト描画
			m_ScoreObject.Draw(gametime);
			m_ScoreField.Draw(gametime);
			m_ScoreTime.Draw(gametime);
			m_ScoreTotal.Draw(gametime);
			m_TimeMinute.Draw(gametime);
			m_TimeSecond.Draw(gametime);
		}
	}

}

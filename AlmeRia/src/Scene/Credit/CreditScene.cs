/*
 * Plays a scrolling credits roll over a full-screen background. Initialize builds 49 timed text
 * lines, each hidden until its start time. While the fade component is idle, MainProc adds the
 * elapsed game time to a shared clock and moves every started line from y 820 up to y -100 over
 * 12.5 seconds. It stops the final two lines mid-screen. The IsBorBack check, or passing 53
 * seconds, switches the fade to fade-out, and Update later hands over to the title scene.
 */
using System;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using AlmeRia.Scene.Title;

using AlmeRia.Utility;
using AlmeRia.Utility.Sprite;
using AlmeRia.Utility.Component;

namespace AlmeRia.Scene.Credit
{
	/// <summary>
	/// クレジット
	/// </summary>
	class CreditScene : Hound.Scene.Scene
	{
		private FadeComponent m_Fade;
		private ContentManager m_ContentManager;
		
		private PadMonitor m_PadMonitor;

		private SpriteLayer m_SpriteLayer;
		private Texture2D m_TexBG;
		private SpriteFill m_SprBG;

		/// <summary>
		/// One entry per credit line. The update and draw loops walk every slot, so each index must
		/// be filled.
		/// </summary>
		private CreditData[] m_CreditList;
		/// <summary>
		/// Time the scene has run, summed only in frames where MainProc runs, so it pauses while
		/// the guide is open or the fade is busy.
		/// </summary>
		private TimeSpan m_CreditTime;
		/// <summary>
		/// Builds a hidden, uppercased line at 0.3 scale that starts ms milliseconds into the
		/// clock. For example, 1500 becomes a TimeSpan of 1.5 seconds.
		/// </summary>
		private CreditData CreateCreditData(int ms, string text)
		{
			CreditData data = new CreditData(new TimeSpan(0,0,0,0,ms), new FontObject());
			data.text.Initialize(
				Game, GameData.FontObjectResource, text.ToUpper());
			data.text.Scale = new Vector2(0.3f);
			data.text.Visible = false;

			return data;
		}

		public CreditScene(Hound.Scene.SceneManager manager) : base(manager)
		{
		}

		protected override void Initialize()
		{
			m_CreditTime = new TimeSpan();

			m_ContentManager = new ContentManager(Game.Services, "Content");

			Utility.Manager.PlayerManager player =
				Game.Services.GetService(typeof(Utility.Manager.PlayerManager)) as Utility.Manager.PlayerManager;
			m_PadMonitor = new PadMonitor(Game, player.PlayerInfo[0].Index);
			Components.Add(m_PadMonitor);

			m_Fade = new FadeComponent(Game, FadeType.FadeIn);
			Components.Add(m_Fade);

			m_TexBG = m_ContentManager.Load<Texture2D>("Image/Title/start_0");
			m_SprBG = new SpriteFill(m_TexBG);
			m_SprBG.DestRect = new Rectangle(0,0,(int)GameMain.ScreenWidth,(int)GameMain.ScreenHeight);
			m_SprBG.LayerDepth = 1.0f;

			m_SpriteLayer = new SpriteLayer(GraphicsDevice);
			m_SpriteLayer.Entry(m_SprBG);

			// The size 49 matches indices 0 to 48 assigned below. Adding a line means growing this
			// count, since a null slot would throw in MainProc.
			m_CreditList = new CreditData[49];

			// Each line's start time is its ms value. Lines inside a group are 500 ms apart, and
			// gaps of 1000 to 3500 ms separate the groups.
			m_CreditList[0]  = CreateCreditData( 500, "Main Planner");
			m_CreditList[1]  = CreateCreditData(1000, "  AOKI HANA");
			m_CreditList[2]  = CreateCreditData(1500, "  KUDO MEI");


			m_CreditList[3]  = CreateCreditData(3000, "Sub Planner");
			m_CreditList[4]  = CreateCreditData(3500, "  SORAMAME");

			m_CreditList[5]  = CreateCreditData(5000, "Programmer");
			m_CreditList[6]  = CreateCreditData(5500, "  PIKOPON");

			m_CreditList[7]  = CreateCreditData(7000, "Character Designer");
			m_CreditList[8]  = CreateCreditData(7500, "  AOKI HANA");

			m_CreditList[9]  = CreateCreditData( 9000, "Enemy Designer");
			m_CreditList[10] = CreateCreditData( 9500, "  KUDO MEI");

			m_CreditList[11] = CreateCreditData(11000, "Model Designer");
			m_CreditList[12] = CreateCreditData(11500, "  AOKI HANA");
			m_CreditList[13] = CreateCreditData(12000, "  KUDO MEI");
			m_CreditList[14] = CreateCreditData(12500, "  MORI SAKI");
			m_CreditList[15] = CreateCreditData(13000, "  ITO NANA");
			m_CreditList[16] = CreateCreditData(13500, "  ONO RIKA");
			m_CreditList[17] = CreateCreditData(14000, "  UEDA AYA");
			m_CreditList[18] = CreateCreditData(14500, "  SAITO MAI");
			m_CreditList[19] = CreateCreditData(15000, "  HARA KANA");

			m_CreditList[20] = CreateCreditData(15500, "Kazan Designer");
			m_CreditList[21] = CreateCreditData(16000, "  UEDA AYA");

			m_CreditList[22] = CreateCreditData(16500, "Mizu Designer");
			m_CreditList[23] = CreateCreditData(17000, "  ONO RIKA");

			m_CreditList[24] = CreateCreditData(18500, "Motion Designer");
			m_CreditList[25] = CreateCreditData(19000, "  AOKI HANA");
			m_CreditList[26] = CreateCreditData(19500, "  KUDO MEI");
			m_CreditList[27] = CreateCreditData(20000, "  MORI SAKI");
			m_CreditList[28] = CreateCreditData(20500, "  ITO NANA");

			m_CreditList[29] = CreateCreditData(21500, "HUD Designer");
			m_CreditList[30] = CreateCreditData(22000, "  AOKI HANA");
			m_CreditList[31] = CreateCreditData(22500, "  KUDO MEI");

			m_CreditList[32] = CreateCreditData(24000, "Design Adviser");
			m_CreditList[33] = CreateCreditData(24500, "  ZEPHYR OKADA");
			m_CreditList[34] = CreateCreditData(25000, "  ELDER MURATA");

			m_CreditList[35] = CreateCreditData(26500, "Sound");
			m_CreditList[36] = CreateCreditData(27000, "  KANEDA SHO");

			m_CreditList[37] = CreateCreditData(28500, "Localizer");
			m_CreditList[38] = CreateCreditData(29000, "  FUJITA KEN");

			m_CreditList[39] = CreateCreditData(30500, "Debug Chief");
			m_CreditList[40] = CreateCreditData(31000, "  ITO NANA");

			m_CreditList[41] = CreateCreditData(32000, "Debug");
			m_CreditList[42] = CreateCreditData(32500, "  Sample Academy Student");

			m_CreditList[43] = CreateCreditData(34500, "Cooperation");
			m_CreditList[44] = CreateCreditData(35000, "  Sample Academy");

			m_CreditList[45] = CreateCreditData(37500, "Produce");
			m_CreditList[46] = CreateCreditData(38000, "  Groovy Mama");

			// MainProc holds the last two entries in place by index, so any line added after them
			// takes over that role.
			m_CreditList[47] = CreateCreditData(41000, "PRESENT BY");
			m_CreditList[48] = CreateCreditData(41500, "  Example Studio co.,inc.");

		}

		protected override void Dispose()
		{
			if(m_ContentManager != null)
			{
				m_ContentManager.Unload();
				m_ContentManager.Dispose();
				m_ContentManager = null;
			}
		}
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
					// Reached when m_Fade is no longer fading but reports IsEffect, in place of
					// running MainProc.
					SceneManager.ChangeScene(
					new Title.TitleScene(SceneManager));
				}
			}
		}
		protected override void Draw(GameTime gametime)
		{
			MainDraw(gametime);
		}
		private void MainProc(GameTime gametime)
		{
			m_CreditTime = m_CreditTime + gametime.ElapsedGameTime;

			int i;
			int n = m_CreditList.Length;
			for(i=0; i<n; i++)
			{
				// Milliseconds since this line's start, with fractions truncated by the cast. For
				// example, at a clock of 3000 ms the first line (start 500) gives 2500.
				int d_ms = (int)(m_CreditTime.TotalMilliseconds - m_CreditList[i].time.TotalMilliseconds);

				if(d_ms< 0)
				{
					m_CreditList[i].text.Visible = false;
				}
				else
				{
					// Progress over a 12500 ms trip. Continuing the example, 2500 gives rate 0.2
					// and y = 820 + (-100 - 820) * 0.2 = 636.
					float rate = (float)d_ms/12500.0f;
					// The second-to-last line stops at rate 0.54 (y 323.2) and the last at 0.5 (y
					// 360). Both hit their caps at 47750 ms (41000 + 6750, 41500 + 6250), so they
					// freeze together 36.8 pixels apart, the same spacing a 500 ms gap gives while
					// scrolling.
					if(i==n-2 && rate >= 0.54f)
					{
						rate = 0.54f;
					}
					if(i==n-1 && rate >= 0.5f)
					{
						rate = 0.5f;
					}

					// Lines that have travelled the full distance are hidden again. The two capped
					// lines never reach 1.0, so they stay on screen.
					if(rate >= 1.0f)
					{
						m_CreditList[i].text.Visible = false;
					}
					else
					{
						float x = 200.0f;
						float y = MathHelper.Lerp(820.0f, -100.0f, rate);
						m_CreditList[i].text.Pos = new Vector2(x,y);
						m_CreditList[i].text.Visible = true;
					}
				}
			}

			// Passing 53000 ms means 5.25 s after the last lines freeze. This only sets the fade
			// type; Update stops calling MainProc once m_Fade reports fading.
			if(m_PadMonitor.IsBorBack() || 
			   m_CreditTime.TotalMilliseconds > 53000.0)
			{
				m_Fade.FadeType = FadeType.FadeOut;
			}
		}
		private void MainDraw(GameTime gametime)
		{
			m_SpriteLayer.Draw(gametime);

			int i;
			int n = m_CreditList.Length;
			for(i=0; i<n; i++)
			{
				m_CreditList[i].text.Draw(gametime);
			}
		}

		private class CreditData
		{
			public TimeSpan time;
			public FontObject text;

			public CreditData(TimeSpan time, FontObject text)
			{
				this.time = time;
				this.text = text;
			}
		}
	}
}

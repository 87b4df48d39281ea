/*
 * Shows four trap buttons, one per element, each with an off and an on texture. LoadContent loads
 * the eight textures through a private ContentManager, places four sprites in a diamond near the
 * bottom-right corner, and enters them into a SpriteLayer, which Draw renders. ResetBootAction
 * turns every button off, ReadyBootAction turns every button on, and SetBootAction lights only the
 * chosen element, each by swapping a sprite's texture. ToIdx maps an element to the row both
 * arrays share, so the wood, fire, water, earth load order must match it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using AlmeRia.Utility.Sprite;

namespace AlmeRia.Scene.PlayGame
{
	internal class ButtonNavigation : DrawableGameComponent
	{
		private ContentManager m_ContentManager;

		private SpriteLayer m_SpriteLayer;
		/// <summary>
		/// Indexed as [element row][BTNENABLE], with rows in ToIdx order.
		/// </summary>
		private Texture2D[][] m_TexBtns;
		private SpriteObj[] m_SprBtns;

		private ELEMENT m_BtnElem;

		private readonly int ELEMENTNUM = 4;
		/// <summary>
		/// Offset from the bottom-right corner: on a 1280×720 screen the diamond's centre would be
		/// (1140, 590).
		/// </summary>
		private readonly Vector2 BTNCENTER = new Vector2(-140f, -130f);

		public ButtonNavigation(Game game)
			: base(game)
		{
		}

		protected override void LoadContent()
		{
			this.m_BtnElem = ELEMENT.NONE;

			// A separate ContentManager lets UnloadContent unload these textures without touching
			// the game's own content.
			this.m_ContentManager = new ContentManager(this.Game.Services, this.Game.Content.RootDirectory);

			this.m_TexBtns = new Texture2D[ELEMENTNUM][];
			this.m_SprBtns = new SpriteObj[ELEMENTNUM];
			for (int i = 0; i < ELEMENTNUM; i++)
			{
				this.m_TexBtns[i] = new Texture2D[(int)BTNENABLE.NUM];
			}

			this.m_TexBtns[0][0] = this.m_ContentManager.Load<Texture2D>("Image/Game/trap_wood_0");
			this.m_TexBtns[0][1] = this.m_ContentManager.Load<Texture2D>("Image/Game/trap_wood_1");
			this.m_TexBtns[1][0] = this.m_ContentManager.Load<Texture2D>("Image/Game/trap_fire_0");
			this.m_TexBtns[1][1] = this.m_ContentManager.Load<Texture2D>("Image/Game/trap_fire_1");
			this.m_TexBtns[2][0] = this.m_ContentManager.Load<Texture2D>("Image/Game/trap_water_0");
			this.m_TexBtns[2][1] = this.m_ContentManager.Load<Texture2D>("Image/Game/trap_water_1");
			this.m_TexBtns[3][0] = this.m_ContentManager.Load<Texture2D>("Image/Game/trap_earth_0");
			this.m_TexBtns[3][1] = this.m_ContentManager.Load<Texture2D>("Image/Game/trap_earth_1");

			Vector2 center = new Vector2(GameMain.ScreenWidth + BTNCENTER.X, GameMain.ScreenHeight + BTNCENTER.Y);

			// Each sprite starts with its off texture; wood sits at +55 Y, earth at −55 Y, fire at
			// +65 X and water at −65 X from the centre.
			this.m_SprBtns[0] = new SpriteObj(this.m_TexBtns[0][0]);
			this.m_SprBtns[0].Pos = new Vector2(center.X, center.Y + 55f);

			this.m_SprBtns[1] = new SpriteObj(this.m_TexBtns[1][0]);
			this.m_SprBtns[1].Pos = new Vector2(center.X + 65f, center.Y);

			this.m_SprBtns[2] = new SpriteObj(this.m_TexBtns[2][0]);
			this.m_SprBtns[2].Pos = new Vector2(center.X - 65f, center.Y);

			this.m_SprBtns[3] = new SpriteObj(this.m_TexBtns[3][0]);
			this.m_SprBtns[3].Pos = new Vector2(center.X, center.Y - 55f);

			this.m_SpriteLayer = new SpriteLayer(this.Game.GraphicsDevice);
			// Capacity is sized to the four sprites before they are entered.
			this.m_SpriteLayer.Capacity = this.m_SprBtns.Length;
			this.m_SpriteLayer.Entry(this.m_SprBtns);

			base.LoadContent();
		}

		protected override void UnloadContent()
		{
			this.m_SpriteLayer.Clear();

			if (this.m_SprBtns != null)
			{
				for (int i = 0; i < this.m_SprBtns.Length; i++)
				{
					this.m_SprBtns[i] = null;
				}
				this.m_SprBtns = null;
			}

			if (this.m_TexBtns != null)
			{
				for (int i = 0; i < ELEMENTNUM; i++)
				{
					for (int cnt = 0; cnt < (int)BTNENABLE.NUM; cnt++)
					{
						this.m_TexBtns[i][cnt].Dispose();
						this.m_TexBtns[i][cnt] = null;
					}
					this.m_TexBtns[i] = null;
				}
				this.m_TexBtns = null;
			}

			if (this.m_ContentManager != null)
			{
				this.m_ContentManager.Unload();
				this.m_ContentManager.Dispose();
				this.m_ContentManager = null;
			}

			base.UnloadContent();
		}

		public override void Update(GameTime gametime)
		{
			// While the Guide overlay is visible, the base update is skipped.
			if (Guide.IsVisible)
			{
				// ガイドUI
				return;
			}

			base.Update(gametime);
		}

		public override void Draw(GameTime gametime)
		{
			this.m_SpriteLayer.Draw(gametime);

			base.Draw(gametime);
		}

		private enum BTNENABLE
		{
			OFF = 0,
			ON,
			/// <summary>
			/// NUM counts the states and sizes each texture row.
			/// </summary>
			NUM,
		}

		private int ToIdx(ELEMENT elem)
		{
			switch (elem)
			{
			case ELEMENT.WOOD: return 0;
			case ELEMENT.FIRE: return 1;
			case ELEMENT.WATER: return 2;
			case ELEMENT.EARTH: return 3;
			}
			
			// Any other element, ELEMENT.NONE included, maps to 4, equal to ELEMENTNUM, which
			// SetBootAction treats as no button.
			return 4;
		}
		private int ToIdx(BTNENABLE enable)
		{
			switch(enable)
			{
			case BTNENABLE.OFF: return (int)BTNENABLE.OFF;
			case BTNENABLE.ON:	return (int)BTNENABLE.ON;
			}
			
			return (int)BTNENABLE.NUM;
		}

		public void ResetBootAction()
		{
			int offidx = ToIdx(BTNENABLE.OFF);

			int idx_wood = ToIdx(ELEMENT.WOOD);
			int idx_fire = ToIdx(ELEMENT.FIRE);
			int idx_water = ToIdx(ELEMENT.WATER);
			int idx_earth = ToIdx(ELEMENT.EARTH);
			this.m_SprBtns[idx_wood].ResetResource(this.m_TexBtns[idx_wood][offidx]);
			this.m_SprBtns[idx_fire].ResetResource(this.m_TexBtns[idx_fire][offidx]);
			this.m_SprBtns[idx_water].ResetResource(this.m_TexBtns[idx_water][offidx]);
			this.m_SprBtns[idx_earth].ResetResource(this.m_TexBtns[idx_earth][offidx]);

		}
		public void ReadyBootAction()
		{
			int onidx = ToIdx(BTNENABLE.ON);

			int idx_wood = ToIdx(ELEMENT.WOOD);
			int idx_fire = ToIdx(ELEMENT.FIRE);
			int idx_water = ToIdx(ELEMENT.WATER);
			int idx_earth = ToIdx(ELEMENT.EARTH);
			this.m_SprBtns[idx_wood].ResetResource(this.m_TexBtns[idx_wood][onidx]);
			this.m_SprBtns[idx_fire].ResetResource(this.m_TexBtns[idx_fire][onidx]);
			this.m_SprBtns[idx_water].ResetResource(this.m_TexBtns[idx_water][onidx]);
			this.m_SprBtns[idx_earth].ResetResource(this.m_TexBtns[idx_earth][onidx]);
		}
		public void SetBootAction(ELEMENT element)
		{
			// All buttons go off first, so at most one is lit afterwards.
			ResetBootAction();

			int idx = ToIdx(element);
			// For NONE this test fails, leaving every button off and m_BtnElem unchanged.
			if (idx < ELEMENTNUM)
			{
				int onidx = ToIdx(BTNENABLE.ON);
				this.m_SprBtns[idx].ResetResource(this.m_TexBtns[idx][onidx]);
				this.m_BtnElem = element;
			}
		}
	}
}

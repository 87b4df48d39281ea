/*
 * Draws a minimap around a fixed screen point: a compass, up to 16 markers for game objects and a
 * 5×5 grid of tinted panels. DataLoad must run before Update, Draw or any other call, since it
 * creates the content manager, the sprite layer, the marker slots and the panels. A caller
 * registers a marker with Entry, which returns a handle holding a slot index, moves it with Renew
 * using world coordinates, and releases it with Leave. Update then grows or shrinks each marker
 * sprite and advances the panel color fades started by SetElement, and Draw renders what the
 * sprite layer holds.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

using AlmeRia.Utility.Sprite;
using AlmeRia.Utility.Manager;

namespace AlmeRia.Scene.PlayGame
{
    /// <summary>
    /// ゲームマップハンドル
    /// </summary>
    struct GameMapHandle
    {
        /// <summary>
        /// Index into the marker slots. -1 marks a handle with no slot, as returned by Create, or
        /// by Entry when all slots are taken.
        /// </summary>
        public int value { get; set; }

        /// <summary>
        /// ハンドルの生成
        /// </summary>
        /// <returns></returns>
        public static GameMapHandle Create() { return new GameMapHandle { value = -1 }; }

        /// <summary>
        /// ハンドルの有効性チェック
        /// </summary>
        /// <returns></returns>
        public bool Invalid() { return (value == -1); }
    }

    /// <summary>
    /// ゲームマップ管理
    /// </summary>
    class GameMap : DrawableGameComponent
    {
        /// <summary>
        /// Screen position that markers and panels are laid out around; the constructor sets it to
        /// (1100, 170).
        /// </summary>
        readonly Vector2 MAPCENTER;    // マップスプライト中心

        ContentManager  m_ContentManager = null;
        SpriteLayer     m_SpriteLayer = null;

        //=====================================
        // グローバル空間設定
        readonly Vector2 WORLDSIZE = new Vector2(1, 1);// ワールドサイズ
        /// <summary>
        /// Half-width and half-height of the minimap in pixels. Renew maps a world coordinate equal
        /// to WORLDSIZE to 145 pixels from MAPCENTER. The constructor replaces WORLDSIZE's (1, 1)
        /// default with half the world size it is given.
        /// </summary>
        readonly Vector2 MAPSIZE = new Vector2(145, 145);  // マップサイズ 縦横
        /// <summary>
        /// Number of marker slots. It fixes the length of m_MapObjectList and m_MapObjectSpr, so at
        /// most 16 markers are live at once.
        /// </summary>
        readonly int MAPOBJMAX   = 16;   // マップオブジェクト 総数

        //=====================================
        // ゲームマップ オブジェクト
        struct GameMapObject
        {
            /// <summary>
            /// Leave clears this flag. While it is false, Update keeps shrinking the marker sprite
            /// until it is hidden, and Entry may reuse the slot at once.
            /// </summary>
            public bool   live;         // 表示非表示
            public GAMEMAPOBJECTTYPE type;         // 表示オブジェクト
            /// <summary>
            /// Offset from MAPCENTER in pixels, written by Renew.
            /// </summary>
            public Vector2 pos;             // 位置

            public void Clear()
            {
                live = false;
                type = GAMEMAPOBJECTTYPE.NUM;
                pos = new Vector2(0, 0);
            }
        }
        /// <summary>
        /// Marker slots, parallel to m_MapObjectSpr by index; a GameMapHandle value indexes both
        /// arrays.
        /// </summary>
        GameMapObject[] m_MapObjectList = null;

        // 表示テクスチャ
        Texture2D[] m_TexGameObj = null;

        //============================================
        // マップ表示
        Texture2D m_TexMap     =null;
        SpriteObj m_SprMap     =null;
        Texture2D m_TexCompass =null;
        SpriteObj m_SprCompass =null;
        SpriteObj[] m_MapObjectSpr=null;

        //============================================
        // マップ表示2
        struct GameMapPanel
        {
            public SpriteObj    sprite;
            public Color      current;
            public Color      next;
            public float        amount;

            /// <summary>
            /// A panel starts at White with amount 1, so Update leaves it alone until SetElemColor
            /// is called.
            /// </summary>
            public GameMapPanel(SpriteObj s)
            {
                this.sprite = s;
                this.current= Color.White;
                this.next   = Color.White;
                this.amount = 1.0f;
            }
            public void SetElemColor(Color c)
            {
                // The fade starts from the sprite's present color rather than from the old target,
                // so a second call during a fade continues from the current blend.
                current = sprite.Color;
                next = c;
                amount = 0.0f;
            }

            public void Update()
            {
                // Each call adds 0.01, so a full fade takes 100 updates. Once amount reaches 1,
                // the sprite color is no longer written.
                if (amount < 1.0f)
                {
                    amount = Math.Min(amount + 0.01f, 1.0f);
                    sprite.Color = Color.Lerp(current, next, amount);
                }
            }
        }
        /// <summary>
        /// 5×5 panels indexed [i][j]: i sets the horizontal position and j the vertical one.
        /// </summary>
        private GameMapPanel[][] m_SprMapElem=null;

        //============================================
        // メイン処理
        public GameMap(Game game, float xysize)
            : base(game)
        {
            MAPCENTER = new Vector2(1100, 170);

            // Example: xysize 2000 gives WORLDSIZE (1000, 1000), so a world point 1000 units from
            // the origin lands 145 pixels from MAPCENTER, on the edge of the map square.
            WORLDSIZE = new Vector2(xysize / 2, xysize / 2);
        }

        /// <summary>
        /// Update, Draw, Entry and SetElement all use the arrays built here, so this must run
        /// before any of them.
        /// </summary>
        public void DataLoad()
        {
            //-------------------------------------
            // コンテントマネージャーの生成
            m_ContentManager = new ContentManager(Game.Services, Game.Content.RootDirectory);

            //-------------------------------------
            // スプライトレイヤーの生成
            m_SpriteLayer = new SpriteLayer(Game.GraphicsDevice);
            // 2 + 16 + 5·5 = 43 slots. The compass, the 16 marker sprites and the 25 panels are
            // entered below.
            m_SpriteLayer.Capacity = 2 + MAPOBJMAX + 5 * 5;

            //-------------------------------------
            // テクスチャのロード
            m_TexMap     = m_ContentManager.Load<Texture2D>("Image/Game/map_map");
            m_TexCompass = m_ContentManager.Load<Texture2D>("Image/Game/map_houi");

            // ゲームメインオブジェクト
            m_TexGameObj = new Texture2D[(int)GAMEMAPOBJECTTYPE.NUM];
            m_TexGameObj[(int)GAMEMAPOBJECTTYPE.PLAYER]  = m_ContentManager.Load<Texture2D>("Image/Game/map_zenmai");
            m_TexGameObj[(int)GAMEMAPOBJECTTYPE.TRAP]    = m_ContentManager.Load<Texture2D>("Image/Game/map_trap");
            m_TexGameObj[(int)GAMEMAPOBJECTTYPE.MISUMI]  = m_ContentManager.Load<Texture2D>("Image/Game/map_misumi");
            m_TexGameObj[(int)GAMEMAPOBJECTTYPE.SUFIA]   = m_ContentManager.Load<Texture2D>("Image/Game/map_sfia");
            m_TexGameObj[(int)GAMEMAPOBJECTTYPE.TETORA]  = m_ContentManager.Load<Texture2D>("Image/Game/map_tetora");

            //-------------------------------------
            // スプライトの生成
            //-------------------------------------
            // マップ
            m_SprMap = new SpriteObj(m_TexMap);
            // Alpha 192 leaves the map partly see-through.
            m_SprMap.Alpha = 192;
            m_SprMap.LayerDepth = 1.0f;
            m_SprMap.Pos = MAPCENTER;
            // コンパス
            m_SprCompass = new SpriteObj(m_TexCompass);
            // Depth 0.0 here, 0.5 for markers and 0.9 for panels set the order in which the sprite
            // layer draws them.
            m_SprCompass.LayerDepth = 0.0f;
            m_SprCompass.Pos = new Vector2(MAPCENTER.X + 118, MAPCENTER.Y - 118);
            m_SpriteLayer.Entry(m_SprCompass);

            //-------------------------------------
            // ゲームマップオブジェクト
            m_MapObjectList = new GameMapObject[MAPOBJMAX];
            foreach (GameMapObject obj in m_MapObjectList)
            {
                obj.Clear();
            }
            // Each marker starts with a hidden sprite and no texture; Entry assigns the texture
            // when it takes the slot.
            m_MapObjectSpr = new SpriteObj[MAPOBJMAX];
            for (int i = 0; i < MAPOBJMAX; i++)
            {
                m_MapObjectSpr[i] = new SpriteObj(null);
                m_MapObjectSpr[i].LayerDepth = 0.5f;
                m_MapObjectSpr[i].Visible = false;
            }
            m_SpriteLayer.Entry(m_MapObjectSpr);

            //-------------------------------------
            // ゲームマップ領域
            m_SprMapElem = new GameMapPanel[5][];
            // Panels sit 58 pixels apart, and 5 × 58 = 290 = 2 × 145, so the grid spans the whole
            // map square. Example: i = 0 gives X = 1100 − 145 + 0 + 29 = 984, i = 2 gives 1100 and
            // i = 4 gives 1216. For Y, j = 2 gives 170 − 145 + 116 + 28 = 169.
            for (int i = 0; i < 5; i++)
            {
                m_SprMapElem[i] = new GameMapPanel[5];
                for (int j = 0; j < 5; j++)
                {
                    m_SprMapElem[i][j] = new GameMapPanel(new SpriteObj(m_TexMap));
                    m_SprMapElem[i][j].sprite.Alpha = 192;
                    m_SprMapElem[i][j].sprite.LayerDepth = 0.9f;
                    // Each panel draws the whole map texture at one fifth scale.
                    m_SprMapElem[i][j].sprite.Scale = new Vector2(0.2f, 0.2f);
                    Vector2 size = new Vector2(58);
                    Vector2 init = new Vector2(29, 28);
                    Vector2 pos = Vector2.Zero;
                    pos.X = MAPCENTER.X - MAPSIZE.X + (size.X) * i;
                    pos.Y = MAPCENTER.Y - MAPSIZE.Y + (size.Y) * j;
                    m_SprMapElem[i][j].sprite.Pos = init + pos;
                    m_SpriteLayer.Entry(m_SprMapElem[i][j].sprite);
                }
            }
        }

        /// <summary>
        /// ゲームマップオブジェクトの空きを探す
        /// </summary>
        /// <returns></returns>
        int SeekEmptyMapObj()
        {
            // The scan runs from slot 0, so the lowest free slot is reused first. It returns -1
            // when all MAPOBJMAX slots are live.
            for (int i = 0; i < m_MapObjectList.Length; i++)
            {
                if (!m_MapObjectList[i].live) return i;
            }
            return -1;
        }

        /// <summary>
        /// オブジェクトのゲームマップへの登録
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public GameMapHandle Entry(GAMEMAPOBJECTTYPE obj)
        {
            // The handle starts invalid (-1), so when the map is full the caller gets a handle
            // that Renew and Leave ignore.
            GameMapHandle ret = GameMapHandle.Create();

            ret.value = SeekEmptyMapObj();
            if (!ret.Invalid())
            {
                m_MapObjectList[ret.value].live = true;
                m_MapObjectList[ret.value].type = obj;
                // Only types with a texture loaded in DataLoad are accepted; any other value, such
                // as NUM, throws.
                switch (obj)
                {
                    case GAMEMAPOBJECTTYPE.MISUMI:
                    case GAMEMAPOBJECTTYPE.SUFIA:
                    case GAMEMAPOBJECTTYPE.TETORA:
                    case GAMEMAPOBJECTTYPE.TRAP:
                    case GAMEMAPOBJECTTYPE.PLAYER:
                        m_MapObjectSpr[ret.value].ResetResource(
                            m_TexGameObj[(int)obj]);
                        // Zero scale makes the marker grow in from nothing over the following
                        // Update calls.
                        m_MapObjectSpr[ret.value].Scale = Vector2.Zero;
                        break;
                    default:
                        throw new Exception("illegal map object type");
                }
            }
            return ret;
        }

        /// <summary>
        /// オブジェクトのゲームマップからの削除
        /// </summary>
        /// <param name="hdl"></param>
        public void Leave(GameMapHandle hdl)
        {
            // This only marks the slot dead. Update then shrinks the sprite away over about ten
            // frames.
            if (!hdl.Invalid())
            {
                m_MapObjectList[hdl.value].live = false;
            }
        }

        /// <summary>
        /// オブジェクトの再配置
        /// </summary>
        /// <param name="hdl"></param>
        /// <param name="worldpos"></param>
        public void Renew(GameMapHandle hdl, Vector2 worldpos)
        {
            // Each axis is scaled by MAPSIZE / WORLDSIZE and keeps its sign. Example: with
            // WORLDSIZE 1000, worldpos (-500, 250) gives ratios 0.5 and 0.25, so pos becomes
            // (-72.5, 36.25) and Update draws the marker at (1027.5, 206.25). Values are not
            // clamped, so points beyond WORLDSIZE land outside the map square.
            if (!hdl.Invalid())
            {
                // 横軸チェック
                float ratio = Math.Abs(worldpos.X) / (WORLDSIZE.X);
                m_MapObjectList[hdl.value].pos.X = MAPSIZE.X * ratio;
                if (worldpos.X < 0)
                    m_MapObjectList[hdl.value].pos.X =
                    -(m_MapObjectList[hdl.value].pos.X);
                // 縦軸チェック
                ratio = Math.Abs(worldpos.Y) / (WORLDSIZE.Y);
                m_MapObjectList[hdl.value].pos.Y = MAPSIZE.Y * ratio;
                if (worldpos.Y < 0)
                    m_MapObjectList[hdl.value].pos.Y =
                    -(m_MapObjectList[hdl.value].pos.Y);
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="gametime"></param>
        public override void Update(GameTime gametime)
        {
            // While the system guide is shown, markers and panel fades freeze, and base.Update is
            // skipped as well.
            if (Guide.IsVisible)
            {
                return;
            }
            //-----------------------------
            // マップオブジェクト
            for (int i = 0; i < m_MapObjectList.Length; i++)
            {
                // Dead slots get their position refreshed too, so a marker that is shrinking out
                // stays at its last Renew position.
                m_MapObjectSpr[i].Pos = MAPCENTER + m_MapObjectList[i].pos;
                if (m_MapObjectList[i].live)
                {
                    // A live marker grows by 0.1 per frame and is capped at 1, so it reaches full
                    // size in about ten frames.
                    Vector2 tmpscale = m_MapObjectSpr[i].Scale;
                    tmpscale = new Vector2(tmpscale.X + 0.1f, tmpscale.Y + 0.1f);
                    if (tmpscale.X > 1)
                        tmpscale = Vector2.One;
                    m_MapObjectSpr[i].Visible = true;
                    m_MapObjectSpr[i].Scale = tmpscale;
                }
                else
                {
                    Vector2 tmpscale = m_MapObjectSpr[i].Scale;
                    tmpscale = new Vector2(tmpscale.X - 0.1f, tmpscale.Y - 0.1f);
                    // A dead marker shrinks by 0.1 per frame. Once its scale drops below zero, the
                    // sprite is hidden and the scale stays at zero until Entry reuses the slot.
                    if (tmpscale.X < 0)
                    {
                        m_MapObjectSpr[i].Visible = false;
                        tmpscale = Vector2.Zero;
                    }
                    m_MapObjectSpr[i].Scale = tmpscale;
                }
            }
            //----------------------------
            // マップ
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    // Advances each panel's color fade started by SetElement.
                    m_SprMapElem[i][j].Update();
                }
            }


            base.Update(gametime);
        }

        public override void Draw(GameTime gametime)
        {
            // Only the sprites entered in the layer during DataLoad are drawn here.
            m_SpriteLayer.Draw(gametime);
            base.Draw(gametime);
        }

        protected override void UnloadContent()
        {
            // The layer is cleared first, so it holds no references to the sprites released below.
            m_SpriteLayer.Clear();

            m_SprMap     = null;
            m_SprCompass = null;
            
            for (int i = 0; i < MAPOBJMAX; i++) { m_MapObjectSpr[i]=null; }
            m_MapObjectSpr = null;

            for (int i = 0; i < 5; i++) { m_SprMapElem[i] = null; }
            m_SprMapElem = null;

            // Textures are disposed before the content manager that loaded them is unloaded.
            if (m_TexMap != null)     { m_TexMap.Dispose(); m_TexMap = null; }
            if (m_TexCompass != null) { m_TexCompass.Dispose(); m_TexCompass = null; }

            if (m_TexGameObj != null)
            {
                for (int i = 0; i < m_TexGameObj.Length; i++)
                {
                    m_TexGameObj[i].Dispose();
                    m_TexGameObj[i] = null;
                }
                m_TexGameObj = null;
            }
            if (m_ContentManager != null)
            {
                // Unload releases what this manager loaded; Dispose then frees the manager itself.
                m_ContentManager.Unload();
                m_ContentManager.Dispose();
                m_ContentManager = null;
            }

            base.UnloadContent();
        }

        /// <summary>
        /// row picks the horizontal panel index and column the vertical one, matching how DataLoad
        /// lays out [i][j]; both must be 0 to 4. Each listed element sets a target color and starts
        /// a fade from the panel's current color. Elements not listed leave the panel unchanged.
        /// </summary>
        public void SetElement(int row, int column, FIELDELEMENT elem)
        {
            switch (elem)
            {
                case FIELDELEMENT.NONE  : m_SprMapElem[row][column].SetElemColor(Color.White); break;

                case FIELDELEMENT.WOOD1 : m_SprMapElem[row][column].SetElemColor(Color.Green); break;
                case FIELDELEMENT.WOOD2 : m_SprMapElem[row][column].SetElemColor(Color.OliveDrab); break;

                case FIELDELEMENT.FIRE1 : m_SprMapElem[row][column].SetElemColor(Color.Orange); break;
                case FIELDELEMENT.FIRE2 : m_SprMapElem[row][column].SetElemColor(Color.Red); break;

                case FIELDELEMENT.WATER1: m_SprMapElem[row][column].SetElemColor(Color.Aqua); break;
                case FIELDELEMENT.WATER2: m_SprMapElem[row][column].SetElemColor(Color.Blue); break;

                case FIELDELEMENT.EARTH1: m_SprMapElem[row][column].SetElemColor(Color.Yellow); break;
                case FIELDELEMENT.EARTH2: m_SprMapElem[row][column].SetElemColor(Color.YellowGreen); break;
            }
        }
    }
}

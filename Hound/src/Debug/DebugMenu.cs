/*
 * Runs a vertical debug menu of MenuEntry items that any of the four gamepads can drive. The
 * constructor creates one PadTrigger per player and adds them to Components. It also sets up a
 * separate ContentManager rooted at Content/Debug. LoadContent then builds the SpriteBatch and
 * loads the font through that manager, so Draw can only run after LoadContent. Each Update handles
 * at most one move or select action, wrapping the selected index at both ends of Entries, and then
 * updates every entry with a flag saying whether it is the selected one. Draw stacks the entries
 * downward and draws an optional centered title above them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Hound.Utility;
using Hound.Input;

namespace Hound.Debug
{
    /// <summary>デバッグメニューを定義します</summary>
    public class DebugMenu : HierarchicalDrawableComponent
    {
        //パッドトリガ
        private PadTrigger[] padtrigger;
        //現在選択されているメニュー項目
        private int selectedEntry = 0;

        /// <summary>メニュー描画を行うスプライトバッチを取得します</summary>
        public SpriteBatch SpriteBatch { get; private set; }
        /// <summary>使用するフォントを取得します</summary>
        public SpriteFont Font { get; private set; }
        /// <summary>デバッグメニュー用のコンテンツマネージャを取得します</summary>
        public ContentManager Content {get;private set; }
        /// <summary>メニュー項目を取得します</summary>
        public List<MenuEntry> Entries { get; private set; }
        /// <summary>メニューのタイトルを取得、指定します</summary>
        public string Title { get; set; }


        /// <summary>DebugMenu クラスのインスタンスを初期化します</summary>
        public DebugMenu(Game game)
            : base(game)
        {
            //メニュー項目の入れ物
            Entries = new List<MenuEntry>();
            //パッド入力
            padtrigger = new PadTrigger[4];
            // Slots 0 to 3 match PlayerIndex One to Four, so any connected pad can drive the menu.
            padtrigger[0] = new PadTrigger(game, PlayerIndex.One);
            padtrigger[1] = new PadTrigger(game, PlayerIndex.Two);
            padtrigger[2] = new PadTrigger(game, PlayerIndex.Three);
            padtrigger[3] = new PadTrigger(game, PlayerIndex.Four);
            // Update only reads these triggers and never updates them itself; they are held in
            // Components alongside any other child components.
            Components.Add(padtrigger[0]);
            Components.Add(padtrigger[1]);
            Components.Add(padtrigger[2]);
            Components.Add(padtrigger[3]);

            //ゲームサービスからコンテンツマネージャを作成
            Content = new ContentManager(game.Services);
            // The menu's assets live in its own ContentManager, apart from the game's; the font
            // loaded in LoadContent is looked up under this folder, and UnloadContent releases
            // only what this manager loaded.
            Content.RootDirectory = "Content/Debug";
        }


        /// <summary>必要なデータを作成、初期化します</summary>
        public override void Initialize()
        {

            base.Initialize();
        }
        /// <summary>描画に必要なデータを作成、コンテンツを読み込みます</summary>
        protected override void LoadContent()
        {
            //スプライトバッチ作成
            SpriteBatch = new SpriteBatch(Game.GraphicsDevice);
            //コンテンツ読み込み
            Font = Content.Load<SpriteFont>("PresentFont");

            base.LoadContent();
        }
        /// <summary>描画に使用した全てのデータの解放処理を行います</summary>
        protected override void UnloadContent()
        {
            // SpriteBatch and Font exist only between LoadContent and UnloadContent, and Draw uses
            // both.
            SpriteBatch.Dispose();
            Content.Unload();
            base.UnloadContent();
        }

        /// <summary>描画に使用した全てのデータの解放処理を行います</summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>指定したメニュー項目の処理を実行します</summary>
        public virtual void OnSelectEntry(int entryIndex)
        {
            // Rejects negative indexes and indexes at or past Count; with an empty Entries list
            // every index throws, including the 0 that Update passes on A or Start.
            if (entryIndex < 0 || Entries.Count <= entryIndex)
            {
                throw new InvalidOperationException("指定されたインデックスは無効です。");
            }
            // The entry itself carries out the selection; overrides of this virtual method can add
            // behaviour around that call.
            Entries[entryIndex].OnSelectEntry();
        }




        /// <summary>メニュー項目の選択、実行、更新を行います</summary>
        public override void Update(GameTime gameTime)
        {
            // Resets selection if entries were removed.
            if (selectedEntry >= Entries.Count)
            {
                selectedEntry = 0;
            }

            // The base update runs before the pad triggers are read below.
            base.Update(gameTime);

            // Pads are checked in player order and the first pad with a recognised input wins.
            // Every branch breaks, so at most one move or select happens per frame even if several
            // pads press at once.
            for (int i = 0; i < padtrigger.Length; i++)
            {
                // Move to the previous menu entry?
                if (padtrigger[i].IsPress(Buttons.DPadUp) || padtrigger[i].IsLeftStickUp())
                {
                    selectedEntry--;
                    // Moving up from the first entry wraps to the last: with 3 entries, 0 becomes
                    // -1 and then 2.
                    if (selectedEntry < 0)
                    {
                        selectedEntry = Entries.Count - 1;
                        break;
                    }
                    else { break; }
                }
                // Move to the next menu entry?
                else if (padtrigger[i].IsPress(Buttons.DPadDown) || padtrigger[i].IsLeftStickDown())
                {
                    selectedEntry++;

                    // Moving down from the last entry wraps to the first: with 3 entries, 2
                    // becomes 3 and then 0.
                    if (selectedEntry >= Entries.Count)
                    {
                        selectedEntry = 0;
                        break;
                    }
                    else { break; }
                }
                else if (padtrigger[i].IsPress(Buttons.A) ||
                         padtrigger[i].IsPress(Buttons.Start))
                {
                    // A or Start runs the highlighted entry through the virtual OnSelectEntry, so
                    // overrides take effect here too.
                    OnSelectEntry(selectedEntry);
                    break;
                }
            }


            // Every entry is updated every frame, not only the selected one, and each is told
            // whether it is the highlighted one.
            for (int i = 0; i < Entries.Count; i++)
            {
                bool selected = (i == selectedEntry);
                Entries[i].Update(selected, gameTime);
            }
        }

        /// <summary>メニューの描画を行います</summary>
        public override void Draw(GameTime gameTime)
        {
            // Only the width is needed, to center the title horizontally.
            float W = GraphicsDevice.Viewport.Width;

            // Entries start at a fixed point and stack downward; each entry's own GetHeight sets
            // the gap to the next, so entries of different heights do not overlap.
            Vector2 position = new Vector2(100, 150);

            // Draw each menu entry in turn.
            SpriteBatch.Begin();
            for (int i = 0; i < Entries.Count; i++)
            {
                MenuEntry menuEntry = Entries[i];

                bool isSelected = (i == selectedEntry);

                menuEntry.Draw(this, position, isSelected, gameTime);
                position.Y += menuEntry.GetHeight(this);
            }

            if (!string.IsNullOrEmpty(Title))
            {
                // Draw the menu title centered on the screen
                Vector2 titlePosition = new Vector2(W / 2, 80);
                // Using half the measured size as the origin puts the text's center on
                // titlePosition, and the 1.25 scale grows the text around that center: on a
                // 1280-wide viewport the title is centered at x 640, y 80.
                Vector2 titleOrigin = Font.MeasureString(Title) / 2;
                Color titleColor = new Color(192, 192, 192, 255);
                float titleScale = 1.25f;

                SpriteBatch.DrawString(Font, Title, titlePosition, titleColor, 0,
                                        titleOrigin, titleScale, SpriteEffects.None, 0);
            }

            SpriteBatch.End();

            // The entries and title are drawn and the batch is ended before the base draw runs.
            base.Draw(gameTime);
        }
    }
}

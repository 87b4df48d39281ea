/*
 * Drives the title from its press-start screen into the help page, into the credits (which scroll
 * and then end by themselves or on B), and into the trial Unlock entry, which opens the
 * marketplace. OpenTitleMenu is shared by all three tests; it waits on output offsets so that only
 * lines written after a mark can match, which matters when the title is entered a second time. The
 * credits test reads private credit fields by reflection through PlayGame.Field.
 */
using System;
using AlmeRia.Scene.Credit;
using AlmeRia.Scene.Help;
using AlmeRia.Scene.Title;
using AlmeRia.Utility;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace AlmeRia.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Waits for the title's press start, presses Start, then moves the menu cursor down
        /// from Game Start; returns what the screen showed from the menu's first line on.
        /// </summary>
        private static string OpenTitleMenu(GameDriver game, int downs)
        {
            // Without this mark a press-start logo from an earlier visit to the title would end
            // the wait at once.
            int mark = game.Output.Length;
            game.WaitScene<TitleScene>();
            game.TickUntil(() => game.Output.IndexOf("Image/Title/rogo_pessstart", mark) >= 0, "press start");
            game.Press('S');
            mark = game.Output.Length;
            game.TickUntil(() => game.Output.IndexOf("Image/Title/rogo_help", mark) >= 0, "title menu");
            // The menu gets 120 frames before the first cursor press, and each press then gets 10
            // frames.
            game.Ticks(120);
            for (int i = 0; i < downs; i++)
            {
                game.Press('2');
                game.Ticks(10);
            }
            // The returned text starts at the menu's first drawn line, so callers can check which
            // entries were shown.
            return game.Output.Substring(mark);
        }

        [Fact]
        public void StartReachesTitleMenuAndOpensHelp()
        {
            using (GameDriver game = new GameDriver())
            {
                // Game Start, Help.
                OpenTitleMenu(game, 1);
                game.Press('A');
                game.WaitScene<HelpScene>();
                game.TickUntil(() => game.Output.Contains("Image/Help/01_KeyConfig"), "help page on screen");
            }
        }

        [Fact]
        public void CreditsScrollThenReturnToTitleByThemselvesOrEarlyOnB()
        {
            using (GameDriver game = new GameDriver())
            {
                // Game Start, Help, Credits.
                OpenTitleMenu(game, 2);
                game.Press('A');
                CreditScene credits = game.WaitScene<CreditScene>();
                // The first credit entry and its text field are reached by reflection, as they are
                // not public.
                object first = PlayGame.Field<Array>(credits, "m_CreditList").GetValue(0);
                FontObject name = (FontObject)first.GetType().GetField("text").GetValue(first);
                game.TickUntil(() => name.Visible, "first name on screen");
                // After 60 frames a smaller Y means the name has moved up.
                float y = name.Pos.Y;
                game.Ticks(60);
                Assert.True(name.Pos.Y < y, "the first name moves up the screen");

                // With no key the credits run about 53 s, then go back to the title.
                game.Ticks(2900);
                Assert.True(PlayGame.Field<TimeSpan>(credits, "m_CreditTime").TotalSeconds > 45, "with no key the credits run on");
                game.WaitScene<TitleScene>();

                OpenTitleMenu(game, 2);
                game.Press('A');
                credits = game.WaitScene<CreditScene>();
                // B comes after 120 frames (2 s), so a credit time under 5 s shows the credits
                // ended early.
                game.Ticks(120);
                game.Press('B');
                game.WaitScene<TitleScene>();
                Assert.True(PlayGame.Field<TimeSpan>(credits, "m_CreditTime").TotalSeconds < 5, "B leaves the credits early");
            }
        }

        [Fact]
        public void UnlockInTrialOpensMarketplaceAndKeepsTheTrialMenu()
        {
            using (GameDriver game = new GameDriver())
            {
                // Game Start, Help, Credits, Unlock.
                OpenTitleMenu(game, 3);
                game.Press('A');
                // After the marketplace opens for player one the game is still in trial mode, and
                // a menu opened again with no cursor moves still shows the unlock entry.
                game.TickUntil(() => game.Output.Contains("marketplace: One"), "marketplace");
                Assert.True(Guide.IsTrialMode);
                Assert.Contains("Image/Title/rogo_unlockgame", OpenTitleMenu(game, 0));
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using AlmeRia.Scene.ModelCheck;
using AlmeRia.Scene.Result;
using AlmeRia.Scene.Title;
using Hound.Debug;
using Xunit;

namespace AlmeRia.Tests
{
    public class RootMenuTests : IDisposable
    {
        // The Result and ResultCheck entries write into the shared GameData.ResultData; with none
        // before and after each test, every game starts from the fresh (empty) result data.
        public RootMenuTests() { GameData.ResultData = null; }

        public void Dispose() { GameData.ResultData = null; }

        /// <summary>Starts with "rootmenu", presses Start on "Press Start" and waits for the scene list.</summary>
        private static GameDriver OpenMenu()
        {
            GameDriver game = new GameDriver("rootmenu");
            try
            {
                game.WaitScene<RootMenu>();
                game.TickUntil(() => game.Output.Contains("\"Press Start\" \"RootMenu\""), "Press Start entry");
                game.Press('S');
                game.TickUntil(() => game.Output.Contains(
                    "\"Title\" \"Help\" \"Result\" \"Credit\" \"PlayGame\" \"ModelCheck\" \"ResultCheck\" \"RootMenu\""), "scene list");
                return game;
            }
            catch
            {
                game.Dispose();
                throw;
            }
        }

        /// <summary>The last screen line the renderer stand-in wrote.</summary>
        private static string Screen(GameDriver game)
        {
            return game.Output.Split('\n').Last(line => line.StartsWith("frame "));
        }

        /// <summary>The rating image of result index idx, in either language folder.</summary>
        private static bool ShowsRating(GameDriver game, int idx)
        {
            return Regex.IsMatch(Screen(game), "Image/Result/(en/e_|ja/)" + idx.ToString("D2") + "\\b");
        }

        [Fact]
        public void RootMenuArgumentOpensResultWithSampleRating()
        {
            using (GameDriver game = OpenMenu())
            {
                // Title, Help, Result: two down.
                game.Press('2');
                game.Ticks(1);
                game.Press('2');
                game.Ticks(1);
                game.Press('A');
                game.WaitScene<ResultScene>();
                // The sample field's four water panels at (1,1) (1,3) (3,1) (3,3) are rating 42.
                game.TickUntil(() => ShowsRating(game, 42), "rating 42 of the sample data");
            }
        }

        [Fact]
        public void ModelCheckCyclesCharacterBothWays()
        {
            using (GameDriver game = OpenMenu())
            {
                // Up from Title wraps to ResultCheck, once more is ModelCheck.
                game.Press('8');
                game.Ticks(1);
                game.Press('8');
                game.Ticks(1);
                game.Press('A');
                ModelCheckScene scene = game.WaitScene<ModelCheckScene>();
                game.TickUntil(() => Screen(game).Contains("\"OBJECT\""), "object mode");
                // The right trigger goes OBJECT -> FIELD -> CHARA.
                game.Press('e');
                game.TickUntil(() => Screen(game).Contains("\"FIELD\""), "field mode");
                game.Press('e');
                game.TickUntil(() => Screen(game).Contains("\"CHARA\""), "chara mode");

                // Placeholder models have no meshes, so which character shows is read from the scene.
                List<CheckChara> charas = (List<CheckChara>)typeof(ModelCheckScene)
                    .GetField("m_CharaWork", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(scene);
                Func<string> shown = () => string.Join(",", Enumerable.Range(0, charas.Count).Where(i => charas[i].AnimModel.Visible));
                Assert.Equal("0", shown());
                game.Press('E');
                game.TickUntil(() => shown() == "1", "next character");
                game.Press('Q');
                game.TickUntil(() => shown() == "0", "previous character");
                game.Press('Q');
                game.TickUntil(() => shown() == (charas.Count - 1).ToString(), "wrap to the last character");
            }
        }

        [Fact]
        public void ResultCheckEditsPanelsAndRerates()
        {
            using (GameDriver game = OpenMenu())
            {
                game.Press('8');
                game.Ticks(1);
                game.Press('A');
                game.WaitScene<ResultCheckScene>();
                // Empty field with no objects: rating 45. Input is read once the fade-in is over.
                game.TickUntil(() => ShowsRating(game, 45) && !Screen(game).Contains("Image/Black01"), "rating 45 after the fade");
                game.Ticks(2);

                // The cursor starts at the centre (2,2): left, then A puts wood on (2,1).
                game.Press('4');
                game.Ticks(1);
                game.Press('A');
                game.TickUntil(() => ShowsRating(game, 47), "rating 47 for a single side panel");
                // Two right to (2,3), wood again: (2,1) and (2,3) are rating 40.
                game.Press('6');
                game.Ticks(1);
                game.Press('6');
                game.Ticks(1);
                game.Press('A');
                game.TickUntil(() => ShowsRating(game, 40), "rating 40 for the two side panels");
                // The right shoulder clears (2,3) again.
                game.Press('E');
                game.TickUntil(() => ShowsRating(game, 47), "rating 47 after clearing a panel");
            }
        }

        [Fact]
        public void DebugMenuSelectionEqualToCountResetsInsteadOfThrowing()
        {
            using (GameDriver game = OpenMenu())
            {
                // Up from Title selects the last entry, ResultCheck (index 6); then the list shrinks
                // to 6 entries, so the selection equals Count.
                game.Press('8');
                game.Ticks(1);
                DebugMenu menu = game.Scenes.ActiveScene.Components.OfType<DebugMenu>().Single();
                menu.Entries.RemoveAt(menu.Entries.Count - 1);
                // The selection goes back to the first entry, Title.
                game.Press('A');
                game.WaitScene<TitleScene>();
            }
        }
    }
}

using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using AlmeRia.Scene.PlayGame;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Xunit;

namespace AlmeRia.Tests
{
    /// <summary>Runs PlayGameScene from the root menu's PlayGame entry and reads the scene's own objects.</summary>
    internal static class PlayGame
    {
        /// <summary>Starts play and runs until the enemy table has put out its first three enemies.</summary>
        public static PlayGameScene Start(GameDriver game)
        {
            game.WaitScene<RootMenu>();
            game.TickUntil(() => game.Output.Contains("\"Press Start\" \"RootMenu\""), "Press Start entry");
            game.Press('S');
            game.TickUntil(() => game.Output.Contains("\"PlayGame\""), "scene list");
            // Up from Title wraps to ResultCheck, then ModelCheck, then PlayGame.
            for (int i = 0; i < 3; i++)
            {
                game.Press('8');
                game.Ticks(1);
            }
            game.Press('A');
            PlayGameScene scene = game.WaitScene<PlayGameScene>();
            game.TickUntil(() => Enemies(scene).Count(e => e != null) == 3, "the first three enemies");
            return scene;
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>The enemy in each slot of the scene's enemy table, null where the slot is free.</summary>
        public static BaseGameEnemy[] Enemies(PlayGameScene scene)
        {
            return Field<Array>(scene, "m_EnemyWork").Cast<object>()
                .Select(work => (BaseGameEnemy)work.GetType().GetProperty("Chara").GetValue(work)).ToArray();
        }
    }

    public class PlayFaultTests
    {
        [Fact]
        public void TrapFiredOnSuicidedEnemyKeepsPlayGoing()
        {
            using (GameDriver game = new GameDriver("rootmenu"))
            {
                PlayGameScene scene = PlayGame.Start(game);
                BaseGameEnemy enemy = PlayGame.Enemies(scene)[0];
                GameTrap trap = PlayGame.Field<GameTrap>(scene, "m_Trap");

                // SuicideEnemy's call when the enemy table lowers its count; then a trap is set
                // and fired where the enemy shrinks away. The hit test tries slot 0 first.
                enemy.ChangeDead();
                trap.SetTrap(enemy.Pos);
                trap.BootTrap(ELEMENT.FIRE);
                game.TickUntil(() => trap.State == TRAPSTATE.NONE && PlayGame.Enemies(scene)[0] != enemy, "trap and suicide over");
                // The boot motion passed 20% of its length on one of those frames.
                Assert.Contains("audio: play 03_15SE_Trap1", game.Output);
            }
        }

        [Fact]
        public void EnemiesOnOnePointArePushedApart()
        {
            using (GameDriver game = new GameDriver("rootmenu"))
            {
                PlayGameScene scene = PlayGame.Start(game);
                BaseGameEnemy[] enemies = PlayGame.Enemies(scene);
                enemies[1].Pos = enemies[0].Pos;
                typeof(PlayGameScene).GetMethod("CalcCollision_Enemy_Enemy", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(scene, null);
                Assert.False(float.IsNaN(enemies[0].Pos.X) || float.IsNaN(enemies[1].Pos.X));
                Assert.Equal(enemies[0].Collision.Radius + enemies[1].Collision.Radius, (enemies[0].Pos - enemies[1].Pos).Length(), 3);
            }
        }

        [Fact]
        public void RightTriggerHeldWithTheStickRunsTwiceAsFar()
        {
            using (GameDriver game = new GameDriver("rootmenu"))
            {
                PlayGameScene scene = PlayGame.Start(game);
                object work = PlayGame.Field<object>(scene, "m_PlayerWork");
                GamePlayer player = (GamePlayer)work.GetType().GetProperty("Chara").GetValue(work);

                // KeyProc sets the speed from the pad with no acceleration: RUN_SPEED a frame, twice
                // that with the right trigger held. The scene's PadMonitor updates after the scene,
                // so KeyProc sees the keys a frame late: each is held three frames, the last measured.
                Func<string, bool, float> hold = (keys, boost) =>
                {
                    game.Press(keys);
                    game.Press(keys);
                    Vector2 from = player.Pos;
                    game.Press(keys);
                    Assert.Equal(boost, player.Boost);
                    return (player.Pos - from).Length();
                };
                float run = hold("w", false);
                float boosted = hold("(ew)", true);
                Assert.Equal(run, hold("w", false), 3);
                Assert.True(run > 0f);
                Assert.Equal(2f * run, boosted, 3);
            }
        }

        [Fact]
        public void FieldObjectLoadThreadStaysJoinableOnceFinished()
        {
            FieldObject objects = new FieldObject();
            objects.Initialize(new GameObjectInitParam { Content = new ContentManager(new GameServiceContainer(), "Content") });
            objects.SetCapacity(1);
            FieldInfo loadthread = typeof(FieldObject).GetField("m_LoadThread", BindingFlags.NonPublic | BindingFlags.Instance);

            // A trap hit starts the load. The game thread's "if (m_LoadThread != null)
            // m_LoadThread.Join();" reads the field twice, and the load may finish in between.
            objects.ModelLoadStart(FLDOBJTYPE.岩, ELEMENT.NONE);
            Thread tested = (Thread)loadthread.GetValue(objects);   // the test
            Assert.NotNull(tested);
            tested.Join();                                          // the load finishes
            ((Thread)loadthread.GetValue(objects)).Join();          // the call

            objects.SetObject(FLDOBJTYPE.岩, ELEMENT.NONE, Vector2.Zero);
            objects.Destroy();
        }

        [Fact]
        public void TimeBonusPaysEverySecondAcrossTheMinute()
        {
            using (GameDriver game = new GameDriver("rootmenu"))
            {
                game.WaitScene<RootMenu>();
                using (GameScore score = new GameScore(game.Game))
                {
                    score.Initialize();
                    // Quarter-second frames up to 7:01: the table pays up to 6:01, then 150 a
                    // second for the 60 seconds after it, 7:00 among them.
                    TimeSpan quarter = TimeSpan.FromMilliseconds(250);
                    GameTime frame = new GameTime(TimeSpan.Zero, quarter, TimeSpan.Zero, quarter);
                    for (int i = 0; i < 421 * 4; i++)
                    {
                        score.ScoreTimeBonus(frame);
                    }
                    Assert.Equal(DataList.TimeTable.Sum(t => t.score) + 150 * 60, score.ScoreTime);
                }
                using (GameScore score = new GameScore(game.Game))
                {
                    // A hitch of 3:31 passes the first two thresholds in one frame; both pay.
                    score.Initialize();
                    TimeSpan hitch = new TimeSpan(0, 3, 31);
                    score.ScoreTimeBonus(new GameTime(TimeSpan.Zero, hitch, TimeSpan.Zero, hitch));
                    score.ScoreTimeBonus(new GameTime(TimeSpan.Zero, TimeSpan.Zero, TimeSpan.Zero, TimeSpan.Zero));
                    Assert.Equal(DataList.TimeTable[0].score + DataList.TimeTable[1].score, score.ScoreTime);
                }
            }
        }
    }
}

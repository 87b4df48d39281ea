using System;
using System.Collections.Generic;
using System.Linq;
using AlmeRia.Scene.PlayGame;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace AlmeRia.Tests
{
    public class EnemyTests
    {
        [Fact]
        public void CaptureOfEachEnemyPlacesItsFieldObject()
        {
            using (GameDriver game = new GameDriver("rootmenu"))
            {
                PlayGameScene scene = PlayGame.Start(game);
                BaseGameEnemy[] enemies = PlayGame.Enemies(scene).Take(3).ToArray();
                Assert.Equal(new[] { ENEMYTYPE.SUFIA, ENEMYTYPE.MISUMI, ENEMYTYPE.TETORA }, enemies.Select(e => e.Type));

                // The trap hit test's call (CalcCollision_Trap_Enemy): the trap's position and
                // element, the field element under it.
                foreach (BaseGameEnemy enemy in enemies)
                {
                    enemy.ChangeDamage(enemy.Pos, ELEMENT.WATER, FIELDELEMENT.NONE);
                }
                // Each capture sequence ends on the enemy's own motions; the scene then places the
                // field object GetFieldObjectType names, which it does only with a model.
                game.TickUntil(() => !PlayGame.Enemies(scene).Intersect(enemies).Any(), "the three captures end");
                FldObjPackage[] placed = new FldObjPackage[4];
                PlayGame.Field<FieldObject>(scene, "m_FieldObject").WritePackage(placed);
                Assert.Equal(3, placed.Count(p => p.type != FLDOBJTYPE.無効));
                // Each placed object's model, the one FieldObject loads for its type and element, is drawn.
                Dictionary<FldObjData, Model> models = DataList.FldObjInitList.ToDictionary(i => i.data, i => (Model)null);
                foreach (FldObjPackage p in placed.Where(p => p.type != FLDOBJTYPE.無効))
                {
                    FldObjData data = FldObjData.Create(models, p.type, p.elem);
                    string path = DataList.FldObjInitList.Single(i => i.data.Equals(data)).path;
                    game.TickUntil(() => game.Output.Contains(path + " "), path);
                }
            }
        }

        [Theory]
        [InlineData(ENEMYTYPE.SUFIA)]
        [InlineData(ENEMYTYPE.TETORA)]
        [InlineData(ENEMYTYPE.MISUMI)]
        public void EveryCaptureNamesFieldObjectWithModel(ENEMYTYPE type)
        {
            ContentManager content = new ContentManager(new GameServiceContainer(), "Content");
            Dictionary<FldObjData, Model> models = DataList.FldObjInitList.ToDictionary(i => i.data, i => (Model)null);
            EnemySufia.LoadAhead(content);
            EnemyTetora.LoadAhead(content);
            EnemyMisumi.LoadAhead(content);
            try
            {
                foreach (ENEMYLEVEL level in new[] { ENEMYLEVEL.NORMAL, ENEMYLEVEL.LARGE })
                {
                    foreach (ELEMENT trap in new[] { ELEMENT.WOOD, ELEMENT.FIRE, ELEMENT.WATER, ELEMENT.EARTH })
                    {
                        foreach (FIELDELEMENT field in Enum.GetValues(typeof(FIELDELEMENT)).Cast<FIELDELEMENT>().Where(f => f != FIELDELEMENT.NULL))
                        {
                            BaseGameEnemy enemy = type == ENEMYTYPE.SUFIA ? new EnemySufia(level)
                                : type == ENEMYTYPE.TETORA ? (BaseGameEnemy)new EnemyTetora(level) : new EnemyMisumi(level);
                            // No map, field or player: a capture's calls use none of them.
                            enemy.Initialize(new GameObjectInitParam());
                            enemy.ChangeDamage(Vector2.Zero, trap, field);
                            FLDOBJTYPE objtype;
                            ELEMENT objelem, atkelem;
                            Vector2 pos;
                            enemy.GetFieldObjectType(out objtype, out objelem, out atkelem, out pos);
                            // Throws for a type with no model in the list, as FieldObject's load does.
                            FldObjData.Create(models, objtype, objelem);
                            enemy.Destroy();
                        }
                    }
                }
            }
            finally
            {
                EnemySufia.DeleteAhead();
                EnemyTetora.DeleteAhead();
                EnemyMisumi.DeleteAhead();
            }
        }
    }
}

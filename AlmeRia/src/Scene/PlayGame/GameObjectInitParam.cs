/*
 * Carries the shared scene objects that a game object's Initialize reads. BaseGameChara takes Map,
 * Field, FldObj and Effect, and GamePlayer also takes Trap, Game and Content. SetParam fills every
 * property in one call, and Clear sets all of them back to null.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace AlmeRia.Scene.PlayGame
{
	internal class GameObjectInitParam
	{
		public Game Game { get; set; }
		public ContentManager Content { get; set; }
		public GameMap Map { get; set; }
		public GameTrap Trap { get; set; }
		public GameField Field { get; set; }
		public FieldObject FldObj { get; set; }
		public GamePlayer Player { get; set; }
		public GameEffect Effect { get; set; }

		public void SetParam(
			Game game,
			ContentManager content,
			GameMap map,
			GameTrap trap,
			GameField field,
			FieldObject fldObj,
			GamePlayer player,
			GameEffect effect)
		{
			this.Game = game;
			this.Content = content;
			this.Map = map;
			this.Trap = trap;
			this.Field = field;
			this.FldObj = fldObj;
			this.Player = player;
			this.Effect = effect;
		}
		public void Clear()
		{
			this.Game = null;
			this.Content = null;
			this.Map = null;
			this.Trap = null;
			this.Field = null;
			this.FldObj = null;
			this.Player = null;
			this.Effect = null;
		}
	}
}

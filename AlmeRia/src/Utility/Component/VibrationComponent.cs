using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace AlmeRia.Utility.Component
{
    public class VibrationComponent : GameComponent
    {
        private PlayerIndex padindex;
        private float leftMotor;
        private float rightMotor;
        private int leftTime;
        private int rightTime;

        public VibrationComponent(Game game, PlayerIndex padindex) : base(game)
        {
            this.padindex = padindex;
        }

        /// <summary>
        /// Allows the game component to perform any initialization it needs to before starting
        /// to run.  This is where it can query for any required services and load content.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void Dispose(bool disposing)
        {
            // The motors are stopped on dispose so the pad does not keep rumbling after the
            // component is gone.
            GamePad.SetVibration(this.padindex, 0, 0);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            // 現在の値を減らす
            if (leftTime > 0)
            {
                // Elapsed time is cut to whole milliseconds, so very short updates count as zero
                // and the rumble lasts slightly longer.
                leftTime -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (leftTime <= 0)
                {
                    leftMotor = 0;
                    leftTime = 0;
                }
            }
            if (rightTime > 0)
            {
                rightTime -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (rightTime <= 0)
                {
                    rightMotor = 0;
                    rightTime = 0;
                }
            }
            
            // 値をセット
            GamePad.SetVibration(this.padindex, leftMotor, rightMotor);
            
            base.Update(gameTime);
        }

        /// <summary>
        /// A new call replaces the motor's level and time instead of adding to them; any type other
        /// than Left drives the right motor.
        /// </summary>
        public void Set(MotorType type, float level, int time)
        {
            switch (type)
            {
                case MotorType.Left:
                    leftMotor = level;
                    leftTime = time;
                    break;
                case MotorType.Right:
                default:
                    rightMotor = level;
                    rightTime = time;
                    break;
            }
        }
    }
}

// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Input.GamePad (controller stand-in): player One's pad is the
// keyboard of the terminal, pads Two to Four are disconnected. Each frame (BeginFrame, called by Game) reads its
// keys, and they hold their buttons and sticks together for that one frame:
//   A B X Y face buttons, S Start, Z Back, Q E left/right shoulder, q e left/right trigger,
//   w a s d left stick, i j k l right stick, 8 4 2 6 and the arrow keys DPad.
// At a terminal the keys typed since the last frame are held together in the next; when standard input is
// redirected (a pipe, a file, Console.SetIn) each frame reads one character, or the keys between '(' and ')' held
// together ("(ew)": right trigger and left stick up), so a script is a timeline ('.' = a frame with no key).
// Keys held together add their buttons; each stick key sets its own axis.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Microsoft.Xna.Framework.Input
{
    public static class GamePad
    {
        private static readonly object s_Lock = new object();
        private static GamePadState s_Current = new GamePadState(true, 0, Vector2.Zero, Vector2.Zero);
        private static string s_LastVibration;

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            lock (s_Lock)
            {
                return playerIndex == PlayerIndex.One ? s_Current : new GamePadState();
            }
        }

        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            // The game sets the motors every frame; a line is written when they change.
            string line = "vibration: " + playerIndex + " "
                + leftMotor.ToString(CultureInfo.InvariantCulture) + " " + rightMotor.ToString(CultureInfo.InvariantCulture);
            lock (s_Lock)
            {
                if (line != s_LastVibration)
                {
                    s_LastVibration = line;
                    Console.WriteLine(line);
                }
            }
            return playerIndex == PlayerIndex.One;
        }

        /// <summary>Start of a frame: reads the frame's keys; every GetState until the next call returns what they hold.</summary>
        internal static void BeginFrame()
        {
            Buttons buttons = 0;
            Vector2 left = Vector2.Zero;
            Vector2 right = Vector2.Zero;

            foreach (ConsoleKeyInfo key in ReadKeys())
            {
                switch (key.KeyChar)
                {
                case 'A': buttons |= Buttons.A; break;
                case 'B': buttons |= Buttons.B; break;
                case 'X': buttons |= Buttons.X; break;
                case 'Y': buttons |= Buttons.Y; break;
                case 'S': buttons |= Buttons.Start; break;
                case 'Z': buttons |= Buttons.Back; break;
                case 'Q': buttons |= Buttons.LeftShoulder; break;
                case 'E': buttons |= Buttons.RightShoulder; break;
                case 'q': buttons |= Buttons.LeftTrigger; break;
                case 'e': buttons |= Buttons.RightTrigger; break;
                case 'w': buttons |= Buttons.LeftThumbstickUp; left.Y = 1f; break;
                case 'a': buttons |= Buttons.LeftThumbstickLeft; left.X = -1f; break;
                case 's': buttons |= Buttons.LeftThumbstickDown; left.Y = -1f; break;
                case 'd': buttons |= Buttons.LeftThumbstickRight; left.X = 1f; break;
                case 'i': buttons |= Buttons.RightThumbstickUp; right.Y = 1f; break;
                case 'j': buttons |= Buttons.RightThumbstickLeft; right.X = -1f; break;
                case 'k': buttons |= Buttons.RightThumbstickDown; right.Y = -1f; break;
                case 'l': buttons |= Buttons.RightThumbstickRight; right.X = 1f; break;
                case '8': buttons |= Buttons.DPadUp; break;
                case '4': buttons |= Buttons.DPadLeft; break;
                case '2': buttons |= Buttons.DPadDown; break;
                case '6': buttons |= Buttons.DPadRight; break;
                default:
                    switch (key.Key)
                    {
                    case ConsoleKey.UpArrow: buttons |= Buttons.DPadUp; break;
                    case ConsoleKey.LeftArrow: buttons |= Buttons.DPadLeft; break;
                    case ConsoleKey.DownArrow: buttons |= Buttons.DPadDown; break;
                    case ConsoleKey.RightArrow: buttons |= Buttons.DPadRight; break;
                    }
                    break;
                }
            }

            lock (s_Lock)
            {
                s_Current = new GamePadState(true, buttons, left, right);
            }
        }

        private static IEnumerable<ConsoleKeyInfo> ReadKeys()
        {
            TextReader input = Console.In;
            if (Console.IsInputRedirected || !IsTerminalReader(input))
            {
                // One character per frame, or the keys between '(' and ')'; end of input is no key.
                int c = input.Read();
                if (c != '(')
                {
                    if (c >= 0) yield return new ConsoleKeyInfo((char)c, 0, false, false, false);
                    yield break;
                }
                while ((c = input.Read()) >= 0 && c != ')')
                {
                    yield return new ConsoleKeyInfo((char)c, 0, false, false, false);
                }
                yield break;
            }
            while (Console.KeyAvailable)
            {
                yield return Console.ReadKey(true);
            }
        }

        // Console.In wraps every reader (the terminal's or one given to Console.SetIn) in a synchronized
        // reader: look at what it wraps. The terminal's is StdInReader on Unix, a StreamReader over the
        // console stream on Windows.
        private static bool IsTerminalReader(TextReader reader)
        {
            FieldInfo inner = reader.GetType().GetField("_in", BindingFlags.Instance | BindingFlags.NonPublic);
            if (inner != null)
            {
                reader = (TextReader)inner.GetValue(reader);
            }
            if (reader.GetType().Name == "StdInReader") return true;
            StreamReader stream = reader as StreamReader;
            return stream != null && stream.BaseStream.GetType().Name.EndsWith("ConsoleStream", StringComparison.Ordinal);
        }
    }
}

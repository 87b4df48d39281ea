using System;
using Microsoft.Xna.Framework;

namespace AlmeRia.Utility {
	/// <summary>
	/// 3D関係の便利な関数をまとめた。
	/// </summary>
	static class Util3D {
		/// <summary>
		/// 角度を-180度から180度の間に収める。
		/// </summary>
		/// <param name="src">元となる角度（ラジアン）</param>
		/// <returns>補正をした角度（ラジアン）</returns>
		public static float CorrectAngle180( float src ) {
			// Works from the 0 to 2π form so one subtraction is enough, e.g. 3π/2 becomes -π/2;
			// exactly π stays π.
			float ret = CorrectAngleAbs360( src );
			if ( ret > MathHelper.Pi ) {
				ret = ret - MathHelper.TwoPi;
			}
			return ret;
		}

		/// <summary>
		/// 角度を始め側に360度の間に収める。
		/// </summary>
		/// <param name="src">元となる角度（ラジアン）</param>
		/// <returns>補正をした角度（ラジアン）</returns>
		public static float CorrectAngle360( float src ) {
			// The C# % keeps the sign of src, so -π/2 stays -π/2 and 5π/2 becomes π/2; the result
			// is in (-2π, 2π).
			return src % MathHelper.TwoPi;
		}

		/// <summary>
		/// 角度を0度から360度の間に収める。
		/// </summary>
		/// <param name="src">元となる角度（ラジアン）</param>
		/// <returns>補正をした角度（ラジアン）</returns>
		public static float CorrectAngleAbs360( float src ) {
			float ret = CorrectAngle360( src );
			if ( ret < 0 ) {
				// Shifts negative remainders up by 2π, e.g. -π/2 becomes 3π/2, giving a range of 0
				// up to 2π.
				ret = MathHelper.TwoPi + ret;
			}
			return ret;
		}

		/// <summary>
		/// 角度を取って、2つの角度の差を求める。
		/// </summary>
		/// <param name="src">求める差の始め側の角度（ラジアン）</param>
		/// <param name="dst">求める差の終わり側の角度（ラジアン）</param>
		/// <returns>補正をした差（ラジアン）</returns>
		public static float SubtractAngle( float src, float dst ) {
			if ( src == dst ) {
				return 0;
			}
			// Inputs with the same sign cannot differ by more than π when both are within -π to π,
			// so a plain difference is the shortest turn.
			if ( ( src >= 0 ) && ( dst >= 0 ) ) {
				return ( dst - src );
			}
			if ( ( src < 0 ) && ( dst < 0 ) ) {
				return ( dst - src );
			}
			if ( ( src >= 0 ) && ( dst < 0 ) ) {
				// With opposite signs, the direct gap crosses zero and the other way round crosses
				// π; the shorter one is returned. E.g. src 3, dst -3: direct 6, other way about
				// 0.28, so about 0.28 is returned.
				float min = MathHelper.TwoPi - ( src + -dst );
				float max = ( src + -dst );
				if ( min < max ) {
					return min;
				}
				return -max;
			}
			if ( ( src < 0 ) && ( dst >= 0 ) ) {
				// This is the mirror of the case above, with the sign of the result flipped.
				float min = MathHelper.TwoPi - ( -src + dst );
				float max = ( -src + dst );
				if ( min < max ) {
					return -min;
				}
				return max;
			}
			// This is reached only when a comparison fails, for example when an input is NaN.
			throw new Exception( "subtract angle error" );
		}

		/// <summary>
		/// Vector3のうちXとZをXとYに割り当ててVector2にキャストする静的メソッド
		/// </summary>
		/// <param name="vec"></param>
		/// <returns></returns>
		public static Vector2 CnvVector2( Vector3 vec ) {
			// Maps the ground plane (X,Z) to 2D and drops the height.
			return new Vector2( vec.X, vec.Z );
		}

		/// <summary>
		/// XとYをそれぞれXとZに割り当ててVector3にキャストする静的メソッド
		/// </summary>
		/// <param name="vec"></param>
		/// <param name="yAxis"></param>
		/// <returns></returns>
		public static Vector3 CnvVector3( Vector2 vec, float yAxis ) {
			// yAxis becomes the height, and the 2D Y goes to Z.
			return new Vector3( vec.X, yAxis, vec.Y );
		}

		/// <summary>
		/// positionからpointに移動するためのベクトルを返す静的メソッド
		/// </summary>
		/// <param name="position"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		public static Vector2 CalcMovePointVector( Vector2 position, Vector2 point ) {
			if ( point == position ) {
				return Vector2.Zero;
			}
			return point - position;
		}

		/// <summary>
		/// positionからpointに移動するためのベクトルを返す、
		/// オーバースピードしていたら値を補正するトコバージョン
		/// </summary>
		/// <param name="position"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		public static Vector2 CalcMovePointVector( Vector2 position, Vector2 point, float speed ) {
			// The early return also avoids normalizing a zero vector, which would give NaN.
			if ( ( point == position ) || ( speed == 0 ) ) {
				return Vector2.Zero;
			}

			Vector2 vec = point - position;
			Vector2 speedVec = Vector2.Normalize( vec ) * speed;
			// ベクトルのサイズを比率で判別するので、内部の比較のためにルート計算をしない
			// 処理が重くなることを回避している。
			if ( vec.LengthSquared() < speedVec.LengthSquared() ) {
				// オーバースピードだから値を補正している。
				speedVec = vec;
			}
			return speedVec;
		}

		/// <summary>
		/// ベクトルのXZ平面での角度を求める静的メソッド
		/// </summary>
		/// <param name="vec"></param>
		/// <returns></returns>
		public static float? CalcMoveVectorAngle( Vector2 vec ) {
			if ( vec == Vector2.Zero ) {
				// A zero vector has no direction, so null is returned instead of Atan2's 0.
				return null;
			}
			// うまいことやってくれるじゃんアークタン
			return (float)Math.Atan2( vec.X, vec.Y );
		}

		/// <summary>
		/// XZ平面でpositionからpointに移動する際の角度をを返す静的メソッド
		/// </summary>
		/// <param name="position"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		public static float? CalcMovePointAngle( Vector2 position, Vector2 point ) {
			if ( point == position ) {
				return null;
			}
			Vector2 vec = CalcMovePointVector( position, point );
			return CalcMoveVectorAngle( vec );
		}
	}
}

/*
 * Holds either an axis-aligned box or a sphere, with m_Type recording which shape is active; every
 * property except Type, Box and Sphere switches on it. The box and sphere fields share the same
 * memory through explicit layout, so assigning one shape replaces the other. For boxes, a separate
 * centre and half-extent are kept so that Center and MinMax can move or resize the box. A
 * default-constructed instance has type -1, so Center, Radius, MinMax and every Intersects
 * overload throw until a shape is assigned.
 */
using System;
using System.Linq;

using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;

namespace AlmeRia.Utility.Model3D
{
	//自前のコリジョン構造体
	[StructLayout(LayoutKind.Explicit)]
	class Collision
	{
		//フィールド
		[FieldOffset(0)]
		private int m_Type;

		/// <summary>
		/// m_Center and m_Radius are 12-byte Vector3s at offsets 4 and 16; they end at 28, where
		/// the shape storage begins, so they never overlap it.
		/// </summary>
		[FieldOffset(4)]
		private Vector3 m_Center;

		[FieldOffset(16)]
		private Vector3 m_Radius;

		/// <summary>
		/// The box and the sphere start at the same offset and overlap. Only the one matching
		/// m_Type holds meaningful values, and writing the other overwrites it.
		/// </summary>
		[FieldOffset(28)]
		private BoundingBox m_ColBox;

		[FieldOffset(28)]
		private BoundingSphere m_ColSph;

		//プロパティ
		public CollisionType Type { get { return (CollisionType)m_Type; } }

		public BoundingBox Box
		{
			get { return m_ColBox; }
			set
			{
				m_ColBox = value;
				// The centre and half-extent are kept from the assigned box, so a later Center or
				// MinMax set rebuilds the box from it.
				m_Center = (value.Max + value.Min) * 0.5f;
				m_Radius = (value.Max - value.Min) * 0.5f;
				m_Type = (int)CollisionType.Box;
			}
		}

		public BoundingSphere Sphere
		{
			get { return m_ColSph; }
			set
			{
				// Unlike the Box setter, this one stores no centre or half-extent, since sphere
				// operations read m_ColSph directly.
				m_ColSph = value;
				m_Type = (int)CollisionType.Sphere;
			}
		}

		public Vector3 Center
		{
			get
			{
				switch ((CollisionType)m_Type)
				{
				// For a box, the centre is recomputed from Min and Max rather than read from
				// m_Center.
				case CollisionType.Box:		return (m_ColBox.Max + m_ColBox.Min) * 0.5f;
				case CollisionType.Sphere:	return m_ColSph.Center;
				default:
					throw new Exception("not support or illegal argument type");
				}
			}
			set
			{
				switch ((CollisionType)m_Type)
				{
				// Moving a box keeps its half-extent: a box from (0,0,0) to (2,2,2) moved to
				// centre (5,5,5) becomes (4,4,4) to (6,6,6).
				case CollisionType.Box:
					m_Center = value;
					m_ColBox.Max = m_Center + m_Radius;
					m_ColBox.Min = m_Center - m_Radius;
					break;
				case CollisionType.Sphere:
					m_ColSph.Center = value;
					break;
				default:
					throw new Exception("not support or illegal argument type");
				}
			}
		}

		/// <summary>
		/// Radius exists only for spheres; a box throws, and so does an unset shape.
		/// </summary>
		public float Radius
		{
			get
			{
				switch ((CollisionType)m_Type)
				{
				case CollisionType.Sphere:	return m_ColSph.Radius;
				case CollisionType.Box:
				default:
					throw new Exception("not support or illegal argument type");
				}
			}
			set
			{
				switch ((CollisionType)m_Type)
				{
				case CollisionType.Sphere:	m_ColSph.Radius = value; break;
				case CollisionType.Box:
				default:
					throw new Exception("not support or illegal argument type");
				}
			}
		}

		/// <summary>
		/// For a box, this is the half-extent along each axis. Setting it resizes the box around
		/// its stored centre: a half-extent of (1,2,3) at centre 0 gives Min (-1,-2,-3) and Max
		/// (1,2,3).
		/// </summary>
		public Vector3 MinMax
		{
			get
			{
				switch ((CollisionType)m_Type)
				{
				case CollisionType.Box:		return m_Radius;
				case CollisionType.Sphere:
				default:
					throw new Exception("not support or illegal argument type");
				}
			}
			set
			{
				switch ((CollisionType)m_Type)
				{
				case CollisionType.Box:
					m_Radius = value;
					m_ColBox.Max = m_Center + m_Radius;
					m_ColBox.Min = m_Center - m_Radius;
					break;
				case CollisionType.Sphere:
				default:
					throw new Exception("not support or illegal argument type");
				}
			}
		}

		//コンストラクタ
		public Collision() { m_Type = -1; }
		public Collision(BoundingBox box) { this.Box = box; }
		public Collision(BoundingSphere sphere) { this.Sphere = sphere; }

		//メソッド
		public bool Intersects(Collision col)
		{
			// Dispatch happens twice. The other object's shape picks the overload, then that
			// overload switches on this object's shape, which covers all four box and sphere
			// pairs. The ref overloads read the other object's fields in place.
			switch ((CollisionType)col.m_Type)
			{
			case CollisionType.Box:		return this.Intersects(ref col.m_ColBox);
			case CollisionType.Sphere:	return this.Intersects(ref col.m_ColSph);
			default:
				throw new Exception("not support or illegal argument type");
			}
		}

		public bool Intersects(BoundingBox box) { return this.Intersects(ref box); }
		public bool Intersects(ref BoundingBox box)
		{
			bool result;
			switch ((CollisionType)m_Type)
			{
			case CollisionType.Box:		m_ColBox.Intersects(ref box, out result); break;
			case CollisionType.Sphere:	m_ColSph.Intersects(ref box, out result); break;
			default:
				throw new Exception("not support or illegal my type");
			}
			return result;
		}

		public bool Intersects(BoundingSphere sph) { return this.Intersects(ref sph); }
		public bool Intersects(ref BoundingSphere sph)
		{
			bool result;
			switch ((CollisionType)m_Type)
			{
			case CollisionType.Box:		m_ColBox.Intersects(ref sph, out result); break;
			case CollisionType.Sphere:	m_ColSph.Intersects(ref sph, out result); break;
			default:
				throw new Exception("not support or illegal my type");
			}
			return result;
		}

		public float? Intersects(Ray ray) { return this.Intersects(ref ray); }
		/// <summary>
		/// Returns the distance along the ray to the hit from the XNA bounding-volume test, or null
		/// when the ray misses.
		/// </summary>
		public float? Intersects(ref Ray ray)
		{
			float? result = null;
			switch ((CollisionType)m_Type)
			{
			case CollisionType.Box:		m_ColBox.Intersects(ref ray, out result); break;
			case CollisionType.Sphere:	m_ColSph.Intersects(ref ray, out result); break;
			default:
				throw new Exception("not support or illegal my type");
			}
			return result;
		}

		public bool Intersects(BoundingFrustum frs)
		{
			switch ((CollisionType)m_Type)
			{
			case CollisionType.Box:		return m_ColBox.Intersects(frs);
			case CollisionType.Sphere:	return m_ColSph.Intersects(frs);
			default:
				throw new Exception("not support or illegal my type");
			}
		}
	}
}

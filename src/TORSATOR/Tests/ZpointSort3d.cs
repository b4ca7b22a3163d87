/*
 * Compares 3D points for sorting by one of five schemes, after optionally rotating both points
 * about Z through the origin and swapping X with Y. Differences below the tolerance count as
 * equal. Exceptions are recorded, cleared and reported as equal.
 */
using System;
using System.Collections.Generic;
using ZwSoft.ZwCAD.Geometry;
using TORSATOR.SHP;
using Microsoft.VisualBasic.CompilerServices;

namespace TORSATOR.Tests
{

	internal class ZPointSort3d : IComparer<Point3d>
	{
		private readonly ZSort.SortType m_SortType;
		private readonly bool m_IsReverse;
		private readonly double m_Rotation;
		private readonly bool m_IsCivil;
		private readonly double m_Tolerance;

		public ZPointSort3d(ZSort.SortType type, bool isReverse = false, double rotation = 0.0, bool isCivil = false, double tol = 1E-09)
		{
			m_SortType = type;
			m_IsReverse = isReverse;
			m_Rotation = rotation;
			m_IsCivil = isCivil;
			m_Tolerance = tol;
		}

		/// <summary>
		/// True when the values differ by strictly less than the tolerance; with the default 1E-09,
		/// 1.0 and 1.0000000005 count as equal.
		/// </summary>
		private bool IsNotOverTolerance(double dist, double dist2)
		{
			return Math.Abs(dist2 - dist) < m_Tolerance;
		}

		public int Compare(Point3d point, Point3d point2)
		{
			try
			{
				bool flag = m_Rotation != 0.0;
				if (flag)
				{
					// Both points are rotated the same way on local copies, so the order follows
					// the rotated axes and the caller's points are unchanged.
					point = point.RotateBy(m_Rotation, Vector3d.ZAxis, Point3d.Origin);
					point2 = point2.RotateBy(m_Rotation, Vector3d.ZAxis, Point3d.Origin);
				}
				bool isCivil = m_IsCivil;
				if (isCivil)
				{
					// Civil mode swaps X and Y and drops Z, so SortX then orders by the original
					// Y.
					point = new Point3d(point.Y, point.X, 0.0);
					point2 = new Point3d(point2.Y, point2.X, 0.0);
				}
				ZSort.SortType sortType = m_SortType;
				// SortX orders by X ascending, or descending when reversed, and near-equal X gives
				// 0; for example X 1 against 2 gives -1, or 1 when reversed.
				if (sortType == ZSort.SortType.SortX)
				{
					bool flag2 = IsNotOverTolerance(point.X, point2.X);
					if (flag2)
					{
						return 0;
					}
					bool isReverse = m_IsReverse;
					if (isReverse)
					{
						bool flag3 = point.X > point2.X;
						if (flag3)
						{
							return -1;
						}
					}
					else
					{
						bool flag4 = point.X < point2.X;
						if (flag4)
						{
							return -1;
						}
					}
					return 1;
				}
				if (sortType == ZSort.SortType.SortY)
				{
					bool flag5 = IsNotOverTolerance(point.Y, point2.Y);
					if (flag5)
					{
						return 0;
					}
					bool isReverse2 = m_IsReverse;
					if (isReverse2)
					{
						bool flag6 = point.Y > point2.Y;
						if (flag6)
						{
							return -1;
						}
					}
					else
					{
						bool flag7 = point.Y < point2.Y;
						if (flag7)
						{
							return -1;
						}
					}
					return 1;
				}
				// SortZ orders rows by Y descending (ascending when reversed), then by X ascending
				// within a row of near-equal Y. Not reversed, (5,10) comes before (0,9) because 10
				// - 9 exceeds the tolerance, and (0,10) comes before (5,10).
				if (sortType == ZSort.SortType.SortZ)
				{
					bool isReverse3 = m_IsReverse;
					if (isReverse3)
					{
						bool flag8 = point2.Y - point.Y > m_Tolerance;
						if (flag8)
						{
							return -1;
						}
						bool flag9 = IsNotOverTolerance(point.Y, point2.Y) && point.X < point2.X;
						if (flag9)
						{
							return -1;
						}
					}
					else
					{
						bool flag10 = point.Y - point2.Y > m_Tolerance;
						if (flag10)
						{
							return -1;
						}
						bool flag11 = IsNotOverTolerance(point.Y, point2.Y) && point.X < point2.X;
						if (flag11)
						{
							return -1;
						}
					}
					return 1;
				}
				// SortN orders columns by X ascending in both modes; within near-equal X it goes
				// by Y ascending, or by Y descending when reversed.
				if (sortType == ZSort.SortType.SortN)
				{
					bool isReverse4 = m_IsReverse;
					if (isReverse4)
					{
						bool flag12 = point2.X - point.X > m_Tolerance;
						if (flag12)
						{
							return -1;
						}
						bool flag13 = IsNotOverTolerance(point.X, point2.X) && point.Y > point2.Y;
						if (flag13)
						{
							return -1;
						}
					}
					else
					{
						bool flag14 = point2.X - point.X > m_Tolerance;
						if (flag14)
						{
							return -1;
						}
						bool flag15 = IsNotOverTolerance(point.X, point2.X) && point.Y < point2.Y;
						if (flag15)
						{
							return -1;
						}
					}
					return 1;
				}
				// SortRZ matches SortZ, except that, when not reversed, points in one row go by X
				// descending.
				if (sortType == ZSort.SortType.SortRZ)
				{
					bool isReverse5 = m_IsReverse;
					if (isReverse5)
					{
						bool flag16 = point2.Y - point.Y > m_Tolerance;
						if (flag16)
						{
							return -1;
						}
						bool flag17 = IsNotOverTolerance(point.Y, point2.Y) && point.X < point2.X;
						if (flag17)
						{
							return -1;
						}
					}
					else
					{
						bool flag18 = point.Y - point2.Y > m_Tolerance;
						if (flag18)
						{
							return -1;
						}
						bool flag19 = IsNotOverTolerance(point.Y, point2.Y) && point.X > point2.X;
						if (flag19)
						{
							return -1;
						}
					}
					return 1;
				}
			}
			catch (Exception projectError)
			{
				ProjectData.SetProjectError(projectError);
				ProjectData.ClearProjectError();
			}
			// Reached after a swallowed exception or for a sort type no branch handles; both give
			// 0.
			return 0;
		}

		int IComparer<Point3d>.Compare(Point3d a, Point3d b)
		{
			return Compare(a, b);
		}
	}
}

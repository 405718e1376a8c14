#region Using
using System;
using System.Collections;

using Ralronix.Core;
#endregion

namespace Ralronix.Core.Math
{
	/// <summary>
	/// Plane stored as Ax + By + Cz + D = 0. The intersection and projection methods assume (A, B,
	/// C) is a unit vector, which the coefficient and copy constructors ensure.
	/// </summary>
	public class Plane: ICloneable
	{
		#region Fields

		private double m_A;
		private double m_B;
		private double m_C;
		private double m_D;
		#endregion

		#region Constructor

		/// <summary>
		/// A plane with all coefficients set to zero.
		/// </summary>
		public Plane()
		{
			// Normalize is skipped here. A zero normal would divide by zero and leave every
			// coefficient NaN.
			m_A = m_B = m_C = m_D = 0.0;
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		public Plane(Plane inPlane)
		{
			m_A = inPlane.m_A;
			m_B = inPlane.m_B;
			m_C = inPlane.m_C;
			m_D = inPlane.m_D;
			// The copy is renormalized, unlike Copy, which copies the coefficients as they are.
			Normalize();
		}

		/// <param name="A">The plane's normal vector X-coordinate.</param>
		/// <param name="B">The plane's normal vector Y-coordinate.</param>
		/// <param name="C">The plane's normal vector Z-coordinate.</param>
		/// <param name="D">The constant term in the common form
		/// Ax + By + Cz + D = 0.</param>
		public Plane(double A, double B, double C, double D)		// The conventional representation
		{
			m_A = A;
			m_B = B;
			m_C = C;
			m_D = D;
			Normalize();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Normalize the coefficients of the plane in the form Ax + By + Cz + D = 0
		/// </summary>
		public void Normalize()
		{
			// With a zero normal, tmp is infinity and every coefficient becomes NaN; no exception
			// is thrown. Example: (0, 3, 4, 10) gives tmp 0.2 and becomes (0, 0.6, 0.8, 2).
			double tmp = 1.0 / System.Math.Sqrt(m_A * m_A + m_B * m_B + m_C * m_C);
			m_A = A * tmp;
			m_B = B * tmp;
			m_C = C * tmp;
			m_D = D * tmp;
		}
		
		/// <summary>
		/// Copy the contents of 'inPlane' into this plane
		/// </summary>
		/// <param name="inPlane">The plane to copy.</param>
		public void Copy(Plane inPlane)
		{
			// Copy does not renormalize, so the source's scaling is kept unchanged.
			m_A = inPlane.m_A;
			m_B = inPlane.m_B;
			m_C = inPlane.m_C;
			m_D = inPlane.m_D;
		}

		public object Clone()
		{
			// Goes through the copy constructor, so the clone is normalized even when this plane
			// is not.
			return new Plane(this);
		}
		#endregion

		#region Public properties

		/// <summary>
		/// The plane's normal vector X-coordinate.
		/// </summary>
		public double A
		{
			get { return m_A; }
			// The setters do not renormalize. After changing A, B or C, call Normalize before
			// intersecting or projecting.
			set { m_A = value; }
		}
		
		/// <summary>
		/// The plane's normal vector Y-coordinate.
		/// </summary>
		public double B
		{
			get { return m_B;}
			set { m_B = value; }
		}
		
		/// <summary>
		/// The plane's normal vector Z-coordinate.
		/// </summary>
		public double C
		{
			get { return m_C; }
			set { m_C = value; }
		}
		
		/// <summary>
		/// The constant term in the common form
		/// <para>Ax + By + Cz + D = 0 </para>
		/// </summary>
		public double D
		{
			get{return m_D;}
			set { m_D = value; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Gets the normal vector to the plane
		/// </summary>
		/// <returns>Normal vector to the plane.</returns>
		public Vector3D GetNormal()
		{
			Vector3D normal = new Vector3D(m_A,m_B,m_C);
			return normal;
		}
		
		/// <summary>
		/// Sets the normal vector of the plane, (Useful for cloning one plane to another)
		/// </summary>
		/// <param name="norm">The new normal vector.</param>
		public void SetNormal(Vector3D norm)
		{
			// D is left unchanged and nothing is normalized, so a non-unit norm rescales the
			// plane's meaning.
			m_A = norm.I;
			m_B = norm.J;
			m_C = norm.K;
		}
		
		/// <summary>
		/// Allows a Transformation3D object to transform the plane,
		/// <para>Typically a plane is transformed when the coordinate system is changed.</para>
		/// </summary>
		/// <param name="inTrans">A Transformation3D which will be applied to the Plane,
		/// a transformation will be created so that this transformation occurs.</param>
		public void Transform(Transformation3D inTrans)
		{
			Plane outPlane = inTrans.TransformPlane(this);
			if (outPlane != null) Copy(outPlane);
		}
		
		/// <summary>
		/// Get the point of intersection between the plane and a line, 
		/// </summary>
		/// <param name="inLine">The line to intersect with the plane.</param>
		/// <returns>Null if there is no intersection, (i.e. line is normal to the plane)
		/// or the line is outside the line range.
		/// Otherwise the point of intersection.</returns>
		public Coord3D IntersectLine(ParametricLine3D inLine)
		{
			double[] Pnt = new double[3];
			Pnt[0] = inLine.Centre.X;
			Pnt[1] = inLine.Centre.Y;
			Pnt[2] = inLine.Centre.Z;
			// Div is the dot product of the normal and the line direction. Near zero means the
			// line is parallel to the plane.
			double Div = m_A * inLine.Vector.I + m_B * inLine.Vector.J + m_C * inLine.Vector.K;
			if (System.Math.Abs(Div) < 1.0e-8)
			{
				// zero divide, no intersection
				return null;
			}
			double tmp = (m_A * Pnt[0] + m_B * Pnt[1] + m_C * Pnt[2] + m_D);
			// This is the line parameter t = -(n·P + D) / (n·v). Example: plane (0, 0, 1, 0),
			// centre (0, 0, 5) and direction (0, 0, -1) give t = 5.
			tmp = -tmp / Div;

			// Returns null when t lies outside [LowRange, HighRange], even though the infinite
			// line would meet the plane.
			if (tmp > inLine.HighRange || tmp < inLine.LowRange) return null;

			return inLine.GetPoint(tmp);
		}
		
		/// <summary>
		/// Intersect two planes to find a line of intersection
		/// </summary>
		/// <param name="inPlane">The second plane.</param>
		/// <returns>The line of intersection between the two planes.</returns>
		public ParametricLine3D IntersectPlane(Plane inPlane)
		{
			double A2  = inPlane.A;
			double B2  = inPlane.B;
			double C2  = inPlane.C;
			double D2  = inPlane.D;
			// Treated as the cosine of the angle between the normals, which holds only when both
			// planes are normalized.
			double cos = A2 * m_A + B2 * m_B + C2 * m_C;
			// Despite its name, this holds sin², so the 1e-8 test rejects planes within about 1e-4
			// radians of parallel.
			double sin = 1.0 - cos * cos;
			if (System.Math.Abs(sin) < 1.0e-8)
			{
				// Planes nearly parallel
				return null;
			}
			sin = 1.0 / sin;
			double D1 = (cos * D2 - m_D) * sin;
			double D2a = (cos * m_D - D2) * sin;

			ParametricLine3D temp = new ParametricLine3D();
			// The centre is built from both normals, so it lies in the span of the two normals.
			temp.Centre = new Coord3D(D1 * m_A + D2a * A2, D1 * m_B + D2a * B2, D1 * m_C + D2a * C2);
			// The direction is the cross product of the normals. It is not unit length; its length
			// is the sine of the angle between the planes.
			temp.Vector = new Vector3D(m_B * C2 - m_C * B2, m_C * A2 - m_A * C2, m_A * B2 - m_B * A2);
			// The range is opened fully, so IntersectLine accepts any parameter on this line.
			temp.MakeInfinite();

			return temp;
		}
		
		/// <summary>
		/// Finds the intersection of three planes
		/// <para>Planes are defined as Ax + By + Cz + D = 0</para>
		/// <para>Solution: Ax / E = By / F = Cz / G = 1</para>
		/// </summary>
		/// <param name="plane1">The first plane.</param>
		/// <param name="plane2">The second plane.</param>
		/// <returns>The point of intersection between three planes.</returns>
		public Coord3D Intersect3Planes(Plane plane1, Plane plane2)
		{
			int i;
			// Row order is plane1, plane2, this, with the D terms as the right-hand side.
			double[,] point = new double[3,3];
			double[] vector = new double[3];
			point[0,0] = plane1.A; 
			point[0,1] = plane1.B; 
			point[0,2] = plane1.C; 
			vector[0]  = plane1.D;
			point[1,0] = plane2.A; 
			point[1,1] = plane2.B; 
			point[1,2] = plane2.C; 
			vector[1]  = plane2.D;
			point[2,0] = m_A;
			point[2,1] = m_B;
			point[2,2] = m_C;
			vector[2]  = m_D;
			for (i=0; i<3; i++)
			{
				// Negate D coefficients
				vector[i] = -vector[i];
				// A plane whose normal is all zero gives a singular matrix, so it is rejected
				// before inversion.
				if (point[i,0] == 0 && point[i,1] == 0 && point[i,2] == 0)
				{
					// can't invert the matrix, error!
					return null;
				}
			}

			// Create a [3x3] matrix from the plane coefficients
			Matrix matrix = new Matrix(3, point);

			// Invert, exit on error
			if (matrix.Inverse() != 0)
				return null;
			
			// now multiply the inverted matrix by the D coefficients [inverseMat] * [vector]
			Coord3D result = new Coord3D(
				matrix.GetElement(0,0) * vector[0] + matrix.GetElement(0,1) * vector[1]	+ matrix.GetElement(0,2) * vector[2],
				matrix.GetElement(1,0) * vector[0] + matrix.GetElement(1,1) * vector[1] + matrix.GetElement(1,2) * vector[2],
				matrix.GetElement(2,0) * vector[0] + matrix.GetElement(2,1) * vector[1] + matrix.GetElement(2,2) * vector[2]);

			return result;
		}

		/// <summary>
		/// Calculates the projection of a coordinate along the normal vector of the plane.
		/// <para>Create a vector normal to the face and length of the perpendicular distance between the point and the face</para>
		/// <para>i.e. Determine the coordinate on the plane that is normal to the plane from the coordinate ptIn.</para>
		/// </summary>
		/// <param name="ptIn">The 3D coordinate to project onto the plane.</param>
		/// <returns>A point on the plane.</returns>
		public Coord3D ProjectPointOntoPlane(Coord3D ptIn)
		{
			double X = ptIn.X;
			double Y = ptIn.Y;
			double Z = ptIn.Z;
			// When the normal is unit length, tmp1 is the signed distance from the point to the
			// plane.
			double tmp1 = m_A * X + m_B * Y + m_C * Z + m_D;
			// This trial step of 10% of the distance along +normal shows which direction reduces
			// the residual.
			double delta = System.Math.Abs(tmp1 * 0.1);
			double tmp2 = System.Math.Abs(m_A * (X + m_A * delta) + m_B * (Y + m_B * delta) + m_C * (Z + m_C * delta) + m_D);
			double tmpX;
			double tmpY;
			double tmpZ;
			// If stepping along +normal made the residual larger, the point is moved against the
			// normal instead. At zero distance both residuals are 0 and the point is unchanged.
			if (System.Math.Abs(tmp1) < System.Math.Abs(tmp2))
			{
				tmpX = -m_A;
				tmpY = -m_B;
				tmpZ = -m_C;
			}
			else
			{
				tmpX = m_A;
				tmpY = m_B;
				tmpZ = m_C;
			}
			// The point moves by the full distance |tmp1|, so it lands on the plane only when the
			// normal is unit length.
			X += (System.Math.Abs(tmp1) * tmpX);
			Y += (System.Math.Abs(tmp1) * tmpY);
			Z += (System.Math.Abs(tmp1) * tmpZ);

			Coord3D pointOut = new Coord3D(X,Y,Z);
			return pointOut;
		}

		/// <summary>
		/// Calculates the projection of a coordinate along the normal vector of the plane.
		/// <para>Create a vector normal to the face and length of the perpendicular distance between the point and the face</para>
		/// <para>i.e. Determine the coordinate on the plane that is normal to the plane from the coordinate ptIn.</para>
		/// </summary>
		/// <param name="ptIn">The 3D coordinate to project onto the plane.</param>
		/// <returns>A point on the plane.</returns>
		public NamedCoord3D ProjectPointOntoPlane(NamedCoord3D ptIn)
		{
			Coord3D pt = new Coord3D(ptIn.X,ptIn.Y,ptIn.Z);
			Coord3D pnt = ProjectPointOntoPlane(pt);
			return new NamedCoord3D(pnt,ptIn.Name,ptIn.Use);
		}
		
		/// <summary>
		/// Fit a Plane to a set of Points, Coord3D or NamedCoord3D.
		/// </summary>
		/// <param name="pointSet">An ArrayList of points to fit the plane to.</param>
		public int FitToPoints(ArrayList pointSet)
		{
			// Uses the eigenvector method by default. The return codes are the same as for
			// FitToPointsMethod.
			return FitToPointsMethod(pointSet,PlaneFitMethod.PLANE_EIGENVECTOR_METHOD);
		}

		/// <summary>
		/// Fit a Plane to a set of Points, Coord3D or NamedCoord3D.
		/// </summary>
		/// <param name="pointSet">An ArrayList of points to fit the plane to.</param>
		public int FitToPointsMethod(ArrayList pointSet, PlaneFitMethod method)
		{
			// Returns 0 on success, -1 for fewer than 3 points, -2 for a singular matrix, -3 for
			// an unknown method and -4 for no convergence. On any error the plane keeps its old
			// coefficients. Elements must be Coord3D or NamedCoord3D; any other type makes the
			// as-cast null and throws.
			int i, j, point, indexMin, count;
			double sumx = 0.0;
			double sumy = 0.0;
			double sumz = 0.0;
			double magnitude;
			double a = 0.0;
			double b = 0.0;
			double c = 0.0;
			double d = 0.0;
			double[] pt = new double[4];
			double x,y,z;
			double[,] A;
			double[,] WORK;
			double[] EVAL; 
			double[] TMP;
			Coord3D tmpPt;
			NamedCoord3D namedPt;
			
			Coord3D tmpCoord3D;
			NamedCoord3D tmpNamedCoord3D;

			Matrix matrix;
			double[] pnt;
			double[] m_Givens;
			double[,] givens;
			
			Coord3D tmp;
			NamedCoord3D namedtmp;
			
			double[,] planePoints;

			// Check the number of points
			count = pointSet.Count;
			if (count < 3)
			{
				// Return Error
				return -1;
			}
		
			switch (method)
			{
				case PlaneFitMethod.PLANE_EIGENVECTOR_METHOD:
					// Calculate mean of point set
					A = new double[3,3];
					WORK = new double[3,3];
					EVAL = new double[3];
					TMP  = new double[3];
					// The first pass computes the centroid, which the second pass subtracts so the
					// scatter matrix is centred.
					for (point = 0; point < count; point++)
					{
						if (pointSet[point] is Coord3D)
						{
							tmpPt = pointSet[point] as Coord3D;
							x = tmpPt.X;
							y = tmpPt.Y;
							z = tmpPt.Z;
						}
						else
						{
							namedPt = pointSet[point] as NamedCoord3D;
							x = namedPt.X;
							y = namedPt.Y;
							z = namedPt.Z;
						}
						sumx += x;
						sumy += y;
						sumz += z;
					}
					sumx /= count;
					sumy /= count;
					sumz /= count;
					// Calculate scatter matrix of point set
					for (i = 0; i < 3; i++)
						for (j = 0; j < 3; j++)
							A[i,j] = 0.0;
					for (point = 0; point < count; point++)
					{
						if (pointSet[point] is Coord3D)
						{
							tmpCoord3D = pointSet[point] as Coord3D;
							x = tmpCoord3D.X;
							y = tmpCoord3D.Y;
							z = tmpCoord3D.Z;
						}
						else
						{
							tmpNamedCoord3D = pointSet[point] as NamedCoord3D;
							x = tmpNamedCoord3D.X;
							y = tmpNamedCoord3D.Y;
							z = tmpNamedCoord3D.Z;
						}
						pt[0] = x - sumx;
						pt[1] = y - sumy;
						pt[2] = z - sumz;
						for (i = 0; i < 3; i++)
						{
							for (j = i; j < 3; j++)
							{
								// Only the upper triangle is accumulated. It is mirrored below
								// because the scatter matrix is symmetric.
								A[i,j] += (pt[i] * pt[j]);
							}
						}
					}
					for (i = 1; i < 3; i++)
					{
						for (j = 0; j < i; j++)
						{
							A[i,j] = A[j,i];
						}
					}

					// Get the eigenvectors of the point set
					matrix = new Matrix(3,A);
					if (matrix.Jacobi(EVAL,WORK) < 0)
					{
						// No convergence
						return -4;
					}
					// The eigenvector with the smallest |eigenvalue| is the direction of least
					// spread, which is the plane normal.
					indexMin = 0;
					for (i = 0; i < 3; i++)
					{
						if (System.Math.Abs(EVAL[i]) < System.Math.Abs(EVAL[indexMin]))
						{
							indexMin = i;
						}
					}
					for (i = 0; i < 3; i++)
					{
						// Residual of A·v - λ·v. A component above 1.0 is treated as a failed
						// decomposition.
						TMP[i] = A[i,0] * WORK[0,indexMin] + A[i,1] * WORK[1,indexMin] + A[i,2] * WORK[2,indexMin] - EVAL[indexMin] * WORK[i,indexMin];
						if (System.Math.Abs(TMP[i]) > 1.0)
						{
							// No convergence
							return -4;
						}
					}
					// Component corresponding to minimum eigenvector value gives unit normal of plane
					a = WORK[0,indexMin];
					b = WORK[1,indexMin];
					c = WORK[2,indexMin];
					magnitude = 1.0 / System.Math.Sqrt(a * a + b * b + c * c);
					a *= magnitude;
					b *= magnitude;
					c *= magnitude;
					// Setting D from the centroid makes the fitted plane pass through the mean
					// point.
					d = -a * sumx - b * sumy - c * sumz;
					break;
				case PlaneFitMethod.PLANE_MATINV_METHOD:
					pnt = new double[3];
					// Temp storage for running total
					m_Givens = new double[3];
					givens = new double[3,3];
					// Clear accumulators
					for (i = 0; i < 3; i++)
					{
						for (j = 0; j < 3; j++)
						{
							givens[i,j] = 0.0;
						}
						m_Givens[i] = 0.0;
						pnt[i] = 0.0;
					}
					for (point = 0; point < count; point++)
					{
						// Process point
						if (pointSet[point] is Coord3D)
						{
							tmp = pointSet[point] as Coord3D;
							x = tmp.X;
							y = tmp.Y;
							z = tmp.Z;
						}
						else
						{
							namedtmp = pointSet[point] as NamedCoord3D;
							x = namedtmp.X;
							y = namedtmp.Y;
							z = namedtmp.Z;
						}
						// The right-hand side is minus the coordinate sums. This fits n·p + 1 = 0
						// by least squares, so a plane through the origin cannot be represented.
						m_Givens[0] -= x;
						m_Givens[1] -= y;
						m_Givens[2] -= z;
						givens[0,0] += (x * x);
						givens[1,1] += (y * y);
						givens[2,2] += (z * z);
						givens[0,1] += (x * y);
						givens[0,2] += (x * z);
						givens[1,2] += (y * z);
					}
					givens[1,0] = givens[0,1];
					givens[2,0] = givens[0,2];
					givens[2,1] = givens[1,2];

					// Fast path eliminates unused solutions
					if (givens[0,0] == 0.0)
					{
						a = 1.0; 
						b = 0.0; 
						c = 0.0; 
						d = 0.0;
					}
					else 
						if (givens[1,1] == 0.0)
					{
						a = 0.0; 
						b = 1.0;
						c = 0.0; 
						d = 0.0;
					}
					else 
						if (givens[2,2] == 0.0)
					{
						a = 0.0;
						b = 0.0;
						c = 1.0;
						d = 0.0;
					}
					else
					{
						// abc normal is generated by a least squares fit of the sampled points
						// error code for singular matrix
						matrix = new Matrix(3, givens);
						if (matrix.Inverse() != 0)
							return -2;
				
						for (i = 0; i < 3; i++)
						{
							for (j = 0; j < 3; j++)
							{
								pnt[i] += matrix.GetElement(i,j) * m_Givens[j];
							}
						}
						a = pnt[0];
						b = pnt[1];
						c = pnt[2];
						magnitude = 1.0 / System.Math.Sqrt(a * a + b * b + c * c);
						a *= magnitude;
						b *= magnitude;
						c *= magnitude;
						// Dividing n·p + 1 = 0 by |n| leaves D = 1/|n|.
						d = magnitude;
					}
					break;
				case PlaneFitMethod.PLANE_GEOMETRIC_METHOD:
					planePoints = new double[3,3];
					
					// The type of the first element decides the cast for the first two points, so
					// they must be the same type.
					if (pointSet[0] is Coord3D)
					{
						tmp = pointSet[0] as Coord3D;
						planePoints[0,0] = tmp.X;
						planePoints[0,1] = tmp.Y;
						planePoints[0,2] = tmp.Z;
						tmp = pointSet[1] as Coord3D;
						planePoints[1,0] = tmp.X;
						planePoints[1,1] = tmp.Y;
						planePoints[1,2] = tmp.Z;
					}
					else
					{
						namedtmp = pointSet[0] as NamedCoord3D;
						planePoints[0,0] = namedtmp.X;
						planePoints[0,1] = namedtmp.Y;
						planePoints[0,2] = namedtmp.Z;
						namedtmp = pointSet[1] as NamedCoord3D;
						planePoints[1,0] = namedtmp.X;
						planePoints[1,1] = namedtmp.Y;
						planePoints[1,2] = namedtmp.Z;
					}
					for (i = 2; i < count; i++)
					{
						j = i % 3;
						if (pointSet[i] is Coord3D)
						{
							Coord3D tmp2 = pointSet[i] as Coord3D;
							planePoints[j,0] = tmp2.X;
							planePoints[j,1] = tmp2.Y;
							planePoints[j,2] = tmp2.Z;
						}
						else
						{
							NamedCoord3D tmp2 = pointSet[i] as NamedCoord3D;
							planePoints[j,0] = tmp2.X;
							planePoints[j,1] = tmp2.Y;
							planePoints[j,2] = tmp2.Z; 
						}
						// Normal of the triangle formed by the three stored points, as (p1 - p0) ×
						// (p2 - p0). Its sign follows the winding order.
						pt[0] =  (planePoints[1,1] - planePoints[0,1]) * (planePoints[2,2] - planePoints[0,2]) 
							   - (planePoints[1,2] - planePoints[0,2]) * (planePoints[2,1] - planePoints[0,1]);
						pt[1] =  (planePoints[1,2] - planePoints[0,2]) * (planePoints[2,0] - planePoints[0,0]) 
							   - (planePoints[1,0] - planePoints[0,0]) * (planePoints[2,2] - planePoints[0,2]);
						pt[2] =  (planePoints[1,0] - planePoints[0,0]) * (planePoints[2,1] - planePoints[0,1]) 
							   - (planePoints[1,1] - planePoints[0,1]) * (planePoints[2,0] - planePoints[0,0]);
						pt[3] = -(pt[0] * planePoints[0,0] + pt[1] * planePoints[0,1] + pt[2] * planePoints[0,2]);
						// Each triangle's plane is made unit length so every triangle counts
						// equally in the average. Collinear points give a zero normal and produce
						// NaN.
						magnitude = 1.0 / System.Math.Sqrt(pt[0] * pt[0] + pt[1] * pt[1] + pt[2] * pt[2]);
						for (j = 0; j < 4; j++)
						{
							pt[j] *= magnitude;
						}
						a += pt[0];
						b += pt[1];
						c += pt[2];
						d += pt[3];
					}
					// Averages over the count - 2 triangles. Normals with opposite winding cancel,
					// and the final renormalization then magnifies what is left.
					magnitude = 1.0 / (count - 2);
					a *= magnitude;
					b *= magnitude;
					c *= magnitude;
					d *= magnitude;
					magnitude = 1.0 / System.Math.Sqrt(a * a + b * b + c * c);
					a *= magnitude;
					b *= magnitude;
					c *= magnitude;
					d *= magnitude;
					break;
				default:
					return -3;
			}
			
			this.m_A = a;
			this.m_B = b;
			this.m_C = c;
			this.m_D = d;

			return 0;
		}
		#endregion

		#region Logical Switches
		public enum PlaneFitMethod
		{
			/// <summary>
			/// Least-squares fit through the centroid using the scatter-matrix eigenvector.
			/// </summary>
			PLANE_EIGENVECTOR_METHOD,
			/// <summary>
			/// Normal equations for n·p + 1 = 0. Fails for planes through the origin.
			/// </summary>
			PLANE_MATINV_METHOD,
			/// <summary>
			/// Average of triangle normals built from successive points.
			/// </summary>
			PLANE_GEOMETRIC_METHOD,
		}
		#endregion
	}
}

using System;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// A class to do translations on vectors for the three dimensional problems we will
	/// be solving here. Essentially it is just simple vector arithmetic and normal
	/// trigonometric functions.
	/// </summary>
	[Serializable]
	public class VectorTransforms
	{
		/// <summary>
		/// The X component in a three dimensional teuple.
		/// </summary>
		public const int X = 0;

      /// <summary>
		/// The Y component in a three dimensional teuple.
		/// </summary>
		public const int Y = 1;

      /// <summary>
		/// The Z component in a three dimensional teuple.
		/// </summary>
		public const int Z = 2;

		/// <summary>
		/// Create a new vector translation object.
		/// </summary>
		public VectorTransforms() {
		}


		/// <summary>
		/// Performs binary addition on two float arrays.
		/// </summary>
		/// <param name="v1">The first addend.</param>
		/// <param name="v2">The second addend.</param>
		/// <returns>v1+v2.</returns>
		public double[] Add(double[] v1, double[] v2) {
			// Every vector helper reads only indices 0 to 2 and returns a new 3-element array,
			// leaving its inputs unchanged.
			double[] result = new double[3];
			result[0] = v1[0] + v2[0];
			result[1] = v1[1] + v2[1];
			result[2] = v1[2] + v2[2];
			return result;
		}
		/// <summary>
		/// Performs binary subtraction on two vector double arrays.
		/// </summary>
		/// <param name="v1">The minuend.</param>
		/// <param name="v2">The sub trahend</param>
		/// <returns>v1-v2.</returns>
		public double[] AddVectors(double[] v1, double[] v2) {
			return Add(v1, v2);
		}

		public bool IsEven(int n) {
			return n % 2 == 0;
		}

		public double[] Sub(double[] v1, double[] v2) {
			double[] result = new double[3];
			result[0] = v1[0] - v2[0];
			result[1] = v1[1] - v2[1];
			result[2] = v1[2] - v2[2];
			return result;
		}

      /// <summary>
      /// Performs division of the items in a double array vector by a constant.
      /// </summary>
      /// <param name="v">A vector.</param>
      /// <param name="c">A constant.</param>
      /// <returns>v/c.</returns>
      public double[] Div(double[] v, double c) {
			// No check is made for c being zero, so the result follows IEEE rules: infinity, or
			// NaN for a zero component.
			double[] result = new double[3];
			result[0] = v[0] / c;
			result[1] = v[1] / c;
			result[2] = v[2] / c;
			return result;
      }
		/// <summary>
		/// Performs multiplication of the items in a double array vector by a constant.
		/// </summary>
		/// <param name="v">A vector.</param>
      /// <param name="c">A constant.</param>
		/// <returns>v*c.</returns>
		public double[] Mul(double[] v, double c) {
			double[] result = new double[3];
			result[0] = v[0] * c;
			result[1] = v[1] * c;
			result[2] = v[2] * c;
         return result;
		}

      /// <summary>
      /// Find the absolute distance with respect to the centre for a vector.
      /// </summary>
      /// <param name="v">The vector</param>
      /// <returns>The absolute distance.</returns>
      public double Abs(double[] v) {
			// This is the Euclidean length. Example: (3, 4, 0) gives 5.
			return this.Sqrt(this.Pow(v[0])+this.Pow(v[1])+this.Pow(v[2]));
      }
      /// <summary>
      /// Finds the absolute value of a constant.
      /// </summary>
      /// <param name="c">The constant to be converted to an absolute value.</param>
      /// <returns>The absolute value of c.</returns>
      public double Abs(double c) {
			if (c >= 0) {
				return c;
			} else {
				return -c;
			}
      }

		/// <summary>
		/// Raises a value to the power 2, that is squares the value.
		/// </summary>
		/// <param name="c">The value to be raised to a power.</param>
		/// <returns>c**2.</returns>
		public double Pow(double c) {
			return c*c;
		}

		/// <summary>
		/// Finds the square root of a value.
		/// </summary>
		/// <param name="c">The value to find the square root for.</param>
		/// <returns>The square root of c.</returns>
		public double Sqrt(double c) {
			return System.Math.Sqrt(c);
		}

		/// <summary>
		/// Round a giving value to a given decimal place amount.
		/// </summary>
		/// <param name="c">The value to round.</param>
		/// <param name="decimals">The number of decimal places to round to.</param>
		/// <returns>c rounded to decimals.</returns>
		public double Round(double c, int decimals) {
			try {
				// The cast to decimal throws for NaN, infinity and values out of decimal range;
				// the catch then returns c unrounded. decimal.Round uses banker's rounding, so 2.5
				// rounds to 2.
				return decimal.ToDouble(decimal.Round((decimal) c,decimals));
			} catch {}; // this is a message we do not care about.
			return c;
		}

      /// <summary>
      /// Find the negative of a vector.
      /// </summary>
      /// <param name="v">A vector.</param>
      /// <returns>-v.</returns>
      public double[] Neg(double[] v) {
			double[] result = new double[3];
			result[0] = -v[0];
			result[1] = -v[1];
			result[2] = -v[2];
			return result;
      }
      /// <summary>
      /// Converts degrees to radians.
      /// </summary>
      /// <param name="degree">A degree measure of an angle.</param>
      /// <returns>degree converted to a radian measure.</returns>
      public double Radian(double degree) {
			return degree/180*System.Math.PI;
      }

      /// <summary>
      /// Converts radians to degrees.
      /// </summary>
      /// <param name="radian">A radian measure of an angle.</param>
      /// <returns>radian converted to a degree measure.</returns>
      public double Degree(double radian) {
			return radian*180/System.Math.PI;
      }

      /// <summary>
      /// Determines whether a particular vector is a zero vector.
      /// </summary>
      /// <param name="v">A vector.</param>
      /// <returns>true if v is the zero vectr, false otherwise.</returns>
      public bool ZeroVector(double[] v) {
			return v[0]==0 && v[1]==0 && v[2]==0;
      }

      /// <summary>
      /// Determines whether two points are equal.
      /// </summary>
      /// <param name="p1">One point.</param>
      /// <param name="p2">Another point.</param>
      /// <returns>true if p1 and p2 have the same values for each of their components.</returns>
      public bool equals(double[] p1, double[] p2) {
			return p1[0] == p2[0] && p1[1] == p2[1] && p1[2] == p2[2];
      }

		/// <summary>
		/// Determines whether two points are greater than a certain distance
		/// apart.
		/// </summary>
		/// <param name="p1">One point.</param>
		/// <param name="p2">Another point.</param>
		/// <returns>true if p1 and p2 have components that differ by more than c.</returns>
		public bool GreaterThan(double[] p1, double[] p2, double c) {
			// This checks each axis on its own rather than the straight-line distance. Example:
			// (0,0,0) and (3,3,0) with c = 4 give false even though the distance is about 4.24.
			return this.Diff(p1[0], p2[0]) > c || this.Diff(p1[1], p2[1]) > c || this.Diff(p1[2], p2[2]) > c;
		}

		/// <summary>
		/// Determines the absolute difference between two values.
		/// This is a useful function for analysing values without worrying about the signs.
		/// </summary>
		/// <param name="c1">One value.</param>
		/// <param name="c2">Another value.</param>
		/// <returns>The absolute difference between c1 and c2.</returns>
		public double Diff(double c1, double c2)
		{
			return this.Abs(c2 - c1);
		}

		/// <summary>
		/// Determines the absolute difference between two points.
		/// </summary>
		/// <param name="p1">One point.</param>
		/// <param name="p2">Another point.</param>
		/// <returns>Abs difference between the two points.</returns>
		public double Diff(double[] p1, double[] p2) {
			// Equal points return 0 straight away, without doing the subtraction and square root.
			if (this.equals(p1, p2)) {
				return 0;
			}
			return this.Abs(this.Sub(p2, p1));
		}

		/// <summary>
		/// Determines the absolute difference between a point and a line that
		/// is defined by two points.
		/// </summary>
		/// <param name="p1">A point given as an x, y, z array.</param>
		/// <param name="p2">A point given as an x, y, z array.</param>
		/// <param name="p3">A point given as an x, y, z array.</param>
		/// <returns>The absolute distance between a point and a line, which is the
		/// same as the absolute distance from p1 to the line formed from p2 to p3.
		/// </returns>
		public double Diff(double[] p1, double[] p2, double[] p3) {
			// When p2 equals p3 there is no line, so the distance from p1 to that single point is
			// returned.
			if (this.equals(p2, p3)) {
				return this.Diff(p1, p2);
			} else {
				// u is made unit length so that |u x w| equals the perpendicular distance. This
				// measures the distance to the infinite line, not to the segment.
				double[] u = this.Normalise(this.Sub(p3, p2));
				double[] w = this.Sub(p1, p2);
				return this.Abs(this.CrossProduct(u, w));
			}
		}

		/// <summary>Project a point onto a line segment.</summary>
		/// <param name="p1">A point given as an x, y, z array.</param>
		/// <param name="p2">A point given as an x, y, z array.</param>
		/// <param name="p3">A point given as an x, y, z array.</param>
		/// <returns>The projected point, or null if the projection is out of bounds.</returns>
		public double[] Project(double[] p1, double[] p2, double[] p3) {
			double[] u = this.Sub(p3, p2);
			double[] w = this.Sub(p1, p2);
			double c1 = this.DotProduct(w, u);
			// c1 <= 0 means p1 projects at or before p2.
			if (c1 <= 0) {
				return null;
			}
			double c2 = this.DotProduct(u,u);
			// c2 <= c1 means p1 projects at or past p3, so only projections strictly inside the
			// segment are returned. A zero-length segment always returns null here.
			if (c2 <= c1) {
				return null;
			}
			// b is the fraction along the segment, between 0 and 1. Example: p2 = (0,0,0), p3 =
			// (10,0,0) and p1 = (4,5,0) give b = 0.4 and the point (4,0,0).
			double b = c1 / c2;
			return this.Add(p2, this.Mul(u, b));
		}

		/// <summary>
		/// Finds the point that is half between p1 and p2 using the distance factor.
		/// </summary>
		/// <param name="p1">One point.</param>
		/// <param name="p2">Another point.</param>
		/// <param name="distance">The relative distance between them, where p1 is 0.0,
		/// p2 is 1.00, 0.5 is the centre of the line between them.</param>
		/// <returns>A new point centred at the mid point between p1 and p2.
		/// p1 + distance  * (p2 - p1).</returns>
		public double[] CentrePoint(double[] p1, double[] p2, double distance)
		{
			return this.Add(p1, this.Mul(this.Sub(p2,p1), distance));
		}

		/// <summary>
		/// Finds the point that is half between p1 and p2.
		/// </summary>
		/// <param name="p1">One point.</param>
		/// <param name="p2">Another point.</param>
		/// <returns>A new point centred at the mid point between p1 and p2.
		/// (p1 + p2)/2.</returns>
		public double[] CentrePoint(double[] p1, double[] p2) {
			return this.Div(this.Add(p1, p2), 2);
		}

		/// <summary>
		/// Normalises a given vector so that its length is 1.
		/// </summary>
		/// <param name="v">A given vector.</param>
      /// <returns>A normalised vector.</returns>
		public double[] Normalise(double[] v) {
			double distance = this.Abs(v);
			// A zero vector is returned unchanged rather than divided by zero, so callers can get
			// a zero result that is not unit length. A vector already of length 1 is returned as
			// the same array, not a copy.
			if (distance != 1 && distance != 0) {
				return this.Div(v, distance);
			}
			return v;
		}

      /// <summary>
      /// Determines the angle between two vectors.
      /// Assumes that both vectors emanate from the same point.
      /// </summary>
      /// <param name="v1">A vector.</param>
      /// <param name="v2">A vector.</param>
      /// <returns>The angle between v1 and v2.</returns>
      public double Angle(double[] v1, double[] v2) {
			// If either vector is zero the angle is reported as 0.
			double denom = this.Abs(v1) * this.Abs(v2);
			if (denom > 0) {
            double arccos = this.DotProduct(v1, v2) / denom;
				// Clamp the value to the range accepted by Acos.
            if (arccos > 1) {
               arccos = 1;
				} else if (arccos < -1) {
               arccos = -1;
				}
				return System.Math.Acos(arccos);
			}
			return 0;
      }

		/// <summary>
		/// Determines the angle of grade a section between the two points, as well as the
		/// horisontal projection of the vector.
		/// </summary>
		/// <param name="v1">A vector.</param>
		/// <param name="v2">A vector.</param>
		/// <returns>The angle of grade between v1 and v2.</returns>
		public double GradeAngle(double[] v1, double[] v2) {
			double[] vec = this.Sub(v2, v1);
			// The angle is zero if there is no gradient.
			if (vec[2] == 0) {
				return 0;
			}
			double arcsin;
			// A purely vertical segment has no horizontal part, so the angle is set to 90 degrees
			// directly rather than taken against a zero vector.
			if (vec[0] == 0 && vec[1] == 0) {
				arcsin = System.Math.PI/2;
			} else {
				double[] h = {vec[0], vec[1], 0};
				arcsin = this.Angle(vec, h);
			}
			// Angle() always returns a value from 0 to π, so the sign of the rise is applied here:
			// a falling section gives a negative angle.
			if (vec[2] > 0) {
				return arcsin;
         } else {
				return -arcsin;
			}
      }

      /// <summary>
      /// Determines the ratio of grade of a section between the two points.
      /// </summary>
      /// <param name="v1">A vector.</param>
      /// <param name="v2">A vector.</param>
      /// <returns>The grade between v1 and v2.</returns>
      public double GradeRatio(double[] v1, double[] v2) {
			double[] vec = this.Sub(v2, v1);
			// The angle is zero if there is no gradient.
			if (vec[2] == 0) {
				return 0;
			}
			double slope;
			// A purely vertical segment gives 0 here, the same as a flat one, rather than an
			// infinite slope.
			if (vec[0] == 0 && vec[1] == 0) {
				slope = 0;
			} else {
				double[] h = {vec[0], vec[1], 0};
				// This is rise over horizontal run. Example: a change of (3, 4, 1) gives 1/5 =
				// 0.2.
				slope = vec[2] / this.Abs(h);
			}
			return slope;
      }

	  /// <summary>
	  /// Cross product takes two vectors and finds the vector that is orthoganal.
	  /// i  j  k
	  /// Pi Pj Pk
	  /// Qi Qj Qk
	  /// Is the disambiguation rule for the cross product.
	  /// </summary>
	  /// <param name="P">A vector.</param>
	  /// <param name="Q">Another vector.</param>
	  /// <returns>P x Q</returns>
	  public double[] CrossProduct(double[] P, double[] Q) {
		double[] R = new double[3];
		R[0] = P[1]*Q[2]-P[2]*Q[1];
		R[1] = P[2]*Q[0]-P[0]*Q[2];
		R[2] = P[0]*Q[1]-P[1]*Q[0];
		return R;
	  }

	  /// <summary>
	  /// Dot product takes two vectors and finds the distance that one is along the other
	  /// from the origin.
	  /// (Xi Yi Zi) . (Xj Yj Zj) = Xi*Xj + Yi*Yj + Zi*Zj
	  /// </summary>
	  /// <param name="P">A vector.</param>
	  /// <param name="Q">Another vector.</param>
	  /// <returns>P . Q</returns>
	  public double DotProduct(double[] P, double[] Q)
	  {
		return P[0]*Q[0] + P[1]*Q[1] + P[2]*Q[2];
	  }

      /// <summary>
      /// Find the determinant of a matrix.
      /// </summary>
      /// <param name="m">A matrix.</param>
      /// <returns>A determinant of one solution for a matrix.</returns>
      public double Determinant(double[][] m) {
			// This is the rule of Sarrus, so m must be at least 3x3; only the top-left 3x3 block
			// is used.
			return m[0][0]*m[1][1]*m[2][2]+m[0][1]*m[1][2]*m[2][0]+m[0][2]*m[1][0]*m[2][1]-
					 m[0][0]*m[1][2]*m[2][1]-m[0][1]*m[1][0]*m[2][2]-m[0][2]*m[1][1]*m[2][0];
      }

		/// <summary>
		/// Flattens a point into a 2D surface perpendicular to a base axis
		/// defined in Vertex.X, Vertex.Y and Vertex.Z.
		/// </summary>
		/// <param name="v">A vector to project to a two dimensional approximation.</param>
		/// <param name="plane">The new depth, 2 for a flat plane.</param>
		/// <returns>A flattened vector.</returns>
		public double[] Project(double[] v, int plane) {
			double[] flatten;
			double[] R = new double[3];
			R[0]= v[0];
			R[1]= v[1];
			R[2]= v[2];
			// Only the first three components are copied, and the copy is cloned again before the
			// axis is zeroed, so v is never changed. plane must be 0, 1 or 2.
			flatten = (double[]) R.Clone();
			flatten[plane] = 0;
			return flatten;
		}

		/// <summary>
		/// Find the points that corrspond to a 2D object that is on a given plane.
		/// </summary>
		/// <param name="object2D">The 2D object that has been mapped onto a set of axes.</param>
		/// <param name="Ax">The new x axis that it was mapped onto.</param>
		/// <param name="Ay">The new y axis that it was mapped onto.</param>
		/// <param name="origin">The new origin.</param>
		/// <returns>A set of 3D points that correspond to a free 2D object.</returns>
		public double[] Unproject(double[] object2D, double[] Ax, double[] Ay, double[] origin) {
			double[] R = new double[3];
			// object2D gives coordinates along Ax and Ay, offset by origin. Ax and Ay are not
			// normalised here, so their lengths scale the result.
			R[0]= object2D[0]*Ax[0] + object2D[1]*Ay[0] + origin[0];
			R[1]= object2D[0]*Ax[1] + object2D[1]*Ay[1] + origin[1];
			R[2]= object2D[0]*Ax[2] + object2D[1]*Ay[2] + origin[2];
			return R;
		}

      /// <summary>
		/// Find the orthogonal vector to another vector given a direction.
		/// The direction is given by two reference points on the vector.
		/// </summary>
		/// <param name="v">The vector.</param>
		/// <param name="p1">First reference point.</param>
		/// <param name="p2">Second reference point.</param>
		/// <returns>The orthogonal vector.</returns>
		public double[] Orthogonal(double[] v, double[] p1, double[] p2) {
			return this.Normalise(this.CrossProduct(v, this.Sub(p2, p1)));
		}

      /// <summary>
		/// Find the orthogonal vector to two other vectors that emanate from the same point.
		/// </summary>
		/// <param name="v1">One vector.</param>
		/// <param name="v2">Another vector.</param>
		/// <returns>The orthogonal vector.</returns>
		public double[] Orthogonal(double[] v1, double[] v2) {
			return this.Normalise(this.CrossProduct(v1, v2));
		}

      /// <summary>
      /// Find the normal of two vectors given by three connected points.
      /// </summary>
      /// <param name="p1">One point.</param>
      /// <param name="p2">Another point.</param>
      /// <param name="p3">Another point.</param>
      /// <returns>The normal to the two vectors defined by p1, p2, p3.</returns>
      public double[] Normal(double[] p1, double[] p2, double[] p3) {
			// The normal follows the turn p1→p2→p3 by the right-hand rule. Collinear points give a
			// zero vector, which normalise returns unchanged.
			return this.Normalise(this.CrossProduct(this.Sub(p2, p1), this.Sub(p3, p2)));
      }

      /// <summary>
      /// Find the tangent, the average of the two relative vectors.
      /// </summary>
      /// <param name="v1">The relative vector at one point.</param>
      /// <param name="v2">The relative vector at another point.</param>
      /// <returns>The tangent of the passed in vectors.</returns>
      public double[] Tangent(double[] v1, double[] v2) {
			// Each input is made unit length first, so the longer vector does not dominate.
			// Opposite vectors add to zero and give a zero tangent.
			return this.Normalise(this.Add(this.Normalise(v1), this.Normalise(v2)));
      }
   }
}

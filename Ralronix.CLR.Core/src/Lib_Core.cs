/*
 * Represents a directed segment as two AzElRange endpoints, a start and an end, rather than as a
 * point plus a direction. Cartesian point-and-vector input is turned into those two endpoints by
 * adding the vector to the point, and XYZ and IJK convert back, with IJK being the displacement
 * from the start to the end. The quality subclass adds one number to that pair.
 */
namespace Ralronix.CLR.Core {
    using Ralronix.CLR.MathLibCS;

    public class AzElRangeVector {
        public AzElRange Point;
        public AzElRange Point2;

        public AzElRangeVector() {
            this.Point = new AzElRange();
            this.Point2 = new AzElRange();
        }

        public AzElRangeVector(AzElRange pt1, AzElRange pt2) {
            this.Point = pt1;
            this.Point2 = pt2;
        }

        public AzElRangeVector(AsiPoint3D pt, AsiVector3D vec) {
            this.Point = new AzElRange(pt);
            this.Point2 = new AzElRange(pt + vec);
        }

        public AsiPoint3D XYZ {
            get {
                return this.Point.ToAsiPoint3D();
            }
        }

        public AsiVector3D IJK {
            get {
                return new AsiVector3D(XYZ, this.Point2.ToAsiPoint3D());
            }
        }

        public void Set(AsiPoint3D pt, AsiVector3D vec) {
            this.Point.Set(pt);
            this.Point2.Set(pt + vec);
        }
    }

    public class AzElRangeVectorQuality : AzElRangeVector {
        /// <summary>
        /// Stays NaN when the parameterless constructor is used, so an unassigned quality can be
        /// told apart from any real score.
        /// </summary>
        public double Quality = double.NaN;

        public AzElRangeVectorQuality() {
            this.Point = new AzElRange();
            this.Point2 = new AzElRange();
        }

        public AzElRangeVectorQuality(AzElRange pt1, AzElRange pt2, double qual) {
            this.Point = pt1;
            this.Point2 = pt2;
            this.Quality = qual;
        }

        public AzElRangeVectorQuality(AsiPoint3D pt, AsiVector3D vec, double qual) {
            this.Point = new AzElRange(pt);
            this.Point2 = new AzElRange(pt + vec);
            this.Quality = qual;
        }
    }
}

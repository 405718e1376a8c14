using System;
using System.Collections.Generic;
using Ralronix.Core.Communication;
using Ralronix.Core.Math;

namespace Ralronix.MetrologyData.StatusData
{
    /// <summary>
    /// Class transforms between calibrator context and detection context.
    /// </summary>
    public class ContextTransform
    {
        // Protected member variables
        Coord3D _translation;        // Translation of the points from one context to another
        Coord3D _pRow;     // P row of a transformation matrix
        Coord3D _qRow;     // Q row of a transformation matrix
        Coord3D _nRow;     // N row of a transformation matrix

        #region construction and destruction

        /// <summary>
        /// Constructor from a translation and rotation angles
        /// </summary>
        /// <param name="rotation"></param>
        /// <param name="translation"></param>
        public ContextTransform(Coord3D translation, Coord3D rotation)
        {
            // Assign translation variable
            _translation = translation;

            // Construct the rotation matrix
            double cosx = Math.Cos(rotation.X);
            double sinx = Math.Sin(rotation.X);
            double cosy = Math.Cos(rotation.Y);
            double siny = Math.Sin(rotation.Y);
            double cosz = Math.Cos(rotation.Z);
            double sinz = Math.Sin(rotation.Z);
            // The rows form an orthonormal rotation matrix, so its inverse is its transpose;
            // InvertTransform relies on this.
            _pRow = new Coord3D(cosy * cosz, -cosy * sinz, -siny);
            _qRow = new Coord3D(-sinx * siny * cosz + cosx * sinz, sinx * siny * sinz + cosx * cosz, -sinx * cosy);
            _nRow = new Coord3D(cosx * siny * cosz + sinx * sinz, -cosx * siny * sinz + sinx * cosz, cosx * cosy);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rows"></param>
        
        public ContextTransform(Coord3D translation, Coord3D[] rows)
        {
            // Only the number of rows is checked; the rows are not tested for orthonormality.
            if (rows.Length != 3)
                throw new ArgumentException("Number of rows must be 3");

            // Assign private members
            _translation = translation;
            _pRow = rows[0];
            _qRow = rows[1];
            _nRow = rows[2];
        }
        #endregion construction and destruction

        #region public properties

        /// <summary>
        /// Gets the tarnslation vector
        /// </summary>
        public Coord3D Translation { get { return _translation; } }

        /// <summary>
        /// Gets the rotation vector.
        /// </summary>
        public Coord3D Rotation
        {
            get
            {
                // Extract the phi, theta, and psi angles from the rotation matrix.
                double psi = -(double)Math.Atan2((double)_pRow.Y, (double)_pRow.X);
                double cospsi = (double)Math.Cos(psi);
                double sinpsi = (double)Math.Sin(psi);
                double theta = -(double)Math.Atan2((double)_pRow.Z, (double)(cospsi * _pRow.X - sinpsi * _pRow.Y));
                double costheta = (double)Math.Cos(theta);
                double sintheta = (double)Math.Sin(theta);
                double phi = -(double)Math.Atan2((double)(sintheta * cospsi * _qRow.X - sintheta * sinpsi * _qRow.Y + costheta * _qRow.Z), (double)(sinpsi * _qRow.X + cospsi * _qRow.Y));

                // Return coordinate of the three rotation angles.
                return new Coord3D(phi, theta, psi);
            }
        }
      
        /// <summary>
        /// Gets the p row of the transformation matrix
        /// </summary>
        public Coord3D PRow
        {
            get { return _pRow; }
        }

        /// <summary>
        /// Gets the q row of the tranformation matrix
        /// </summary>
        public Coord3D QRow
        {
            get { return _qRow; }
        }

        /// <summary>
        /// Gets the n row of the tranformation matrix
        /// </summary>
        public Coord3D NRow
        {
            get { return _nRow; }
        }
        #endregion public properties

        #region public functions

        /// <summary>
        /// Method inverts the contained transformation matrix returning the inversion as 
        /// a totally new instance.
        /// </summary>
        /// <returns></returns>
        public ContextTransform InvertTransform()
        {
            // Transposes the matrix, which inverts it only if the rows are orthonormal.
            Coord3D pRowInvert = new Coord3D(_pRow.X, _qRow.X, _nRow.X);
            Coord3D qRowInvert = new Coord3D(_pRow.Y, _qRow.Y, _nRow.Y);
            Coord3D nRowInvert = new Coord3D(_pRow.Z, _qRow.Z, _nRow.Z);
            // The inverse translation is -(R^T t): with an identity matrix and t = (1, 2, 3), it
            // becomes (-1, -2, -3).
            Coord3D translationInvert = new Coord3D(pRowInvert * _translation, qRowInvert * _translation, nRowInvert * _translation) * -1;
            return new ContextTransform(translationInvert, new Coord3D[] { pRowInvert, qRowInvert, nRowInvert });
        }
        #endregion public functions

        #region ICommunicationObject

        /// <summary>
        /// Function serializes the object into a binary stream
        /// </summary>
        /// <returns></returns>
        public byte[] Serialize()
        {
            List<byte> retVal = new List<byte>();
            retVal.AddRange(_translation.Serialize());
            retVal.AddRange(_pRow.Serialize());
            retVal.AddRange(_qRow.Serialize());
            retVal.AddRange(_nRow.Serialize());
            return retVal.ToArray();
        }

        /// <summary>
        /// Method converts a binary stream into its corresponding object reference
        /// thereby populating the current object.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        public void Deserialize(byte[] data, ref int index)
        {
            // Fills the existing vectors in place, in the order translation, P, Q, N that
            // Serialize writes them.
            _translation.Deserialize(data, ref index);
            _pRow.Deserialize(data, ref index);
            _qRow.Deserialize(data, ref index);
            _nRow.Deserialize(data, ref index);
        }
        #endregion ICommunicationObject
    }
}

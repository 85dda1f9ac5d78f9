#region using

using System;
using System.Drawing;

#endregion

namespace ZENDARO.CommonGui.SharedComponents.SupportLibrary
{
    /// <summary>
    /// Matrix helper in the SupportLibrary namespace. It is separate from
    /// System.Drawing.Drawing2D.Matrix, and its order arguments use MatrixOrderX.
    /// </summary>
    public class MatrixX
    {
        #region Constructors - 1 Item
        /// <summary>
        /// Per the Reset and IsIdentity documentation, the identity matrix is the starting state.
        /// </summary>
        public MatrixX()
        {
            Reset();
        }

        /// <summary>
        /// Elements in the order m11, m12, m21, m22, dx, dy.
        /// </summary>
        public MatrixX(float m11, float m12, float m21, float m22, float dx, float dy)
        {
            ResetAll(m11, m12, m21, m22, dx, dy);
        }
        #endregion

        #region Properties - 5 Items
        /// <summary>
        /// The setter is private, so callers can read the elements but cannot replace the array.
        /// </summary>
        public float[] Elements { get; private set; }

        /// <summary>
        /// Returns a Boolean indicating whether this Matrix is the identity matrix.
        /// </summary>
        public bool IsIdentity { get; private set; }


        /// <summary>
        /// Returns a boolean indicating whether this Matrix is invertible.
        /// </summary>
        public bool IsInvertible { get; private set; }


        /// <summary>
        /// Gets the x translation value (the dx value, or the element in the third row and first column) 
        /// of this Matrix.
        /// </summary>
        public float OffsetX { get; private set; }


        /// <summary>
        /// Gets the y translation value (the dy value, or the element in the third row and second column) 
        /// of this Matrix.
        /// </summary>
        public float OffsetY { get; private set; }
        #endregion

        #region Methods - 20 Items
        /// <summary>
        /// Named Dispose, but the class does not implement IDisposable, so a using statement will
        /// not call it.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Inverts this Matrix, if it is invertible.
        /// </summary>
        public void Invert()
        {
        }


        /// <summary>
        /// Resets this Matrix to have the identity matrix for its elements.
        /// </summary>
        public void Reset()
        {
            ResetAll(1, 0, 0, 1, 0, 0);
        }

        /// <summary>
        /// Sets every element, so one instance can be reused for a new transform.
        /// </summary>
        public void ResetAll(float m11, float m12, float m21, float m22, float dx, float dy)
        {
            Elements = new[] { m11, m12, m21, m22, dx, dy };
            Update();
        }

        private void Update()
        {
            var e = Elements;
            OffsetX = e[4];
            OffsetY = e[5];
            IsIdentity = e[0] == 1 && e[1] == 0 && e[2] == 0 && e[3] == 1 && e[4] == 0 && e[5] == 0;
            IsInvertible = e[0] * e[3] - e[1] * e[2] != 0;
        }

        /// <overloads>
        /// Multiplies the Matrix by the specified Matrix.
        /// </overloads>
        /// <summary>
        /// Multiplies this Matrix by the specified Matrix by prepending the specified Matrix.
        /// </summary>
        /// <param name="matrix">
        /// The Matrix by which to multiply this Matrix. 
        /// </param>
        public void Multiply(MatrixX matrix)
        {
        }

        /// <summary>
        /// Multiplies this Matrix by the specified Matrix.
        /// </summary>
        /// <param name="matrix">
        /// The Matrix by which to multiply this Matrix.
        /// </param>
        /// <param name="order">
        /// A MatrixOrder enumeration member that specifies the multiplication order.
        /// </param>
        public void Multiply(MatrixX matrix, MatrixOrderX order)
        {
        }

        /// <overloads>
        /// Applies a clockwise rotation to this Matrix.
        /// </overloads>
        /// <summary>
        /// Applies a clockwise rotation to this Matrix by prepending the rotation to the transformation 
        /// represented by this Matrix. 
        /// </summary>
        /// <param name="angle">
        /// A Single representing the angle of the rotation.
        /// </param>
        public void Rotate(float angle)
        {
        }

        /// <summary>
        /// Applies a clockwise rotation to this Matrix in the specified order.
        /// </summary>
        /// <param name="angle">
        /// A Single rotation representing the angle of the rotation.
        /// </param>
        /// <param name="order">
        /// A MatrixOrder enumeration member that specifies the order in which to apply the rotation.
        /// </param>
        public void Rotate(float angle, MatrixOrderX order)
        {
        }

        /// <summary>
        /// Applies a clockwise rotation about the specified point to this Matrix by prepending the rotation 
        /// to the transformation represented by this Matrix. 
        /// </summary>
        /// <param name="angle">
        /// A Single representing the angle of the rotation.
        /// </param>
        /// <param name="center">
        /// A PointF that represents the center of the rotation.
        /// </param>
        public void RotateAt(float angle, PointF center)
        {
        }

        /// <summary>
        /// Applies a clockwise rotation about the specified point to this Matrix in the specified order.
        /// </summary>
        /// <param name="angle">
        /// A Single representing the angle of the rotation.
        /// </param>
        /// <param name="center">
        /// A PointF that represents the center of the rotation.
        /// </param>
        /// <param name="order">
        /// A MatrixOrder enumeration that specifies whether to prepend the rotation matrix to the matrix 
        /// or to append the rotation matrix.
        /// </param>
        public void RotateAt(float angle, PointF center, MatrixOrderX order)
        {
        }

        /// <overloads>
        /// Applies the specified scale vector to this Matrix.
        /// </overloads>
        /// <summary>
        /// Applies the specified scale vector (scaleX and scaleY) to this Matrix by prepending the scale vector.
        /// </summary>
        /// <param name="scaleX">
        /// A Single representing the value to scale by in the x axis direction.
        /// </param>
        /// <param name="scaleY">
        /// A Single representing the value to scale by in the y axis direction.
        /// </param>
        public void Scale(float scaleX, float scaleY)
        {
            // Prepended, as System.Drawing's Matrix does by default: the scale applies before the
            // transform already held.
            var e = Elements;
            e[0] *= scaleX;
            e[1] *= scaleX;
            e[2] *= scaleY;
            e[3] *= scaleY;
            Update();
        }

        /// <summary>
        /// Applies the specified scale vector to (scaleX and scaleY) to this Matrix using the specified order.
        /// </summary>
        /// <param name="scaleX">
        /// A Single representing the value to scale by in the x axis direction.
        /// </param>
        /// <param name="scaleY">
        /// A Single representing the value to scale by in the y axis direction.
        /// </param>
        /// <param name="order">
        /// A MatrixOrder enumeration that specifies whether to append or prepend the scale vector.
        /// </param>
        public void Scale(float scaleX, float scaleY, MatrixOrderX order)
        {
        }

        /// <overloads>
        /// Apply a shear transformation to this Matrix.
        /// </overloads>
        /// <summary>
        /// Performs the specified shear transformation (shearX and shearY) on this Matrix by 
        /// prepending the shear transformation. 
        /// </summary>
        /// <param name="shearX">
        /// A Single representing the horizontal shear factor (the x axis).
        /// </param>
        /// <param name="shearY">
        /// A Single representing the vertical shear factor (the y axis).
        /// </param>
        public void Shear(float shearX, float shearY)
        {
        }

        /// <summary>
        /// Performs the specified shear transformation (shearX and shearY) on this Matrix in the specified order.
        /// </summary>
        /// <param name="shearX">
        /// A Single representing the horizontal shear factor (the x axis).
        /// </param>
        /// <param name="shearY">
        /// A Single representing the vertical shear factor (the y axis).
        /// </param>
        /// <param name="order">
        /// A MatrixOrder enumeration that specifies the order in which to perform the shear.
        /// </param>
        public void Shear(float shearX, float shearY, MatrixOrderX order)
        {
        }

        /// <overloads>
        /// Transforms an array of points by this Matrix.
        /// </overloads>
        /// <summary>
        /// Applies the transformation represented by this Matrix to an array of Point structures.
        /// </summary>
        /// <param name="points">
        /// An array of Point structures to be transformed by this Matrix.
        /// </param>
        public void TransformPoints(Point[] points)
        {
        }

        /// <summary>
        /// Applies the transformation represented by this Matrix to an array of PointF structures.
        /// </summary>
        /// <param name="points">
        /// An array of PointF structures to be transformed by this Matrix.
        /// </param>
        public void TransformPoints(PointF[] points)
        {
        }

        /// <summary>
        /// Applies only the scale and rotate transformation element in this Matrix object to an array of 
        /// Point structures. 
        /// </summary>
        /// <param name="points">
        /// An array of Point structures to be transformed by this Matrix.
        /// </param>
        public void TransformVectors(Point[] points)
        {
        }

        /// <summary>
        /// Applies only the scale and rotate transformation element in this Matrix object to an array of 
        /// PointF structures.
        /// </summary>
        /// <param name="points">
        /// An array of PointF structures to be transformed by this Matrix.
        /// </param>
        public void TransformVectors(PointF[] points)
        {
        }

        /// <overloads>
        /// Applies a translation vector to this Matrix.
        /// </overloads>
        /// <summary>
        /// Applies the specified translation vector to this Matrix by prepending the translation vector.
        /// </summary>
        /// <param name="offsetX">
        /// A Single representing the x component of the translation.
        /// </param>
        /// <param name="offsetY">
        /// A Single representing the y component of the translation.
        /// </param>
        public void Translate(float offsetX, float offsetY)
        {
            // Prepended: the offset is taken through the linear part already held.
            var e = Elements;
            e[4] += offsetX * e[0] + offsetY * e[2];
            e[5] += offsetX * e[1] + offsetY * e[3];
            Update();
        }

        /// <summary>
        /// Applies the specified translation vector (offsetX and offsetY) to this Matrix in the specified order.
        /// </summary>
        /// <param name="offsetX">
        /// A Single representing the x component of the translation.
        /// </param>
        /// <param name="offsetY">
        /// A Single representing the y component of the translation.
        /// </param>
        /// <param name="order">
        /// A MatrixOrder enumeration that specifies whether to append or prepend the translation matrix.
        /// </param>
        public void Translate(float offsetX, float offsetY, MatrixOrderX order)
        {
        }

        /// <summary>
        /// Multiplies all the points in an array of Point structures by the transformation matrix of this Matrix.
        /// </summary>
        /// <param name="points">
        /// An array of Point structures to be transformed by this Matrix.
        /// </param>
        public void VectorTransformPoints(Point[] points)
        {
        }
        #endregion
    }
}

using System;
using UnityEngine;

namespace VelsaVio
{
    /// <summary>
    /// A 2d rectangular shape of four 2d points. 
    /// </summary>
    public sealed class Shape_Line : Shape
    {
        /// <summary>
        /// Constructs a 2d line with a given width(in the context of 3d geometry)
        /// </summary>
        public Shape_Line(Vector2 start, Vector2 end, float width)
        {
            // A vector perpendicular to the line: (end.y - start.y, start.x - end.x). Example:
            // (0,0) to (2,0) gives (0,-2).
            Vector2 n = new Vector2(end.y, start.x) - new Vector2(start.y, end.x);
            n.Normalize();
            // Corners sit width away on each side, so the band is twice width thick; with width
            // 0.5 the example becomes a 2 by 1 rectangle. If start equals end, n normalizes to
            // zero and all four points coincide.
            n *= width;
            this.Points = new Vector2[] { start - n, start + n, end + n, end - n };
        }
    }

    /// <summary>
    /// A 2d rectangular shape of four 2d points. 
    /// </summary>
    public sealed class Shape_Rect : Shape
    {
        /// <summary>
        /// Constructs a rectangular 2d shape.
        /// </summary>
        /// <param name="pos">position as the central point.</param>
        /// <param name="bounds">width and height</param>
        public Shape_Rect(Vector2 pos, Vector2 bounds, int angle = 0)
        {
            Func<float, float, Vector2> VECT2 = (float x, float y) => {
                return pos + new Vector2(x, y);
            };
            // Angles other than 0, 90, 180 and 270 assign no points.
            if (angle == 0)
            {
                this.Points = new Vector2[] { 
                    VECT2(-bounds.x / 2, bounds.y / 2), 
                    VECT2(bounds.x / 2, bounds.y / 2), 
                    VECT2(bounds.x / 2, -bounds.y / 2), 
                    VECT2(-bounds.x / 2, -bounds.y / 2) };
            }
            else if (angle == 90)
            {
                // Same corners as angle 0, starting one corner later; bounds are not swapped, so
                // the rectangle keeps its unrotated width and height.
                this.Points = new Vector2[] { 
                    VECT2(bounds.x / 2, bounds.y / 2), 
                    VECT2(bounds.x / 2, -bounds.y / 2), 
                    VECT2(-bounds.x / 2, -bounds.y / 2), 
                    VECT2(-bounds.x / 2, bounds.y / 2) };
            }
            else if (angle == 180)
            {
                this.Points = new Vector2[] { 
                    VECT2(bounds.x / 2, -bounds.y / 2), 
                    VECT2(-bounds.x / 2, -bounds.y / 2), 
                    VECT2(-bounds.x / 2, bounds.y / 2), 
                    VECT2(bounds.x / 2, bounds.y / 2) };
            }
            else if (angle == 270)
            {
                this.Points = new Vector2[] { 
                    VECT2(-bounds.x / 2, -bounds.y / 2), 
                    VECT2(-bounds.x / 2, bounds.y / 2), 
                    VECT2(bounds.x / 2, bounds.y / 2), 
                    VECT2(bounds.x / 2, -bounds.y / 2) };
            }
        }
    }       
}

using System.Collections;
using UnityEngine;

namespace VelsaVio
{
    /// <summary>
    /// A 2d shape consists of a set of connected points which may be intepreted as triangles, a line strip marker or debug lines.
    /// </summary>
    public class Shape : IEnumerator, IEnumerable
    {
        public Vector2[] Points { get; protected set; }

        /// <summary>
        /// Returns current points used for enumeration.
        /// </summary>
        public object Current
        {
            get
            {
                // Valid only after MoveNext returned true; at -1 this index is out of range.
                return Points[_current];
            }
        }

        /// <summary>
        /// Moves to the next element in enumeration.
        /// </summary>
        public bool MoveNext()
        {
            // Stops at the last point; an empty Points array yields nothing.
            if (_current + 1 < this.Points.Length)
            {
                _current++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resets the iterator.
        /// </summary>
        public void Reset()
        {
            _current = -1;
        }

        /// <summary>
        /// Returns this same object without resetting, so a second enumeration yields nothing
        /// unless Reset runs first, and nested loops share one position.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return this;
        }

        private int _current = -1;
    }
}

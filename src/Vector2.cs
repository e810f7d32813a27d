using System;

namespace OpenGL
{
  /// <summary>
  /// Two-dimensional vector, used for positions in the flow and for velocities
  /// </summary>
  public struct Vector2
  {
    public float x;
    public float y;

    public Vector2(float x, float y)
    {
      this.x = x;
      this.y = y;
    }

    public static Vector2 operator *(Vector2 v, float s)
    {
      return new Vector2(v.x * s, v.y * s);
    }

    public static Vector2 operator +(Vector2 a, Vector2 b)
    {
      return new Vector2(a.x + b.x, a.y + b.y);
    }

    public float SquareDistance(Vector2 v)
    {
      float dx = x - v.x, dy = y - v.y;
      return dx * dx + dy * dy;
    }

    /// <summary>
    /// Normalizes the vector in place; a zero vector stays zero
    /// </summary>
    /// <returns>length of the vector before normalization</returns>
    public float normLength()
    {
      float length = (float)Math.Sqrt(x * x + y * y);
      if (length > 0)
      {
        x /= length;
        y /= length;
      }
      return length;
    }
  }
}

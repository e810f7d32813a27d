using OpenGL;

namespace Flow_Visualization
{
  /// <summary>
  /// Axis aligned rectangle in the coordinates of the rasterized flow.
  /// One instance is shared as the view window of the scene.
  /// </summary>
  public class Rectangle
  {
    public float x0;
    public float y0;
    public float x1;
    public float y1;

    public float width { get { return x1 - x0; } }
    public float height { get { return y1 - y0; } }
    public float minDim { get { return System.Math.Min(width, height); } }

    public Rectangle(float x0, float y0, float x1, float y1)
    {
      setCoords(x0, y0, x1, y1);
    }

    public void setCoords(float x0, float y0, float x1, float y1)
    {
      this.x0 = x0;
      this.y0 = y0;
      this.x1 = x1;
      this.y1 = y1;
    }
    /// <summary>
    /// Checks if a given point lies inside the rectangle
    /// </summary>
    public bool isPositonValid(Vector2 point)
    {
      return point.x >= x0 && point.x < x1 && point.y >= y0 && point.y < y1;
    }
  }
}

using System.Drawing;
using OpenGL;

namespace Flow_Visualization
{
  /// <summary>
  /// Renders arrows in the flow's direction on a regular grid over the view window.
  /// Their lengths and colours follow a chosen quantity of the flow.
  /// </summary>
  public class ArrowPlot
  {
    public enum Mode
    {
      Constant,
      Pressure,
      Velocity,
      Vorticity
    }

    FlowData m_flowData;
    Rectangle m_viewRect;
    ColorControl m_colorControl;
    Mode m_lengthMode = Mode.Velocity;
    Mode m_colorMode = Mode.Velocity;
    //longest arrow, in thousandths of the view window's smaller side
    float m_arrowScale = 40;
    //distance in-between arrows, in thousandths of the view window's smaller side
    float m_arrowDistance = 50;

    public Mode lengthMode { set { m_lengthMode = value; } }
    public Mode colorMode { set { m_colorMode = value; } }
    public float arrowScale { set { m_arrowScale = value; } }
    public float arrowDistance { set { m_arrowDistance = value; } }

    public ArrowPlot(FlowData flowData, Rectangle viewRect, ColorControl colorControl)
    {
      m_flowData = flowData;
      m_viewRect = viewRect;
      m_colorControl = colorControl;
    }
    /// <summary>
    /// Quantity of the flow at a given point, scaled to [0, 1]
    /// </summary>
    private float getValue(Mode mode, Vector2 point)
    {
      switch (mode)
      {
        case Mode.Velocity:
          return m_flowData.getVelocityLengthBilinear(point) / m_flowData.maxVelocity;
        case Mode.Pressure:
          return m_flowData.getAdditionalDataScaled(point, 0);
        case Mode.Vorticity:
          return m_flowData.getAdditionalDataScaled(point, 1);
        default:
          return 1.0f;
      }
    }

    public void Render()
    {
      float distance = m_arrowDistance * 0.001f * m_viewRect.minDim;
      float scale = m_arrowScale * 0.001f * m_viewRect.minDim;

      GL.glLineWidth(1.0f);
      GL.glColor3f(1.0f, 1.0f, 1.0f);
      GL.glBegin(GL.GL_LINES);
      for (float y = m_viewRect.y0 + distance * 0.5f; y < m_viewRect.y1; y += distance)
      {
        for (float x = m_viewRect.x0 + distance * 0.5f; x < m_viewRect.x1; x += distance)
        {
          Vector2 point = new Vector2(x, y);
          if (!m_flowData.isPositonValid(point))
          {
            continue;
          }
          if (m_colorMode != Mode.Constant)
          {
            Color color = m_colorControl.getColor(getValue(m_colorMode, point));
            GL.glColor3ub(color.R, color.G, color.B);
          }
          Vector2 direction = m_flowData.getVelocityBilinear(point);
          direction.normLength();
          direction = direction * (scale * getValue(m_lengthMode, point));
          //the arrow is centred at its grid point
          Vector2 tail = point + direction * -0.5f;
          Vector2 tip = point + direction * 0.5f;
          //barbs of the head point back from the tip, 30 percent of the arrow's length
          Vector2 barb0 = tip + new Vector2(-direction.x - 0.5f * direction.y, -direction.y + 0.5f * direction.x) * 0.3f;
          Vector2 barb1 = tip + new Vector2(-direction.x + 0.5f * direction.y, -direction.y - 0.5f * direction.x) * 0.3f;
          GL.glVertex2f(tail.x, tail.y);
          GL.glVertex2f(tip.x, tip.y);
          GL.glVertex2f(tip.x, tip.y);
          GL.glVertex2f(barb0.x, barb0.y);
          GL.glVertex2f(tip.x, tip.y);
          GL.glVertex2f(barb1.x, barb1.y);
        }
      }
      GL.glEnd();
    }
  }
}

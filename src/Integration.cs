using System;
using System.Collections.Generic;
using OpenGL;

namespace Flow_Visualization
{
  /// <summary>
  /// Numerical integration of streamlines: traces them through the flow from seed points
  /// and renders them. A derived class defines the integration step.
  /// </summary>
  public abstract class Integration
  {
    //intensities of one period of the streamline texture, rising downstream
    static readonly byte[] m_texture = { 0, 36, 73, 109, 146, 182, 219, 255 };

    protected FlowData m_flowData;
    float m_stepSize;
    //size of the glyphs, in thousandths of the view window's smaller side
    float m_glyphSize = 30;
    //length of the texture's period, in thousandths of the view window's smaller side
    float m_period;
    //placement of evenly spaced streamlines: the view window and the distance tests
    EvenlySpacedStreamlines m_evenlyStreamlines;

    public float stepSize { get { return m_stepSize; } set { m_stepSize = value; } }
    public float glyphSize { set { m_glyphSize = value; } }
    public float period { set { m_period = value; } }
    public EvenlySpacedStreamlines evenlyStreamlines { set { m_evenlyStreamlines = value; } }

    protected Integration(FlowData flowData, float stepSize, int period)
    {
      m_flowData = flowData;
      m_stepSize = stepSize;
      m_period = period;
    }
    /// <summary>
    /// One integration step
    /// </summary>
    /// <param name="point">position in the flow</param>
    /// <param name="h">signed step size, negative against the flow</param>
    /// <returns>the next position</returns>
    protected abstract Vector2 step(Vector2 point, float h);
    /// <summary>
    /// Velocity at a given point, zero outside the flow
    /// </summary>
    protected Vector2 getVelocity(Vector2 point)
    {
      return m_flowData.isPositonValid(point) ? m_flowData.getVelocityBilinear(point) : new Vector2(0, 0);
    }
    /// <summary>
    /// Follows the flow from a seed point in one direction until the streamline leaves
    /// the flow or the view window, the flow stops, or it comes too near another streamline
    /// </summary>
    /// <param name="h">signed step size</param>
    /// <param name="dTestSquare">squared distance to keep from other streamlines, 0 for none</param>
    private List<Vector2> trace(Vector2 seed, float h, float dTestSquare)
    {
      List<Vector2> points = new List<Vector2>();
      Rectangle viewRect = m_evenlyStreamlines.viewRect;
      //bound on the number of steps, so that closed orbits end
      int maxSteps = (int)((viewRect.width + viewRect.height) / m_stepSize);
      Vector2 point = seed;
      for (int i = 0; i < maxSteps; i++)
      {
        Vector2 next = step(point, h);
        if (!m_flowData.isPositonValid(next) || !viewRect.isPositonValid(next) ||
          next.SquareDistance(point) < 1e-4f * h * h ||
          (dTestSquare > 0 && !m_evenlyStreamlines.isPointValid(next, dTestSquare)))
        {
          break;
        }
        points.Add(next);
        point = next;
      }
      return points;
    }
    /// <summary>
    /// Computes the streamline through a seed point
    /// </summary>
    /// <param name="dTestSquare">squared distance to keep from other streamlines, 0 for none</param>
    /// <returns>points of the streamline, in the direction of the flow</returns>
    public Vector2[] integrate(Vector2 seed, float dTestSquare)
    {
      if (!m_flowData.isPositonValid(seed))
      {
        return new Vector2[0];
      }
      List<Vector2> streamLine = trace(seed, -m_stepSize, dTestSquare);
      streamLine.Reverse();
      streamLine.Add(seed);
      streamLine.AddRange(trace(seed, m_stepSize, dTestSquare));
      return streamLine.ToArray();
    }
    /// <summary>
    /// Computes an evenly spaced streamline through a seed point with the line width
    /// of each point, which falls where the streamline comes near another one
    /// </summary>
    public Vector2[] integrate(Vector2 seed, out float[] divergency)
    {
      Vector2[] streamLine = integrate(seed, m_evenlyStreamlines.dTestSquare);
      divergency = new float[streamLine.Length];
      for (int i = 0; i < streamLine.Length; i++)
      {
        float dist = float.MaxValue;
        m_evenlyStreamlines.isPointValid(streamLine[i], m_evenlyStreamlines.dTestSquare, ref dist);
        divergency[i] = dist;
      }
      return streamLine;
    }

    public void renderGL(Vector2[] streamLine)
    {
      GL.glLineWidth(1.0f);
      GL.glColor3f(1.0f, 1.0f, 1.0f);
      GL.glBegin(GL.GL_LINE_STRIP);
      foreach (Vector2 point in streamLine)
      {
        GL.glVertex2f(point.x, point.y);
      }
      GL.glEnd();
    }
    /// <summary>
    /// Renders a streamline whose segments have the given widths at their ends
    /// </summary>
    public void renderGL(Vector2[] streamLine, float[] widths)
    {
      GL.glColor3f(1.0f, 1.0f, 1.0f);
      for (int i = 1; i < streamLine.Length; i++)
      {
        float width = 0.5f * (widths[i - 1] + widths[i]);
        if (width > 0)
        {
          GL.glLineWidth(width);
          GL.glBegin(GL.GL_LINES);
          GL.glVertex2f(streamLine[i - 1].x, streamLine[i - 1].y);
          GL.glVertex2f(streamLine[i].x, streamLine[i].y);
          GL.glEnd();
        }
      }
    }
    /// <summary>
    /// Renders arrow heads pointing downstream, spaced by three glyph sizes along the streamline
    /// </summary>
    public void renderGlyph(Vector2[] streamLine)
    {
      float size = m_glyphSize * 0.001f * m_evenlyStreamlines.viewRect.minDim;
      float distance = 1.5f * size;
      GL.glColor3f(1.0f, 1.0f, 1.0f);
      GL.glBegin(GL.GL_TRIANGLES);
      for (int i = 1; i < streamLine.Length; i++)
      {
        distance += (float)Math.Sqrt(streamLine[i].SquareDistance(streamLine[i - 1]));
        if (distance < 3 * size)
        {
          continue;
        }
        distance = 0;
        Vector2 direction = streamLine[i] + streamLine[i - 1] * -1;
        direction.normLength();
        direction = direction * size;
        Vector2 tip = streamLine[i] + direction * 0.5f;
        Vector2 baseCentre = streamLine[i] + direction * -0.5f;
        Vector2 side = new Vector2(-direction.y, direction.x) * 0.25f;
        Vector2 corner0 = baseCentre + side;
        Vector2 corner1 = baseCentre + side * -1;
        GL.glVertex2f(tip.x, tip.y);
        GL.glVertex2f(corner0.x, corner0.y);
        GL.glVertex2f(corner1.x, corner1.y);
      }
      GL.glEnd();
    }
    /// <summary>
    /// Renders a streamline with a 1D texture that repeats every period along its length
    /// </summary>
    /// <param name="filter">texture filter: GL_NEAREST for steps, GL_LINEAR for a smooth profile</param>
    private void renderTextured(Vector2[] streamLine, uint filter)
    {
      float period = m_period * 0.001f * m_evenlyStreamlines.viewRect.minDim;
      GL.glTexImage1D(GL.GL_TEXTURE_1D, 0, GL.GL_LUMINANCE, m_texture.Length, 0, GL.GL_LUMINANCE, GL.GL_UNSIGNED_BYTE, m_texture);
      GL.glTexParameteri(GL.GL_TEXTURE_1D, GL.GL_TEXTURE_MIN_FILTER, filter);
      GL.glTexParameteri(GL.GL_TEXTURE_1D, GL.GL_TEXTURE_MAG_FILTER, filter);
      GL.glTexParameteri(GL.GL_TEXTURE_1D, GL.GL_TEXTURE_WRAP_S, GL.GL_REPEAT);
      GL.glEnable(GL.GL_TEXTURE_1D);
      GL.glLineWidth(1.0f);
      GL.glColor3f(1.0f, 1.0f, 1.0f);
      GL.glBegin(GL.GL_LINE_STRIP);
      float s = 0;
      for (int i = 0; i < streamLine.Length; i++)
      {
        if (i > 0)
        {
          s += (float)Math.Sqrt(streamLine[i].SquareDistance(streamLine[i - 1])) / period;
        }
        GL.glTexCoord1f(s);
        GL.glVertex2f(streamLine[i].x, streamLine[i].y);
      }
      GL.glEnd();
      GL.glDisable(GL.GL_TEXTURE_1D);
    }

    public void renderLic(Vector2[] streamLine)
    {
      renderTextured(streamLine, GL.GL_NEAREST);
    }

    public void renderLic1(Vector2[] streamLine)
    {
      renderTextured(streamLine, GL.GL_LINEAR);
    }
  }
}

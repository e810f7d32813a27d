using System.Collections.Generic;
using OpenGL;

namespace Flow_Visualization
{
  /// <summary>
  /// Renders streamlines seeded on a regular grid over the view window,
  /// and streamlines seeded manually by the user.
  /// </summary>
  public class RegularStreamlines
  {
    //Numerical intergration object
    Integration m_integration;
    Rectangle m_viewRect;
    //distance in-between the seeds, relative to the view window's smaller side
    float m_dSep;
    //streamlines seeded by the user
    List<Vector2[]> m_manualStreamlines = new List<Vector2[]>();
    //if set "true" renders streamlines as textured lines
    public bool textured = false;
    public bool smoothTextured = false;
    //if set "true" render streamline's directions as arrows
    public bool glyphsEnabled = false;
    public Integration integration { set { m_integration = value; } }
    public float dSep { set { m_dSep = value; } }

    public RegularStreamlines(FlowData flowData, Rectangle viewRect)
    {
      m_viewRect = viewRect;
    }
    /// <summary>
    /// Renders a streamline from each point of a regular grid over the view window
    /// </summary>
    public void renderRegular()
    {
      float distance = m_dSep * m_viewRect.minDim;
      for (float y = m_viewRect.y0 + distance * 0.5f; y < m_viewRect.y1; y += distance)
      {
        for (float x = m_viewRect.x0 + distance * 0.5f; x < m_viewRect.x1; x += distance)
        {
          render(m_integration.integrate(new Vector2(x, y), 0));
        }
      }
    }
    /// <summary>
    /// Renders the streamlines seeded by the user
    /// </summary>
    public void renderManual()
    {
      foreach (Vector2[] streamLine in m_manualStreamlines)
      {
        render(streamLine);
      }
    }
    /// <summary>
    /// Keeps the streamline through a point chosen by the user
    /// </summary>
    public void createStreamline(Vector2 seed)
    {
      m_manualStreamlines.Add(m_integration.integrate(seed, 0));
    }

    public void clear()
    {
      m_manualStreamlines.Clear();
    }

    private void render(Vector2[] streamLine)
    {
      if (textured)
      {
        if (smoothTextured)
        {
          m_integration.renderLic1(streamLine);
        }
        else
        {
          m_integration.renderLic(streamLine);
        }
      }
      else
      {
        m_integration.renderGL(streamLine);
      }
      if (glyphsEnabled)
      {
        m_integration.renderGlyph(streamLine);
      }
    }
  }
}

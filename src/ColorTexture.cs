using System;
using System.Drawing;
using OpenGL;

namespace Flow_Visualization
{
  /// <summary>
  /// Colour coded background: an image of a quantity of the flow over the view window,
  /// mapped through a colour scale.
  /// </summary>
  public class ColorTexture
  {
    public enum Mode
    {
      Velocity,
      Pressure,
      Vorticity
    }

    //side of the square image in texels
    const int m_size = 256;

    FlowData m_flowData;
    Rectangle m_viewRect;
    ColorControl m_colorControl;
    Mode m_colorMode = Mode.Velocity;
    byte[] m_image = new byte[m_size * m_size * 3];

    public Mode colorMode { set { m_colorMode = value; } }

    public ColorTexture(FlowData flowData, Rectangle viewRect, ColorControl colorControl)
    {
      m_flowData = flowData;
      m_viewRect = viewRect;
      m_colorControl = colorControl;
    }
    /// <summary>
    /// Computes the image for the current view window, mode and colour scale
    /// and loads it as the current 2D texture
    /// </summary>
    public void renderTexture()
    {
      int k = 0;
      for (int j = 0; j < m_size; j++)
      {
        for (int i = 0; i < m_size; i++)
        {
          Vector2 p = new Vector2(m_viewRect.x0 + (i + 0.5f) * m_viewRect.width / m_size,
            m_viewRect.y0 + (j + 0.5f) * m_viewRect.height / m_size);
          float value;
          switch (m_colorMode)
          {
            case Mode.Pressure:
              value = m_flowData.getAdditionalDataScaled(p, 0);
              break;
            case Mode.Vorticity:
              value = m_flowData.getAdditionalDataScaled(p, 1);
              break;
            default:
              value = m_flowData.getVelocityLengthBilinear(p) / m_flowData.maxVelocity;
              break;
          }
          Color color = m_colorControl.getColor(value);
          m_image[k++] = color.R;
          m_image[k++] = color.G;
          m_image[k++] = color.B;
        }
      }
      GL.glPixelStorei(GL.GL_UNPACK_ALIGNMENT, 1);
      GL.glTexImage2D(GL.GL_TEXTURE_2D, 0, GL.GL_RGB, m_size, m_size, 0, GL.GL_RGB, GL.GL_UNSIGNED_BYTE, m_image);
      GL.glTexParameteri(GL.GL_TEXTURE_2D, GL.GL_TEXTURE_MIN_FILTER, GL.GL_LINEAR);
      GL.glTexParameteri(GL.GL_TEXTURE_2D, GL.GL_TEXTURE_MAG_FILTER, GL.GL_LINEAR);
      GL.glTexParameteri(GL.GL_TEXTURE_2D, GL.GL_TEXTURE_WRAP_S, GL.GL_CLAMP_TO_EDGE);
      GL.glTexParameteri(GL.GL_TEXTURE_2D, GL.GL_TEXTURE_WRAP_T, GL.GL_CLAMP_TO_EDGE);
    }
    /// <summary>
    /// Draws the image over the view window, placed in a scene of the given size as the scene places the view
    /// </summary>
    public void renderGL(int width, int height)
    {
      float scale = 0.5f * Math.Max(m_viewRect.width / width, m_viewRect.height / height);

      GL.glMatrixMode(GL.GL_PROJECTION);
      GL.glLoadIdentity();
      GL.glOrtho(-width * scale, width * scale, height * scale, -height * scale, -1.0, 1.0);
      GL.glTranslatef(-m_viewRect.x0 - m_viewRect.width * 0.5f, -m_viewRect.y0 - m_viewRect.height * 0.5f, 0);

      GL.glColor3f(1.0f, 1.0f, 1.0f);
      GL.glEnable(GL.GL_TEXTURE_2D);
      GL.glBegin(GL.GL_QUADS);
      GL.glTexCoord2f(0, 0);
      GL.glVertex2f(m_viewRect.x0, m_viewRect.y0);
      GL.glTexCoord2f(1, 0);
      GL.glVertex2f(m_viewRect.x1, m_viewRect.y0);
      GL.glTexCoord2f(1, 1);
      GL.glVertex2f(m_viewRect.x1, m_viewRect.y1);
      GL.glTexCoord2f(0, 1);
      GL.glVertex2f(m_viewRect.x0, m_viewRect.y1);
      GL.glEnd();
      GL.glDisable(GL.GL_TEXTURE_2D);
    }
  }
}

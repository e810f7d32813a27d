using System;
using System.Drawing;
using System.Windows.Forms;

namespace Flow_Visualization
{
  /// <summary>
  /// Colour scale that maps values from [0, 1] to colours, shown as a gradient.
  /// Clicking the gradient lets the user choose the colour of the nearest node of the scale.
  /// </summary>
  public class ColorControl : UserControl
  {
    //colours of the scale, evenly spaced from 0 to 1
    Color[] m_colors = { Color.Blue, Color.Lime, Color.Red };
    ColorDialog m_colorDialog = new ColorDialog();
    //the scene that uses the scale
    FlowVisGL m_glControl;

    public FlowVisGL glControl { set { m_glControl = value; } }

    public ColorControl()
    {
      SetStyle(ControlStyles.ResizeRedraw, true);
    }
    /// <summary>
    /// Colour of a value, linearly interpolated between the nodes of the scale
    /// </summary>
    /// <param name="value">value in [0, 1], values outside are clamped</param>
    public Color getColor(float value)
    {
      float t = Math.Max(0.0f, Math.Min(1.0f, value)) * (m_colors.Length - 1);
      int i = Math.Min((int)t, m_colors.Length - 2);
      t -= i;
      Color c0 = m_colors[i], c1 = m_colors[i + 1];
      return Color.FromArgb((int)(c0.R + (c1.R - c0.R) * t), (int)(c0.G + (c1.G - c0.G) * t),
        (int)(c0.B + (c1.B - c0.B) * t));
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      for (int x = 0; x < Width; x++)
      {
        using (Pen pen = new Pen(getColor((float)x / (Width - 1))))
        {
          e.Graphics.DrawLine(pen, x, 0, x, Height);
        }
      }
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
      base.OnMouseClick(e);
      int i = Math.Max(0, Math.Min(m_colors.Length - 1, e.X * m_colors.Length / Width));
      m_colorDialog.Color = m_colors[i];
      if (m_colorDialog.ShowDialog() == DialogResult.OK)
      {
        m_colors[i] = m_colorDialog.Color;
        Invalidate();
        m_glControl.Invalidate();
      }
    }
  }
}

using System;
using System.Drawing;
using OpenGL;
using System.Windows.Forms;

namespace Flow_Visualization
{
  public class FlowVisGL : BaseGLControl
  {
    // methods of rendering streamlines
    public enum StreamlineMode
    {
      Evenly = 0,
      Regular = 1,
      Manual = 2
    }

    /// <summary>
    /// Texture that stores a color scale.
    /// </summary>
    ColorTexture m_colorTexture;
    /// <summary>
    /// Rectangle that represents actual viewwport of the scene
    /// </summary>
    public Rectangle viewRect;
    /// <summary>
    /// Primary object that represents a visulized flow.
    /// Contains all necessary information about a flow data.
    /// </summary>
    public FlowData flow;
    /// <summary>
    /// Object that renders evenly spaced streamlines.
    /// </summary>
    public EvenlySpacedStreamlines m_evenlyStreamlines;
    /// <summary>
    /// Object that renders arrow plot.
    /// </summary>
    public ArrowPlot arrowPlot;
    /// <summary>
    /// Object that renders regular streamlines
    /// </summary>
    public RegularStreamlines regularStreamlines;

    public ColorTexture colorTexture { set { m_colorTexture = value; } }

    /// <summary>
    /// Slidebar used to control distance in-between evenly spaced streamlines
    /// </summary>
    public TrackBar dSep;
    /// <summary>
    /// Slidebar used to control distance from streamline to test streamline.
    /// dTest is relative to dSep
    /// </summary>
    public TrackBar dTest;
    /// <summary>
    /// Slidebar used to control distance in-between regular streamlines
    /// </summary>
    public TrackBar dSepRegular;

    public EvenlySpacedStreamlines evenlyStreamlines { set { m_evenlyStreamlines = value; } }

    public StreamlineMode mode = StreamlineMode.Evenly;

    public bool showBackground = true;
    public bool showArrows = false;
    public bool showStreamlines = false;
    public bool antiAliasing = true;
    /// <summary>
    /// If set "true", renders tapering streamlines
    /// </summary>
    public bool renderTapering = false;


    Vector2 mouseStart;
    Vector2 mouseEnd;
    int startX;
    int startY;
    //Boolean is set "true" if mouse left-button is pressed
    bool mouseDrag = false;
    //Boolean is set "true" if mouse is moved while left-button is pressed
    bool mouseMove = false;

    #region Component Designer generated code

    private System.ComponentModel.Container components = null;

    public FlowVisGL()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      MouseUp += new MouseEventHandler(FlowVisGL_MouseUp);
      MouseDown += new MouseEventHandler(FlowVisGL_MouseDown);
      MouseMove += new MouseEventHandler(FlowVisGL_MouseMove);
    }


    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }
    #endregion

    /// <summary>
    /// Repaints the scene accordingly to the current mode and settings.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPaint(PaintEventArgs e)
    {
      // Nothing can be drawn until the device and rendering contexts exist.
      if (DC == 0 || RC == 0) return;

      WGL.wglMakeCurrent(DC, RC);

      GL.glClear(GL.GL_COLOR_BUFFER_BIT | GL.GL_DEPTH_BUFFER_BIT);

      if (showBackground)
      {
        // The background is drawn first so that streamlines, arrows and the drag rectangle appear
        // on top of it.
        m_colorTexture.renderTexture();
        m_colorTexture.renderGL(Width, Height);
      }

      if (antiAliasing)
      {
        GL.glEnable(GL.GL_LINE_SMOOTH);
        // Line smoothing produces partial-coverage alpha, which only takes effect with blending
        // enabled.
        GL.glEnable(GL.GL_BLEND);
        GL.glBlendFunc(GL.GL_SRC_ALPHA, GL.GL_ONE_MINUS_SRC_ALPHA);
      }
      else
      {
        GL.glDisable(GL.GL_LINE_SMOOTH);
        GL.glDisable(GL.GL_BLEND);
      }

      //calculate the scale that can be applied for rectangular grids
      float scale = 0.5f * Math.Max(viewRect.width / Width, viewRect.height / Height);

      // The larger ratio fits the whole view rectangle into the window while keeping its aspect
      // ratio. Because bottom and top are swapped, y grows downwards as in window coordinates. The
      // translation centres the view rectangle at the origin.
      GL.glMatrixMode(GL.GL_PROJECTION);
      GL.glLoadIdentity();
      GL.glOrtho(- Width * scale, Width * scale, Height * scale, - Height * scale, -1.0, 1.0);
      GL.glTranslatef(-viewRect.x0 - viewRect.width * 0.5f, -viewRect.y0 - viewRect.height * 0.5f, 0);

      switch (mode)
      {
        case StreamlineMode.Evenly://streamlines are rendered in respect to dSep property
          if (showStreamlines)
          {
            if (renderTapering)
            {
              m_evenlyStreamlines.renderTapering();
            }
            else
            {
              m_evenlyStreamlines.renderEvenlySpaced();
            }
          }
          break;
        case StreamlineMode.Regular://regular stramlines are rendered in respect to dSepRegular property
          if (showStreamlines)
          {
            regularStreamlines.renderRegular();
          }
          break;
        case StreamlineMode.Manual:
          if(showStreamlines)
          {
            regularStreamlines.renderManual();
          }
          break;
      }
      if (showArrows)
      {
        arrowPlot.Render();
      }

      // The zoom rectangle is drawn last, in data coordinates, over the scene.
      if (mouseDrag)
      {
        GL.glBegin(GL.GL_QUADS);
        GL.glVertex2f(mouseStart.x, mouseStart.y);
        GL.glVertex2f(mouseEnd.x, mouseStart.y);
        GL.glVertex2f(mouseEnd.x, mouseEnd.y);
        GL.glVertex2f(mouseStart.x, mouseEnd.y);
        GL.glEnd();
      }

      GL.glFlush();

      WGL.wglSwapBuffers(DC);
    }

    protected override void ResizeGL(object sender, EventArgs e)
    {
      if (DC == 0 || RC == 0) return;
      // A zero-size window, for example when minimised, would give an empty viewport.
      if (Width == 0 || Height == 0) return;

      WGL.wglMakeCurrent(DC, RC);

      GL.glViewport(0, 0, Width, Height);

      Invalidate();
    }

    /// <summary>
    /// Make projection from the actual scene window to the view window.
    /// Used to detmine the coordinates of a mouse click in the viewport.
    /// </summary>
    /// <param name="x">X-coordinate of a mouse click</param>
    /// <param name="y">Y-coordinate of a mouse click</param>
    /// <returns>vector with valid coordinates</returns>
    private Vector2 unprojectMouse(int x, int y)
    {
      // This is the inverse of the projection in OnPaint. With an 800 x 400 window and a 100 x 100
      // view at (0, 0), scale = 0.25, and pixel x = 400 maps to 50, the centre.
      float scale = Math.Max(viewRect.width / Width, viewRect.height / Height);

      return new Vector2(x * scale - 0.5f * (Width * scale - viewRect.width) + viewRect.x0,
        y * scale - 0.5f * (Height * scale - viewRect.height) + viewRect.y0);
    }

    /// <summary>
    /// Used to either produce a zoom-in effect, or 
    /// reset the view window and rerender streamlines if another button is pressed
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FlowVisGL_MouseUp(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)//left button
      {
        // A left press without a drag counts as a click and seeds a streamline at that point.
        if (!mouseMove)
        {
          Vector2 position = unprojectMouse(e.X, e.Y);
          if (viewRect.isPositonValid(position))
          {
            regularStreamlines.createStreamline(position);
          }
        }
        else
        {
          mouseEnd = unprojectMouse(e.X, e.Y);
          // The threshold is in data units, not pixels. The new view is clamped to the dataset
          // bounds.
          if (Math.Abs(mouseStart.x - mouseEnd.x) > 10 && Math.Abs(mouseStart.y - mouseEnd.y) > 10)
          {
            //changes the view window
            viewRect.setCoords(
              Math.Max(0, Math.Min(mouseStart.x, mouseEnd.x)),
              Math.Max(0, Math.Min(mouseStart.y, mouseEnd.y)),
              Math.Min(flow.xDim, Math.Max(mouseStart.x, mouseEnd.x)),
              Math.Min(flow.yDim, Math.Max(mouseStart.y, mouseEnd.y)));
          }
          // Slider values are re-applied whether or not the zoom was accepted. dSep is in
          // thousandths; dTest and dSepRegular are in hundredths.
          m_evenlyStreamlines.dSep = dSep.Value * 0.001f;
          m_evenlyStreamlines.dTest = dTest.Value * 0.01f;
          regularStreamlines.dSep = dSepRegular.Value * 0.01f;
          mouseMove = false;
        }
      }
      else//any other button for reset
      {
        viewRect.setCoords(0, 0, flow.xDim, flow.yDim);
        m_evenlyStreamlines.dSep = dSep.Value * 0.001f;
        m_evenlyStreamlines.dTest = dTest.Value * 0.01f;
        regularStreamlines.dSep = dSepRegular.Value * 0.01f;
      }

      // The drag rectangle ends on any button release.
      mouseDrag = false;

      Invalidate();
    }

    private void FlowVisGL_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)//left button
      {
        mouseDrag = true;
        mouseStart = unprojectMouse(e.X, e.Y);
        startX = e.X;
        startY = e.Y;
      }
    }

    private void FlowVisGL_MouseMove(object sender, MouseEventArgs e)
    {
      if (mouseDrag)
      {
        mouseEnd = unprojectMouse(e.X, e.Y);
        // The squared distance is compared with 25, so moves of up to 5 pixels still count as a
        // click.
        if ((startX - e.X) * (startX - e.X) + (startY - e.Y) * (startY - e.Y) > 25)
        {
          mouseMove = true;
        }
        Invalidate();
      }
    }
  }
}

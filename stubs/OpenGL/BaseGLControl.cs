// Stand-in for the OpenGL wrapper's base control: a user control that owns an OpenGL
// rendering context on its own window (see WGL.cs) and leaves all painting to OpenGL.
using System;
using System.Windows.Forms;

namespace OpenGL
{
  public class BaseGLControl : UserControl
  {
    int m_dc;
    int m_rc;

    /// <summary>
    /// Device context: the control's window, 0 before it is created
    /// </summary>
    public int DC { get { return m_dc; } }
    /// <summary>
    /// Rendering context, 0 before it is created
    /// </summary>
    public int RC { get { return m_rc; } }

    public BaseGLControl()
    {
      SetStyle(ControlStyles.Opaque | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
      Resize += new EventHandler(ResizeGL);
    }

    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);
      m_dc = (int)Handle;
      m_rc = WGL.wglCreateContext(m_dc);
      ResizeGL(this, e);
    }

    protected override void OnResize(EventArgs e)
    {
      //Mesa takes the window's new size after a buffer swap
      if (m_rc != 0 && WGL.wglMakeCurrent(m_dc, m_rc))
      {
        WGL.wglSwapBuffers(m_dc);
      }
      base.OnResize(e);
    }

    protected virtual void ResizeGL(object sender, EventArgs e)
    {
    }
  }
}

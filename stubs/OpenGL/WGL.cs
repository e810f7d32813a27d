// Stand-in for the OpenGL wrapper's WGL binding: the device context (DC) is the X window
// of a control and the rendering context (RC) a GLX context, both made on the X display
// that Mono's Windows Forms already uses, so that what is drawn shows in the control.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace OpenGL
{
  public static class WGL
  {
    const string GLLib = "libGL.so.1";
    const string X11Lib = "libX11.so.6";

    [DllImport(X11Lib)] static extern int XGetWindowAttributes(IntPtr display, IntPtr window, IntPtr attributes);
    [DllImport(X11Lib)] static extern IntPtr XVisualIDFromVisual(IntPtr visual);
    [DllImport(X11Lib)] static extern IntPtr XGetVisualInfo(IntPtr display, IntPtr mask, IntPtr template, out int count);
    [DllImport(X11Lib)] static extern int XFree(IntPtr data);
    [DllImport(GLLib)] static extern IntPtr glXCreateContext(IntPtr display, IntPtr visualInfo, IntPtr shareList, bool direct);
    [DllImport(GLLib)] static extern bool glXMakeCurrent(IntPtr display, IntPtr drawable, IntPtr context);
    [DllImport(GLLib)] static extern void glXSwapBuffers(IntPtr display, IntPtr drawable);

    // the X connection of Mono's Windows Forms
    static readonly IntPtr display = (IntPtr)typeof(Form).Assembly
      .GetType("System.Windows.Forms.XplatUIX11")
      .GetField("DisplayHandle", BindingFlags.Static | BindingFlags.NonPublic)
      .GetValue(null);
    // rendering context RC is contexts[RC - 1]
    static readonly List<IntPtr> contexts = new List<IntPtr>();

    /// <summary>
    /// Creates a GLX context for the visual of the window DC; returns 0 on failure
    /// </summary>
    public static int wglCreateContext(int DC)
    {
      IntPtr attributes = Marshal.AllocHGlobal(256);
      IntPtr template = Marshal.AllocHGlobal(64);
      try
      {
        if (XGetWindowAttributes(display, (IntPtr)DC, attributes) == 0) return 0;
        // XWindowAttributes.visual follows x, y, width, height, border_width and depth
        IntPtr visual = Marshal.ReadIntPtr(attributes, 6 * sizeof(int));
        // XVisualInfo.visualid follows the visual pointer
        Marshal.WriteIntPtr(template, IntPtr.Size, XVisualIDFromVisual(visual));
        int count;
        IntPtr visualInfo = XGetVisualInfo(display, (IntPtr)1 /* VisualIDMask */, template, out count);
        if (visualInfo == IntPtr.Zero) return 0;
        IntPtr context = glXCreateContext(display, visualInfo, IntPtr.Zero, true);
        XFree(visualInfo);
        if (context == IntPtr.Zero) return 0;
        contexts.Add(context);
        return contexts.Count;
      }
      finally
      {
        Marshal.FreeHGlobal(attributes);
        Marshal.FreeHGlobal(template);
      }
    }

    public static bool wglMakeCurrent(int DC, int RC)
    {
      return glXMakeCurrent(display, (IntPtr)DC, contexts[RC - 1]);
    }

    public static void wglSwapBuffers(int DC)
    {
      glXSwapBuffers(display, (IntPtr)DC);
    }
  }
}

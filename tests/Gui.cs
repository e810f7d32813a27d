using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using OpenGL;

namespace Flow_Visualization.Tests
{
  /// <summary>
  /// The program's main window, used as a person would: controls are found by their text
  /// or name, dialogs are answered when they open, and the scene is read back from OpenGL.
  /// </summary>
  public class Gui : IDisposable
  {
    public static readonly string Grid = samplePath("vortex.gri");
    public static readonly string Data = samplePath("vortex.dat");

    public readonly MainWindow window = new MainWindow();
    /// <summary>
    /// Looked up on each use; Single requires exactly one view in the window.
    /// </summary>
    public FlowVisGL gl { get { return all(window).OfType<FlowVisGL>().Single(); } }

    public Gui(bool openSample = true)
    {
      window.Show();
      // Lets the window show and create its handle, and with it the OpenGL context, before any
      // click.
      pump(0.5);
      if (openSample)
      {
        // Answers are queued before the click, because the dialogs are modal and the click does
        // not return until they close.
        answer(fileDialog(Grid), fileDialog(Data));
        click("Open Data");
      }
    }

    public void Dispose()
    {
      window.Dispose();
    }

    static string samplePath(string name)
    {
      string dir = AppDomain.CurrentDomain.BaseDirectory;
      // Walks up from the test binary's folder to the first folder holding data/name. If none
      // holds it, the root's parent is null and Path.Combine throws.
      while (!File.Exists(Path.Combine(dir, "data", name)))
      {
        // Without TrimEnd, a trailing separator would make GetDirectoryName return the same
        // folder, and the loop would never end.
        dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
      }
      return Path.Combine(dir, "data", name);
    }

    /// <summary>
    /// Depth first, each control before its children.
    /// </summary>
    public static IEnumerable<Control> all(Control parent)
    {
      foreach (Control c in parent.Controls)
      {
        yield return c;
        foreach (Control child in all(c))
        {
          yield return child;
        }
      }
    }

    /// <summary>
    /// The control with a given text or name
    /// </summary>
    public T find<T>(string textOrName) where T : Control
    {
      // Single throws if no control, or more than one, has this text or name.
      return all(window).OfType<T>().Single(c => c.Text == textOrName || c.Name == textOrName);
    }

    /// <summary>
    /// Clicks a button, check box or radio button, then lets the window handle what follows
    /// </summary>
    public void click(string text)
    {
      Control c = find<Control>(text);
      // Setting Checked raises CheckedChanged. Other controls get OnClick, which also checks a
      // radio button with AutoCheck.
      if (c is CheckBox)
      {
        ((CheckBox)c).Checked = !((CheckBox)c).Checked;
      }
      else
      {
        raise(c, "Click", EventArgs.Empty);
      }
      // Runs the messages the click queued.
      pump(0.1);
    }

    /// <summary>
    /// Sets a slider as a drag of the mouse does and releases the mouse there
    /// </summary>
    public void slide(string name, int value)
    {
      TrackBar bar = find<TrackBar>(name);
      // Setting Value raises no Scroll, so Scroll and the mouse release are raised here; nothing
      // is pumped afterwards.
      bar.Value = value;
      raise(bar, "Scroll", EventArgs.Empty);
      raise(bar, "MouseUp", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
    }

    /// <summary>
    /// Raises an event of a control, as the window system does
    /// </summary>
    public static void raise(Control c, string name, EventArgs e)
    {
      // Calls the protected OnName method by reflection. The parameter type must match exactly,
      // e.g. OnMouseDown(MouseEventArgs); otherwise GetMethod gives null and Invoke throws.
      c.GetType().GetMethod("On" + name, BindingFlags.Instance | BindingFlags.NonPublic, null,
        new[] { e.GetType() == typeof(EventArgs) ? typeof(EventArgs) : e.GetType() }, null).Invoke(c, new object[] { e });
    }

    public static void pump(double seconds)
    {
      Stopwatch watch = Stopwatch.StartNew();
      // DoEvents runs at least once, even for zero seconds.
      do
      {
        Application.DoEvents();
      } while (watch.Elapsed.TotalSeconds < seconds);
    }

    /// <summary>
    /// Answers the modal dialogs that open next, in their order
    /// </summary>
    public static void answer(params Action<Form>[] answers)
    {
      Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
      HashSet<Form> answered = new HashSet<Form>();
      Timer timer = new Timer();
      timer.Interval = 50;
      // A Windows Forms timer ticks on the UI thread, so it keeps running inside a modal dialog's
      // message loop.
      timer.Tick += delegate
      {
        // Takes the newest modal form not yet answered. A form can stay open for a moment after
        // its answer, and answered keeps it from being answered twice.
        Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && !answered.Contains(f));
        if (dialog == null) return;
        answered.Add(dialog);
        // The timer stops before the last answer runs, so no tick dequeues from an empty queue. If
        // fewer dialogs open than there are answers, it keeps ticking.
        if (queue.Count == 1) timer.Dispose();
        queue.Dequeue()(dialog);
      };
      timer.Start();
    }

    public static Action<Form> fileDialog(string fileName)
    {
      return dialog =>
      {
        // The first combo box that can be typed in takes the file name; drop-down lists are left
        // alone.
        all(dialog).OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = fileName;
        all(dialog).OfType<Button>().First(b => b.Text == "Open").PerformClick();
      };
    }

    /// <summary>
    /// Answers a dialog with its button of a given text, telling the dialog's title and texts
    /// </summary>
    public static Action<Form> button(string text, List<string> seen)
    {
      return dialog =>
      {
        // The title is kept before the click closes the dialog.
        seen.Add(dialog.Text);
        all(dialog).OfType<Button>().First(b => b.Text == text).PerformClick();
      };
    }

    /// <summary>
    /// The point of the flow shown at a pixel of the view
    /// </summary>
    public Vector2 unproject(int x, int y)
    {
      FlowVisGL view = gl;
      Rectangle r = view.viewRect;
      // Scale is flow units per pixel, the larger ratio, so the rectangle fits and the other axis
      // gets equal margins. A 135 by 135 rectangle in a 600 by 400 view gives 0.3375, and pixel x
      // 0 maps to -33.75.
      float scale = Math.Max(r.width / view.Width, r.height / view.Height);
      return new Vector2(x * scale - 0.5f * (view.Width * scale - r.width) + r.x0,
        y * scale - 0.5f * (view.Height * scale - r.height) + r.y0);
    }

    /// <summary>
    /// Clicks a colour scale at a given x and picks the first base colour of the dialog
    /// </summary>
    public System.Drawing.Color chooseColor(ColorControl scale, int x)
    {
      System.Drawing.Color chosen = System.Drawing.Color.Empty;
      answer(dialog =>
      {
        raise(all(dialog).First(c => c.GetType().Name == "SmallColorControl"), "Click", EventArgs.Empty);
        // The fourth to sixth text boxes are read as red, green and blue.
        List<TextBox> rgb = all(dialog).OfType<TextBox>().Skip(3).ToList();
        chosen = System.Drawing.Color.FromArgb(int.Parse(rgb[0].Text), int.Parse(rgb[1].Text), int.Parse(rgb[2].Text));
        all(dialog).OfType<Button>().First(b => b.Text == "OK").PerformClick();
      });
      // The raised click opens the dialog and blocks until the answer closes it, so chosen is set
      // by the return.
      raise(scale, "MouseClick", new MouseEventArgs(MouseButtons.Left, 1, x, 20, 0));
      return chosen;
    }

    /// <summary>
    /// Declared here because GL does not declare them.
    /// </summary>
    [DllImport("libGL.so.1")] static extern void glReadPixels(int x, int y, int width, int height, uint format, uint type, byte[] pixels);
    [DllImport("libGL.so.1")] static extern void glFeedbackBuffer(int size, uint type, IntPtr buffer);
    [DllImport("libGL.so.1")] static extern int glRenderMode(uint mode);

    /// <summary>
    /// Paints the scene and reads it back
    /// </summary>
    public Image paint()
    {
      FlowVisGL view = gl;
      // Refresh paints at once; the view's context is made current before reading back.
      view.Refresh();
      WGL.wglMakeCurrent(view.DC, view.RC);
      // Four bytes per pixel, RGBA.
      byte[] pixels = new byte[view.Width * view.Height * 4];
      glReadPixels(0, 0, view.Width, view.Height, 0x1908 /* GL_RGBA */, GL.GL_UNSIGNED_BYTE, pixels);
      return new Image(view.Width, view.Height, pixels);
    }

    /// <summary>
    /// Paints the scene in OpenGL's feedback mode and returns what it draws
    /// </summary>
    public Scene paintFeedback()
    {
      FlowVisGL view = gl;
      WGL.wglMakeCurrent(view.DC, view.RC);
      // 2^24 floats, pinned so OpenGL can write to the buffer until glRenderMode ends feedback
      // mode. It is freed only after that.
      float[] buffer = new float[1 << 24];
      GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
      // The feedback buffer must be set before feedback mode is entered.
      glFeedbackBuffer(buffer.Length, 0x0603 /* GL_3D_COLOR_TEXTURE */, handle.AddrOfPinnedObject());
      glRenderMode(0x1C01 /* GL_FEEDBACK */);
      view.Refresh();
      WGL.wglMakeCurrent(view.DC, view.RC);
      // Returns the count of floats written. On overflow the count is negative, which leaves the
      // Scene empty.
      int count = glRenderMode(0x1C00 /* GL_RENDER */);
      handle.Free();
      return new Scene(buffer, count, view);
    }
  }

  public class Image
  {
    public readonly int width, height;
    readonly byte[] m_pixels;

    public Image(int width, int height, byte[] pixels)
    {
      this.width = width;
      this.height = height;
      m_pixels = pixels;
    }

    public System.Drawing.Color this[int x, int y]
    {
      get
      {
        // OpenGL rows run bottom up, so row y from the top is row height - 1 - y: y 0 reads the
        // last row.
        int i = ((height - 1 - y) * width + x) * 4;
        return System.Drawing.Color.FromArgb(m_pixels[i], m_pixels[i + 1], m_pixels[i + 2]);
      }
    }
  }

  /// <summary>
  /// A vertex drawn, in the coordinates of the flow, with its colour and texture coordinate
  /// </summary>
  public struct Vertex
  {
    public Vector2 p;
    public float r, g, b, s;
  }

  /// <summary>
  /// What a paint drew: line segments, joined into polylines where they join, and polygons
  /// </summary>
  public class Scene
  {
    public readonly List<List<Vertex>> lines = new List<List<Vertex>>();
    public readonly List<Vertex[]> segments = new List<Vertex[]>();
    public readonly List<Vertex[]> polygons = new List<Vertex[]>();

    public Scene(float[] buffer, int count, FlowVisGL view)
    {
      Rectangle r = view.viewRect;
      float scale = Math.Max(r.width / view.Width, r.height / view.Height);
      int i = 0;
      // Each vertex is 11 floats: x, y, z, red, green, blue, alpha, then four texture coordinates.
      // s is the eighth.
      Func<Vertex> vertex = delegate
      {
        Vertex v = new Vertex();
        // Converts window coordinates back to flow coordinates. Feedback y grows upward, hence the
        // minus.
        v.p = new Vector2(r.x0 + r.width * 0.5f + (buffer[i] - view.Width * 0.5f) * scale,
          r.y0 + r.height * 0.5f - (buffer[i + 1] - view.Height * 0.5f) * scale);
        v.r = buffer[i + 3]; v.g = buffer[i + 4]; v.b = buffer[i + 5]; v.s = buffer[i + 7];
        i += 11;
        return v;
      };
      while (i < count)
      {
        int token = (int)buffer[i++];
        if (token == 0x0702 /* GL_LINE_TOKEN */ || token == 0x0707 /* GL_LINE_RESET_TOKEN */)
        {
          Vertex v0 = vertex(), v1 = vertex();
          segments.Add(new[] { v0, v1 });
          List<Vertex> line = lines.LastOrDefault();
          // A new polyline begins at a reset token, which starts each line strip, or where a
          // segment does not start at the previous end (within 0.001).
          if (token == 0x0707 || line == null || line[line.Count - 1].p.SquareDistance(v0.p) > 1e-6f)
          {
            lines.Add(line = new List<Vertex> { v0 });
          }
          line.Add(v1);
        }
        else if (token == 0x0703 /* GL_POLYGON_TOKEN */)
        {
          // A polygon token is followed by its vertex count.
          int n = (int)buffer[i++];
          polygons.Add(Enumerable.Range(0, n).Select(k => vertex()).ToArray());
        }
        else
        {
          // Any other token is skipped as one vertex, the size of a point.
          i += 11;
        }
      }
    }
  }
}

/*
 * Tests streamline tracing in two ways. Some tests run Euler and Runge-Kutta integration directly
 * on known flows written by Flows: accuracy on a circular flow, ends at the view's edge and where
 * the flow stops, and widths that taper near an existing line. Others drive the window and read
 * back what it draws in OpenGL feedback mode: even spacing and coverage, the effect of method and
 * step size, glyph size and direction, and texture period and filtering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using OpenGL;
using Xunit;

namespace Flow_Visualization.Tests
{
  [Collection("GUI")]
  public class StreamlineTests
  {
    static float length(Vector2 a, Vector2 b)
    {
      return (float)Math.Sqrt(a.SquareDistance(b));
    }

    /// <summary>
    /// the longest distance between consecutive vertices of any line; vertex i + 1 is paired with
    /// l[i], and Max throws when no line has two vertices
    /// </summary>
    static float maxStep(Scene scene)
    {
      return scene.lines.SelectMany(l => l.Skip(1).Select((v, i) => length(v.p, l[i].p))).Max();
    }

    [Fact]
    public void EulerAndRungeKuttaFollowACircularFlowRungeKuttaCloser()
    {
      // velocity (20 - y, x - 20) turns about (20, 20), so the exact streamline from (30, 20) is a
      // circle of radius 10
      FlowData flow = Flows.read(41, (x, y) => new[] { 20 - y, x - 20, 0, 0 });
      Vector2 centre = new Vector2(20, 20);
      // Flows.streamlines ties the integration to a fresh streamline set before integrate is
      // called; the deviation is the largest distance off radius 10
      Func<Integration, float> deviation = integration =>
      {
        Flows.streamlines(flow, integration);
        return integration.integrate(new Vector2(30, 20), 0).Max(p => Math.Abs(length(p, centre) - 10));
      };

      float euler = deviation(new EulerIntegration(flow, 0.5f, 100));
      float rungeKutta = deviation(new RungeKuttaIntegration(flow, 0.5f, 100));

      // explicit Euler steps drift outward on a rotation, so its error must be clearly larger than
      // Runge-Kutta's
      Assert.InRange(euler, 0.5f, 3);
      Assert.InRange(rungeKutta, 0, 0.1f);
    }

    [Fact]
    public void TraceEndsAtTheViewsEdgeAndWhereTheFlowStops()
    {
      // unit flow in +x left of x = 15 and none beyond
      FlowData flow = Flows.read(21, (x, y) => new[] { x < 15 ? 1f : 0, 0, 0, 0 });
      Integration integration = new EulerIntegration(flow, 0.5f, 100);
      Flows.streamlines(flow, integration).viewRect = new Rectangle(2.2f, 0, 20, 20);

      Vector2[] line = integration.integrate(new Vector2(5, 5), 0);

      // tracing back from x = 5 in steps of 0.5 reaches 2.5; one more step, to 2.0, would leave
      // the view that starts at 2.2, so the line starts at its backward end
      Assert.Equal(2.5f, line[0].x, 4);
      // the forward trace stops where the interpolated speed drops to zero, between x = 14 and 15
      Assert.InRange(line[line.Length - 1].x, 14, 15);
      Assert.True(line.Skip(1).Select((p, i) => p.x - line[i].x).All(step => step > 0 && step <= 0.5f));
    }

    [Fact]
    public void EvenlySpacedStreamlinesKeepApartAndCoverTheView()
    {
      using (Gui gui = new Gui())
      {
        gui.click("show streamlines");
        EvenlySpacedStreamlines streamlines = gui.gl.m_evenlyStreamlines;
        Scene scene = gui.paintFeedback();

        //points of the lines, by cells of dSep
        Dictionary<long, List<KeyValuePair<int, Vector2>>> cells = new Dictionary<long, List<KeyValuePair<int, Vector2>>>();
        // a key from the x and y cell indices of size dSep, distinct while y indices stay from 0
        // to 99999
        Func<Vector2, long> cell = p => (long)Math.Floor(p.x / streamlines.dSep) * 100000 + (long)Math.Floor(p.y / streamlines.dSep);
        for (int i = 0; i < scene.lines.Count; i++)
        {
          foreach (Vertex v in scene.lines[i])
          {
            if (!cells.ContainsKey(cell(v.p))) cells[cell(v.p)] = new List<KeyValuePair<int, Vector2>>();
            cells[cell(v.p)].Add(new KeyValuePair<int, Vector2>(i, v.p));
          }
        }
        // nearest point to p of any line other than the given one (-1 means any line), searched in
        // the 3 x 3 cells around p; float.MaxValue when none of them holds a point
        Func<Vector2, int, float> distance = (p, line) => Enumerable.Range(-1, 3).SelectMany(dx => Enumerable.Range(-1, 3)
          .Select(dy => new Vector2(p.x + dx * streamlines.dSep, p.y + dy * streamlines.dSep)))
          .SelectMany(q => cells.ContainsKey(cell(q)) ? cells[cell(q)] : new List<KeyValuePair<int, Vector2>>())
          .Where(other => other.Key != line).Select(other => length(p, other.Value)).DefaultIfEmpty(float.MaxValue).Min();

        Assert.True(scene.lines.Count > 20);
        // points of different lines must keep at least 0.9 dTest apart
        Assert.InRange(Enumerable.Range(0, scene.lines.Count).SelectMany(i => scene.lines[i].Select(v => distance(v.p, i))).Min(),
          0.9f * streamlines.dTest, float.MaxValue);
        // every sample point 4 units apart must have a line within 1.5 dSep
        for (float x = 1; x < 133; x += 4)
        {
          for (float y = 1; y < 133; y += 4)
          {
            Assert.True(distance(new Vector2(x, y), -1) < 1.5f * streamlines.dSep, "no streamline near " + x + ", " + y);
          }
        }

        gui.slide("trackbarDSep", 60);
        // a larger separation at slider 60 must leave fewer lines, but at least 10
        Assert.InRange(gui.paintFeedback().lines.Count, 10, scene.lines.Count * 0.7);
      }
    }

    [Fact]
    public void IntegrationMethodAndStepSizeChangeTheLines()
    {
      using (Gui gui = new Gui())
      {
        gui.click("show streamlines");
        Vector2 euler = gui.paintFeedback().lines[0][0].p;
        gui.click("Runge-Kutta");
        Assert.NotEqual(euler, gui.paintFeedback().lines[0][0].p);

        TextBox box = gui.find<TextBox>("textBoxStepSize");
        // ToString uses the current culture, as the box's text does
        box.Text = (0.25).ToString();
        Gui.raise(box, "KeyDown", new KeyEventArgs(Keys.Enter));
        // a step of 0.25 is expected to give vertex spacing from 0.2 to 0.2501
        Assert.InRange(maxStep(gui.paintFeedback()), 0.2f, 0.2501f);
        box.Text = "abc";
        Gui.raise(box, "Leave", EventArgs.Empty);
        // text that is no number is replaced by the step in use, shown with two decimals
        Assert.Equal((0.25).ToString("0.00"), box.Text);
        Assert.InRange(maxStep(gui.paintFeedback()), 0.2f, 0.2501f);
        //a step of zero or below is refused, and the box shows the step still used
        box.Text = "0";
        Gui.raise(box, "KeyDown", new KeyEventArgs(Keys.Enter));
        Assert.Equal((0.25).ToString("0.00"), box.Text);
        Assert.InRange(maxStep(gui.paintFeedback()), 0.2f, 0.2501f);
        box.Text = (-0.5).ToString();
        Gui.raise(box, "Leave", EventArgs.Empty);
        Assert.Equal((0.25).ToString("0.00"), box.Text);
        Assert.InRange(maxStep(gui.paintFeedback()), 0.2f, 0.2501f);

        // the scroll bar at 10 is expected to give steps from 0.8 to 0.9
        gui.find<VScrollBar>("vScrollBarStepSize").Value = 10;
        Gui.raise(gui.find<VScrollBar>("vScrollBarStepSize"), "Scroll", new ScrollEventArgs(ScrollEventType.EndScroll, 10));
        Assert.InRange(maxStep(gui.paintFeedback()), 0.8f, 0.9001f);
      }
    }

    [Fact]
    public void TaperingWidthsFallWhereALineApproachesAnother()
    {
      //the flow converges towards y = 10
      FlowData flow = Flows.read(41, (x, y) => new[] { 1, 0.1f * (10 - y), 0, 0 });
      Integration integration = new EulerIntegration(flow, 0.5f, 100);
      EvenlySpacedStreamlines streamlines = Flows.streamlines(flow, integration);
      // initGrid runs again after dSep changes, as Flows.streamlines already ran it with 0.03
      streamlines.dSep = 0.1f;
      streamlines.initGrid();
      // the line along y = 10, where the flow has no y component, is added to the grid before the
      // second trace
      streamlines.addToGrid(integration.integrate(new Vector2(1, 10), 0));

      float[] widths;
      Vector2[] line = integration.integrate(new Vector2(1, 14.1f), out widths);

      // the width starts at full thickness, ends at 30% of it or less, and may only fall along the
      // way, with a 1e-4 tolerance
      Assert.Equal(streamlines.lineThickness, widths[0]);
      Assert.InRange(widths[widths.Length - 1], 0, 0.3f * streamlines.lineThickness);
      Assert.True(widths.Skip(1).Select((w, i) => w <= widths[i] + 1e-4f).All(falls => falls));
      // the trace stops before it comes closer than dTest to the line at y = 10
      Assert.True(line[line.Length - 1].y - 10 > streamlines.dTest - 0.01f);
    }

    [Fact]
    public void GlyphsPointDownstreamAndFollowTheGlyphSize()
    {
      using (Gui gui = new Gui())
      {
        gui.click("show background");
        gui.click("show streamlines");
        gui.click("glyph mapping");
        foreach (int size in new[] { 30, 60 })
        {
          gui.slide("trackBarGlyphSize", size);
          //glyphs that the view's edge does not cut
          Rectangle inside = new Rectangle(0.1f, 0.1f, 134.9f, 134.9f);
          // polygons with any vertex at or beyond 0.1 units from the edge are left out
          List<Vertex[]> glyphs = gui.paintFeedback().polygons.Where(g => g.All(v => inside.isPositonValid(v.p))).ToList();

          Assert.True(glyphs.Count > 50);
          foreach (Vertex[] glyph in glyphs)
          {
            //the tip is opposite the shortest side
            int tip = Enumerable.Range(0, 3).OrderBy(i => length(glyph[(i + 1) % 3].p, glyph[(i + 2) % 3].p)).First();
            Vector2 baseCentre = (glyph[(tip + 1) % 3].p + glyph[(tip + 2) % 3].p) * 0.5f;
            // the flow is sampled halfway between tip and base
            Vector2 flow = gui.gl.flow.getVelocityBilinear((glyph[tip].p + baseCentre) * 0.5f);
            // the glyph length is the slider value in thousandths of 135 units: 30 gives 4.05, 60
            // gives 8.1, each within 0.1
            Assert.InRange(length(glyph[tip].p, baseCentre), size * 0.001f * 135 - 0.1f, size * 0.001f * 135 + 0.1f);
            // a positive dot product of the base-to-tip vector with the flow means the glyph
            // points downstream
            Assert.True((glyph[tip].p.x - baseCentre.x) * flow.x + (glyph[tip].p.y - baseCentre.y) * flow.y > 0);
          }
        }
      }
    }

    /// <summary>
    /// reads a parameter of the 1D texture bound in the OpenGL context that paintFeedback left
    /// current
    /// </summary>
    [DllImport("libGL.so.1")] static extern void glGetTexParameteriv(uint target, uint name, int[] values);

    [Fact]
    public void TexturedLinesRepeatTheirTextureEveryPeriod()
    {
      using (Gui gui = new Gui())
      {
        gui.click("show streamlines");
        gui.click("texture generation");
        foreach (int period in new[] { 100, 200 })
        {
          gui.slide("trackBarPeriod", period);
          List<Vertex> line = gui.paintFeedback().lines.OrderBy(l => -l.Count).First();
          float arc = line.Skip(1).Select((v, i) => length(v.p, line[i].p)).Sum();
          Assert.Equal(arc / (period * 0.001f * 135), line[line.Count - 1].s - line[0].s, 2);
        }

        // by default the texture is filtered with the nearest texel
        int[] filter = new int[1];
        glGetTexParameteriv(GL.GL_TEXTURE_1D, GL.GL_TEXTURE_MIN_FILTER, filter);
        Assert.Equal((int)GL.GL_NEAREST, filter[0]);
        gui.click("smooth texturing");
        // a paint is needed for the new filter to be set before it is read
        gui.paintFeedback();
        glGetTexParameteriv(GL.GL_TEXTURE_1D, GL.GL_TEXTURE_MIN_FILTER, filter);
        Assert.Equal((int)GL.GL_LINEAR, filter[0]);
      }
    }
  }
}

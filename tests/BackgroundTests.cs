/*
 * Drives the main window through Gui and checks what the view draws at a fixed flow point: the
 * background colour for each quantity, a colour picked in the scale, a mouse-drag zoom with its
 * reset, and a non-grid file being reported without stopping the program. Flow points become view
 * pixels by the inverse of Gui.unproject. Colours are compared channel by channel with a
 * tolerance. The class joins the "GUI" collection, so xUnit does not run it in parallel with the
 * other classes of that collection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using OpenGL;
using Xunit;

namespace Flow_Visualization.Tests
{
  [Collection("GUI")]
  public class BackgroundTests
  {
    //a point of the sample flow and the pixel it is drawn at
    static readonly Vector2 point = new Vector2(40.3f, 90.6f);

    /// <summary>
    /// the view fits the whole rectangle, so scale (flow units per pixel) is the larger of the two
    /// axis ratios, and the rectangle's centre lands on the view's centre; e.g. a 135-unit square
    /// shown in a 675-pixel square view gives scale 0.2, and x = 40.3 maps to 337.5 + (40.3 - 67.5)
    /// / 0.2 = 201.5, cut to pixel 201
    /// </summary>
    static Point pixel(FlowVisGL view, Vector2 p)
    {
      Rectangle r = view.viewRect;
      float scale = Math.Max(r.width / view.Width, r.height / view.Height);
      return new Point((int)(view.Width * 0.5f + (p.x - r.x0 - r.width * 0.5f) / scale),
        (int)(view.Height * 0.5f + (p.y - r.y0 - r.height * 0.5f) / scale));
    }

    /// <summary>
    /// red, green and blue may each differ by up to 3 to absorb rounding in drawing; Image carries
    /// no alpha, so it is not compared
    /// </summary>
    static void assertColor(System.Drawing.Color expected, System.Drawing.Color actual)
    {
      Assert.True(Math.Abs(expected.R - actual.R) <= 3 && Math.Abs(expected.G - actual.G) <= 3 &&
        Math.Abs(expected.B - actual.B) <= 3, "expected " + expected + ", drawn " + actual);
    }

    [Fact]
    public void BackgroundMapsTheChosenQuantityThroughItsColourScale()
    {
      using (Gui gui = new Gui())
      {
        // the tab control is enabled only once a data set is loaded (see the last test), so this
        // confirms the sample opened
        Assert.True(gui.find<TabControl>("tabControl").Enabled);
        FlowData flow = gui.gl.flow;
        ColorControl scale = gui.find<ColorControl>("backgroundColorControl");
        Point at = pixel(gui.gl, point);

        // by default the background shows velocity magnitude divided by the maximum, a value from
        // 0 to 1
        assertColor(scale.getColor(flow.getVelocityLengthBilinear(point) / flow.maxVelocity), gui.paint()[at.X, at.Y]);
        gui.click("backgroundPressure");
        // pressure in the sample is all negative, so it is scaled from its minimum to its maximum
        assertColor(scale.getColor((flow.getAdditionalDataBilinear(point, 0) - flow.minAddData[0]) /
          (flow.maxAddData[0] - flow.minAddData[0])), gui.paint()[at.X, at.Y]);
        gui.click("backgroundVorticity");
        // vorticity is divided by its maximum alone; its minimum in the sample is 0
        assertColor(scale.getColor(flow.getAdditionalDataBilinear(point, 1) / flow.maxAddData[1]), gui.paint()[at.X, at.Y]);
        // the click toggles the check box off, which leaves the background black
        gui.click("show background");
        assertColor(System.Drawing.Color.Black, gui.paint()[at.X, at.Y]);
      }
    }

    [Fact]
    public void ColourChosenInTheScaleShowsInTheView()
    {
      using (Gui gui = new Gui())
      {
        ColorControl scale = gui.find<ColorControl>("backgroundColorControl");
        // the test expects a click at x = 5 to set the colour that getColor(0) then returns
        System.Drawing.Color chosen = gui.chooseColor(scale, 5);

        Assert.NotEqual(System.Drawing.Color.Blue.ToArgb(), chosen.ToArgb());
        assertColor(chosen, scale.getColor(0));
        FlowData flow = gui.gl.flow;
        Point at = pixel(gui.gl, point);
        assertColor(scale.getColor(flow.getVelocityLengthBilinear(point) / flow.maxVelocity), gui.paint()[at.X, at.Y]);
      }
    }

    [Fact]
    public void DraggingZoomsToTheRectangleAndAnotherButtonResets()
    {
      using (Gui gui = new Gui())
      {
        FlowVisGL view = gui.gl;
        // r is read before the drag and compared after it, so the test relies on the view changing
        // this same rectangle object
        Rectangle r = view.viewRect;
        // unproject reads the current viewRect, so the drag's corners must be turned into flow
        // points before the drag changes it
        Vector2 start = gui.unproject(300, 100), end = gui.unproject(600, 400);

        Gui.raise(view, "MouseDown", new MouseEventArgs(MouseButtons.Left, 1, 300, 100, 0));
        Gui.raise(view, "MouseMove", new MouseEventArgs(MouseButtons.Left, 0, 450, 250, 0));
        Gui.raise(view, "MouseUp", new MouseEventArgs(MouseButtons.Left, 1, 600, 400, 0));

        Assert.Equal(new[] { start.x, start.y, end.x, end.y }, new[] { r.x0, r.y0, r.x1, r.y1 });
        // zooming sets dSep to 3% of the new width
        Assert.Equal(0.03f * (end.x - start.x), view.m_evenlyStreamlines.dSep, 4);
        Vector2 inside = new Vector2(start.x + 20, start.y + 10);
        Point at = pixel(view, inside);
        assertColor(gui.find<ColorControl>("backgroundColorControl").getColor(
          view.flow.getVelocityLengthBilinear(inside) / view.flow.maxVelocity), gui.paint()[at.X, at.Y]);

        // a right-button release brings back the full flow, from 0 to xDim and from 0 to yDim
        Gui.raise(view, "MouseUp", new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0));
        Assert.Equal(new float[] { 0, 0, view.flow.xDim, view.flow.yDim }, new[] { r.x0, r.y0, r.x1, r.y1 });
      }
    }

    [Fact]
    public void FileThatIsNoGridIsReportedAndTheProgramGoesOn()
    {
      // false skips opening the sample, so the window starts with no data
      using (Gui gui = new Gui(false))
      {
        List<string> seen = new List<string>();
        // the data file is given where a grid is expected, and the report that follows is closed
        // with OK after its title is recorded
        Gui.answer(Gui.fileDialog(Gui.Data), Gui.button("OK", seen));
        gui.click("Open Data");

        Assert.Equal(new[] { "Open Grid File..." }, seen);
        Assert.False(gui.find<TabControl>("tabControl").Enabled);

        // a second attempt with the right files must still succeed after the failure
        Gui.answer(Gui.fileDialog(Gui.Grid), Gui.fileDialog(Gui.Data));
        gui.click("Open Data");
        Assert.True(gui.find<TabControl>("tabControl").Enabled);
      }
    }
  }
}

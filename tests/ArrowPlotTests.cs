/*
 * Drives the running program through its controls to check the arrow plot. It turns on the
 * background and the arrows, picks a new colour on the arrows' scale and makes sure it differs
 * from red. For each pairing of length and colour mode it reads back the drawn line segments. It
 * then checks the arrows' count, their grid placement, and each arrow's length and colour against
 * values computed from the flow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OpenGL;
using Xunit;

namespace Flow_Visualization.Tests
{
  [Collection("GUI")]
  public class ArrowPlotTests
  {
    [Fact]
    public void ArrowsFollowTheirLengthAndColourModesAndSliders()
    {
      using (Gui gui = new Gui())
      {
        gui.click("show background");
        gui.click("show arrows");
        FlowData flow = gui.gl.flow;
        ColorControl scale = gui.find<ColorControl>("arrowsColorControl");
        System.Drawing.Color chosen = gui.chooseColor(scale, 195);
        Assert.NotEqual(System.Drawing.Color.Red.ToArgb(), chosen.ToArgb());
        Func<Vector2, float> constant = p => 1;
        Func<Vector2, float> velocity = p => flow.getVelocityLengthBilinear(p) / flow.maxVelocity;
        Func<int, Func<Vector2, float>> field = k => p =>
          (flow.getAdditionalDataBilinear(p, k) - flow.minAddData[k]) / (flow.maxAddData[k] - flow.minAddData[k]);
        Action<float, float, Func<Vector2, float>, Func<Vector2, float>> check = (distance, longest, length, color) =>
        {
          //an arrow is its shaft and the two barbs of its head, centred at its grid point
          List<Vertex[]> segments = gui.paintFeedback().segments;
          // Three segments an arrow, times the grid points per side squared; with a smaller side
          // of 135 and spacing 6.75, ceil(20 - 0.5) = 20 points, so 1200 segments.
          Assert.Equal(3 * Math.Pow(Math.Ceiling(135 / distance - 0.5), 2), segments.Count);
          for (int i = 0; i < segments.Count; i += 3)
          {
            Vertex[] shaft = segments[i];
            Vector2 centre = (shaft[0].p + shaft[1].p) * 0.5f;
            // Snaps the shaft's midpoint to the centre of its grid cell, taking the grid to start
            // at 0: a midpoint x of 10.2 with spacing 6.75 gives floor(1.51) + 0.5 = 1.5, so
            // 10.125.
            Vector2 grid = new Vector2((float)(Math.Floor(centre.x / distance) + 0.5) * distance, (float)(Math.Floor(centre.y / distance) + 0.5) * distance);
            Assert.InRange(grid.SquareDistance(centre), 0, 0.01f);
            Assert.InRange((float)Math.Sqrt(shaft[0].p.SquareDistance(shaft[1].p)) - longest * length(grid), -0.1f, 0.1f);
            System.Drawing.Color expected = color == null ? System.Drawing.Color.White : scale.getColor(color(grid));
            Assert.InRange(shaft[0].r * 255 - expected.R, -1, 1);
            Assert.InRange(shaft[0].g * 255 - expected.G, -1, 1);
            Assert.InRange(shaft[0].b * 255 - expected.B, -1, 1);
          }
        };

        gui.click("arrowsSizeConstant");
        gui.click("arrowsColorConstant");
        // Constant colour mode leaves every arrow white.
        check(6.75f, 5.4f, constant, null);
        gui.click("arrowsSizeVelocity");
        gui.click("arrowsColorPressure");
        check(6.75f, 5.4f, velocity, field(0));
        gui.click("arrowsSizePressure");
        gui.click("arrowsColorVorticity");
        check(6.75f, 5.4f, field(0), field(1));
        gui.click("arrowsSizeVorticity");
        gui.click("arrowsColorVelocity");
        check(6.75f, 5.4f, field(1), velocity);
        // The defaults 40 and 50 give 0.04 × 135 = 5.4 and 0.05 × 135 = 6.75; the sliders' 80 and
        // 25 double the longest arrow to 10.8 and halve the spacing to 3.375.
        gui.slide("arrowsSizeScale", 80);
        gui.slide("arrowDistance", 25);
        check(3.375f, 10.8f, field(1), velocity);
      }
    }
  }
}

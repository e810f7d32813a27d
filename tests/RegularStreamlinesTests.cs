/*
 * Checks the streamline seeding modes through the window. The regular grid is checked by counting
 * the lines read back through feedback mode and finding one near each seed. Glyph mapping must
 * draw polygons and texturing must give rising texture coordinates. Manually placed lines must
 * pass through the clicked points until they are cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using OpenGL;
using Xunit;

namespace Flow_Visualization.Tests
{
  [Collection("GUI")]
  public class RegularStreamlinesTests
  {
    [Fact]
    public void RegularGridSeedsAStreamlineAtEachGridPoint()
    {
      using (Gui gui = new Gui())
      {
        gui.click("show background");
        gui.click("show streamlines");
        gui.click("regular grid");
        foreach (int size in new[] { 25, 10 })
        {
          gui.slide("trackBarRegularGrid", size);
          List<List<Vertex>> lines = gui.paintFeedback().lines;

          // the slider gives the seed spacing as a percentage of the 135-unit flow: 25 gives 33.75
          // units and seeds at 16.875, 50.625, 84.375 and 118.125, so 16 lines, while 10 gives
          // 13.5 units, 10 seeds per axis and 100 lines
          float distance = size * 0.01f * 135;
          List<float> seeds = Enumerable.Range(0, 100).Select(i => (i + 0.5f) * distance).Where(x => x < 135).ToList();
          Assert.Equal(seeds.Count * seeds.Count, lines.Count);
          foreach (Vector2 seed in seeds.SelectMany(x => seeds.Select(y => new Vector2(x, y))))
          {
            // some vertex of some line must lie within 0.1 units of each seed
            Assert.Contains(lines, line => line.Any(v => v.p.SquareDistance(seed) < 0.01f));
          }
        }

        gui.click("glyph mapping");
        gui.click("texture generation");
        Scene scene = gui.paintFeedback();
        Assert.NotEmpty(scene.polygons);
        // the texture coordinate must grow from the first vertex of every line to its last
        Assert.All(scene.lines, line => Assert.True(line[line.Count - 1].s > line[0].s));
      }
    }

    [Fact]
    public void ClicksAddStreamlinesThroughThePointsUntilCleared()
    {
      using (Gui gui = new Gui())
      {
        gui.click("show streamlines");
        gui.click("manually");
        FlowVisGL view = gui.gl;
        // the flow points are taken before clicking, from the view as it stands
        Vector2[] clicked = { gui.unproject(300, 200), gui.unproject(500, 400) };
        foreach (int[] at in new[] { new[] { 300, 200 }, new[] { 500, 400 } })
        {
          Gui.raise(view, "MouseDown", new MouseEventArgs(MouseButtons.Left, 1, at[0], at[1], 0));
          Gui.raise(view, "MouseUp", new MouseEventArgs(MouseButtons.Left, 1, at[0], at[1], 0));
        }
        List<List<Vertex>> lines = gui.paintFeedback().lines;

        Assert.Equal(2, lines.Count);
        for (int i = 0; i < 2; i++)
        {
          // lines are expected in the order of the clicks
          Assert.Contains(lines[i], v => v.p.SquareDistance(clicked[i]) < 0.01f);
        }
        gui.click("clear");
        Assert.Empty(gui.paintFeedback().lines);
      }
    }
  }
}

/*
 * Checks that FlowData reads grid and data files into a square raster, with its ranges and
 * bilinear sampling. It also reads grids written with either index running fastest, reads under a
 * culture that uses a decimal comma, and refuses a data file offered as a grid.
 */
using System;
using System.Globalization;
using OpenGL;
using Xunit;

namespace Flow_Visualization.Tests
{
  public class FlowDataTests
  {
    [Fact]
    public void SampleIsRasterizedAtItsFinestGridSpacing()
    {
      FlowData flow = Flows.read(new[] { Gui.Grid, Gui.Data });

      //the grid spans 67.5 units, its finest spacing is 0.5
      Assert.Equal(135, flow.xDim);
      Assert.Equal(135, flow.yDim);
      Assert.Equal(2.9085f, flow.maxVelocity, 3);
      Assert.Equal(-4.2296f, flow.minAddData[0], 3);
      Assert.Equal(-0.0019f, flow.maxAddData[0], 3);
      Assert.Equal(0, flow.minAddData[1], 3);
      Assert.Equal(1.4883f, flow.maxAddData[1], 3);
      //the stream at the corner: velocity (1.1778, -0.1778)
      Vector2 corner = new Vector2(0, 0);
      // 1.1911 is sqrt(1.1778² + 0.1778²), and the vector asserted next is that velocity divided
      // by it, so the test expects getVelocityBilinear to give a unit direction while the length
      // is read separately
      Assert.Equal(1.1911f, flow.getVelocityLengthBilinear(corner), 3);
      Assert.Equal(0.9888f, flow.getVelocityBilinear(corner).x, 3);
      Assert.Equal(-0.1493f, flow.getVelocityBilinear(corner).y, 3);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void GridWithEitherIndexFastestGivesTheSameFlow(bool switched)
    {
      // a 6-point grid of unit spacing; velocity is (x + 2y + 1, 1), and the two additional
      // quantities are x and -y
      FlowData flow = Flows.read(Flows.write(6, (x, y) => new[] { x + 2 * y + 1, 1, x, -y }, switched));

      // six points span 5 units, so at spacing 1 the raster is 5 wide, as the sample's 67.5 units
      // at 0.5 give 135
      Assert.Equal(5, flow.xDim);
      for (int y = 0; y < 4; y++)
      {
        for (int x = 0; x < 4; x++)
        {
          Vector2 p = new Vector2(x, y);
          // e.g. at (1, 1) the velocity is (4, 1), so the length is sqrt(17) ≈ 4.1231
          Assert.Equal((float)Math.Sqrt((x + 2 * y + 1) * (x + 2 * y + 1) + 1), flow.getVelocityLengthBilinear(p), 4);
          Assert.Equal(x, flow.getAdditionalDataBilinear(p, 0), 4);
          Assert.Equal(-y, flow.getAdditionalDataBilinear(p, 1), 4);
        }
      }
      Assert.Equal(-4, flow.minAddData[1]);
    }

    [Fact]
    public void SampleIsReadWhereTheDecimalSeparatorIsAComma()
    {
      CultureInfo culture = CultureInfo.CurrentCulture;
      try
      {
        // fr-FR writes decimals with a comma, so reading must not depend on the current culture's
        // separator
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        Assert.Equal(135, Flows.read(new[] { Gui.Grid, Gui.Data }).xDim);
      }
      finally
      {
        // the culture is restored even when the read fails, so later tests are not affected
        CultureInfo.CurrentCulture = culture;
      }
    }

    [Fact]
    public void DataFileIsRefusedAsGridFile()
    {
      FlowData flow = new FlowData();

      // a wrong file is reported by returning false rather than by throwing
      Assert.False(flow.readGridFile(Gui.Data));
    }
  }
}

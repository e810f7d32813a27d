using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace Flow_Visualization.Tests
{
  /// <summary>
  /// Data sets of known flows, written in the program's file format
  /// </summary>
  public static class Flows
  {
    /// <summary>
    /// Writes an n x n grid of unit spacing with the given velocity and additional data,
    /// with the x-index or, switched, the y-index fastest; returns the grid and data files
    /// </summary>
    public static string[] write(int n, Func<float, float, float[]> field, bool switched = false)
    {
      // A fresh name per call, so no two tests share files.
      string name = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
      using (BinaryWriter grid = new BinaryWriter(File.Create(name + ".gri")))
      using (BinaryWriter data = new BinaryWriter(File.Create(name + ".dat")))
      {
        // A 40-byte ASCII header, padded with zero bytes, comes first, then three floats per
        // point.
        grid.Write(Encoding.ASCII.GetBytes(string.Format("SN4DB {0} {0} 1 2 1 0.1", n).PadRight(40, '\0')));
        for (int j = 0; j < n; j++)
        {
          for (int i = 0; i < n; i++)
          {
            // When switched, the outer index j becomes x, so y runs fastest.
            float x = switched ? j : i, y = switched ? i : j;
            foreach (float value in new[] { x, y, 0 })
            {
              grid.Write(value);
            }
            float[] f = field(x, y);
            // Five floats per point: both velocity components, a zero, then the two additional
            // values. The field returns [vx, vy, a0, a1].
            foreach (float value in new[] { f[0], f[1], 0, f[2], f[3] })
            {
              data.Write(value);
            }
          }
        }
      }
      return new[] { name + ".gri", name + ".dat" };
    }

    public static FlowData read(string[] files)
    {
      FlowData flow = new FlowData();
      flow.progress = new ShowProgress(new ProgressBar());
      Assert.True(flow.readGridFile(files[0]));
      flow.readDataFile(files[1]);
      return flow;
    }

    public static FlowData read(int n, Func<float, float, float[]> field)
    {
      return read(write(n, field));
    }

    /// <summary>
    /// Streamlines of a flow placed as the main window places them, over the whole flow
    /// </summary>
    public static EvenlySpacedStreamlines streamlines(FlowData flow, Integration integration)
    {
      // initGrid runs last, after dSep, dTest and the integration are set. The tapering test calls
      // it again after changing dSep.
      EvenlySpacedStreamlines streamlines = new EvenlySpacedStreamlines(flow, new Rectangle(0, 0, flow.xDim, flow.yDim));
      streamlines.dSep = 0.03f;
      streamlines.dTest = 0.5f;
      streamlines.integration = integration;
      integration.evenlyStreamlines = streamlines;
      streamlines.initGrid();
      return streamlines;
    }
  }
}

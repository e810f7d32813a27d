using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using OpenGL;

namespace Flow_Visualization
{
  /// <summary>
  /// Stores a dataset and computes a geometry, when it's necessary
  /// </summary>
  public class FlowData
  {
    /// <summary>
    /// Dimensions and field count come from the header; after reorganizeData, m_xDim and m_yDim
    /// hold the raster size instead of the grid size.
    /// </summary>
    int m_xDim;
    int m_yDim;
    int m_zDim;
    int m_nF;
    int m_nT;
    float m_dt;
    float m_maxVelocity;

    Vector2[,] m_geometry;
    Vector2[,] m_velocity;
    float[,] m_velocityLength;
    float[,,] m_addData;
    float[] m_maxAddData;
    float[] m_minAddData;

    ShowProgress m_progress;

    //is variable used if the geometry is provided specifically
    //this means that coordinates are sorted by x and then by y values
    bool switchGeometry = false;

    //smallest distances in-between neighbouring grid coordinates
    float minGeomXDist;
    float minGeomYDist;
    //bounds of the dataset's geometry
    float minGeomX;
    float maxGeomX;
    float minGeomY;
    float maxGeomY;

    public int xDim { get { return m_xDim; } }
    public int yDim { get { return m_yDim; } }
    public float maxVelocity { get { return m_maxVelocity; } }
    public float[] maxAddData { get { return m_maxAddData; } }
    public float[] minAddData { get { return m_minAddData; } }
    public ShowProgress progress { get { return m_progress; } set { m_progress = value; } }


    public FlowData()
    {
    }
    /// <summary>
    /// Checks if a given coordinate is within valid range
    /// </summary>
    /// <param name="coord"></param>
    /// <returns></returns>
    public bool isPositonValid(Vector2 coord)
    {
      float x = coord.x; float y = coord.y;
      float xPlusOne = x + 1; float yPlusOne = y + 1;
      if (x < 0 || xPlusOne >= m_xDim || y < 0 || yPlusOne >= m_yDim)
      {
        return false;
      }
      return true;
    }
    /// <summary>
    /// Bilinear velocity inerpolation
    /// </summary>
    /// <param name="coord"></param>
    /// <returns></returns>
    public Vector2 getVelocityBilinear(Vector2 coord)
    {
      // There is no bounds check here, so callers must pass a position accepted by isPositonValid,
      // or the array access throws.
      int x = (int)coord.x; int y = (int)coord.y;
      int xPlusOne = x + 1; int yPlusOne = y + 1;

      // For (1.25, 2.5): x = 1, y = 2, xt = 0.25, yt = 0.5, so each row mixes 75% of column 1 with
      // 25% of column 2, and the two rows are averaged equally.
      float xt = coord.x - x, yt = coord.y - y;

      Vector2 v0 = m_velocity[y, x] * (1 - xt) + m_velocity[y, xPlusOne] * xt;
      Vector2 v1 = m_velocity[yPlusOne, x] * (1 - xt) + m_velocity[yPlusOne, xPlusOne] * xt;

      return v0 * (1 - yt) + v1 * yt;
    }
    /// <summary>
    /// Bilinear velocity length interpolation
    /// </summary>
    /// <param name="coord"></param>
    /// <returns></returns>
    public float getVelocityLengthBilinear(Vector2 coord)
    {
      int x = (int)coord.x; int y = (int)coord.y;
      int xPlusOne = x + 1; int yPlusOne = y + 1;

      // Positions outside the grid give 0 instead of throwing.
      if (x < 0 || xPlusOne >= m_xDim || y < 0 || yPlusOne >= m_yDim)
      {
        return 0;
      }

      float xt = coord.x - x, yt = coord.y - y;

      float v0 = m_velocityLength[y, x] * (1 - xt) + m_velocityLength[y, xPlusOne] * xt;
      float v1 = m_velocityLength[yPlusOne, x] * (1 - xt) + m_velocityLength[yPlusOne, xPlusOne] * xt;

      return v0 * (1 - yt) + v1 * yt;
    }
    /// <summary>
    /// Bilinear additional data interpolation
    /// </summary>
    /// <param name="coord"></param>
    /// <param name="k"></param>
    /// <returns></returns>
    public float getAdditionalDataBilinear(Vector2 coord, int k)
    {
      int x = (int)coord.x; int y = (int)coord.y;
      int xPlusOne = x + 1; int yPlusOne = y + 1;

      if (x < 0 || xPlusOne >= m_xDim || y < 0 || yPlusOne >= m_yDim)
      {
        return 0;
      }

      float xt = coord.x - x, yt = coord.y - y;

      float v0 = m_addData[y, x, k] * (1 - xt) + m_addData[y, xPlusOne, k] * xt;
      float v1 = m_addData[yPlusOne, x, k] * (1 - xt) + m_addData[yPlusOne, xPlusOne, k] * xt;

      return v0 * (1 - yt) + v1 * yt;
    }
    /// <summary>
    /// Bilinear additional data interpolation, scaled to [0, 1] between the data's minimum and maximum
    /// </summary>
    /// <param name="coord"></param>
    /// <param name="k"></param>
    /// <returns></returns>
    public float getAdditionalDataScaled(Vector2 coord, int k)
    {
      // With min = 2 and max = 6, a value of 3 maps to 0.25. If min equals max for k, the float
      // division gives NaN or infinity rather than throwing.
      return (getAdditionalDataBilinear(coord, k) - m_minAddData[k]) / (m_maxAddData[k] - m_minAddData[k]);
    }
    /// <summary>
    /// Reads the geometry of a dataset: a 40 byte header followed by the positions
    /// of the grid points (x, y, z), x-index fastest. Only the slice z = 0 is kept.
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns>false if the header is not valid</returns>
    public bool readGridFile(string fileName)
    {
      using (BinaryReader reader = new BinaryReader(File.OpenRead(fileName)))
      {
        // The header is ASCII and is cut at the first null byte, so any padding after it is
        // ignored.
        string header = Encoding.ASCII.GetString(reader.ReadBytes(40)).Split('\0')[0];
        if (!processHeader(header))
        {
          return false;
        }
        // Only m_yDim * m_xDim points are read, which is the first z slice. The z component of
        // each point is read and discarded to keep the stream aligned.
        m_geometry = new Vector2[m_yDim, m_xDim];
        // The bounds and minimum distances start at the opposite extremes so the first point
        // always replaces them.
        minGeomX = minGeomY = minGeomXDist = minGeomYDist = Single.MaxValue;
        maxGeomX = maxGeomY = Single.MinValue;
        for (int y = 0; y < m_yDim; y++)
        {
          for (int x = 0; x < m_xDim; x++)
          {
            Vector2 p = new Vector2(reader.ReadSingle(), reader.ReadSingle());
            reader.ReadSingle();
            m_geometry[y, x] = p;
            minGeomX = Math.Min(minGeomX, p.x);
            maxGeomX = Math.Max(maxGeomX, p.x);
            minGeomY = Math.Min(minGeomY, p.y);
            maxGeomY = Math.Max(maxGeomY, p.y);
            //distances to the preceding neighbours along both indices
            if (x > 0)
            {
              updateMinGeomDist(p, m_geometry[y, x - 1]);
            }
            if (y > 0)
            {
              updateMinGeomDist(p, m_geometry[y - 1, x]);
            }
          }
        }
      }
      //the x-index runs along the y-axis
      switchGeometry = Math.Abs(m_geometry[0, 1].y - m_geometry[0, 0].y) > Math.Abs(m_geometry[0, 1].x - m_geometry[0, 0].x);
      return true;
    }

    /// <summary>
    /// Zero distances are ignored, so points sharing a coordinate do not drive a minimum step to 0.
    /// </summary>
    private void updateMinGeomDist(Vector2 p, Vector2 q)
    {
      float dx = Math.Abs(p.x - q.x), dy = Math.Abs(p.y - q.y);
      if (dx > 0 && dx < minGeomXDist)
      {
        minGeomXDist = dx;
      }
      if (dy > 0 && dy < minGeomYDist)
      {
        minGeomYDist = dy;
      }
    }
    /// <summary>
    /// Reads one time step of a dataset: for each grid point the velocity (x, y, z)
    /// followed by the additional data. Only the slice z = 0 is kept. The data is rasterized then.
    /// </summary>
    /// <param name="fileName"></param>
    public void readDataFile(string fileName)
    {
      // This relies on readGridFile having run just before it. reorganizeData replaces the
      // dimensions with raster ones and drops the geometry, so each data file needs a fresh grid
      // read first.
      m_velocity = new Vector2[m_yDim, m_xDim];
      m_addData = new float[m_yDim, m_xDim, m_nF];
      using (BinaryReader reader = new BinaryReader(File.OpenRead(fileName)))
      {
        for (int y = 0; y < m_yDim; y++)
        {
          for (int x = 0; x < m_xDim; x++)
          {
            m_velocity[y, x] = new Vector2(reader.ReadSingle(), reader.ReadSingle());
            reader.ReadSingle();
            for (int k = 0; k < m_nF; k++)
            {
              m_addData[y, x, k] = reader.ReadSingle();
            }
          }
        }
      }
      // m_progress must be set before this point, because reorganizeData reports progress through
      // it.
      reorganizeData();
    }
    /// <summary>
    /// Rasterizes a given dataset
    /// </summary>
    private void reorganizeData()
    {
      //get maximum size of a dataset
      float tmpXDim = (maxGeomX - minGeomX) / minGeomXDist;
      // Raster size is the extent divided by the finest spacing. An extent of 10 with a spacing of
      // 0.01 gives 1000 cells, which is kept as is.
      float tmpYDim = (maxGeomY - minGeomY) / minGeomYDist;

      //if dataset is rasterized enough to fit in a 1024x1024 texture - keep it's dimensions
      int xDim = (int)tmpXDim, yDim = (int)tmpYDim;

      //otherwise project it to a 1024x1024 plane
      if (tmpXDim > 1024 || tmpYDim > 1024)
      {
        //the projection scale
        float scale = 1024 / Math.Max(tmpXDim, tmpYDim);
        //rasterized dimensions
        xDim = (int)(tmpXDim * scale);
        // For 2000 x 500 cells, scale = 0.512, giving 1024 x 256. The step grows from 0.01 to
        // about 0.0195, so the sampling still covers the full extent.
        yDim = (int)(tmpYDim * scale);
        //new grid increment size
        minGeomXDist /= scale;
        minGeomYDist /= scale;
      }

      Vector2[,] velocity = new Vector2[yDim, xDim];
      float[,] velocityLen = new float[yDim, xDim];
      float[, ,] tmpAddData = new float[yDim, xDim, m_nF];
      m_maxAddData = new float[m_nF];
      m_minAddData = new float[m_nF];
      for (int k = 0; k < m_nF; k++)
      {
        m_maxAddData[k] = Single.MinValue;
        m_minAddData[k] = Single.MaxValue;
      }

      //initialize increment size and other variables used for interpolation
      float dx = minGeomXDist;
      float dy = minGeomYDist;
      m_maxVelocity = Single.MinValue;
      //if not switched
      if (!switchGeometry)
      {
        //coordinates are sorted according to ascending values of Y and then X
        int y = 0;
        //middle point of a cell
        float oldY = m_geometry[y++, 0].y;
        //bottom point of a cell
        float newY = m_geometry[y, 0].y; 
        //avoiding dividing by a cell's dimension
        float divY = 1.0f / (newY - oldY); 
        //position "in-between" oldY and newY
        float currY = oldY; 
        //position projected to the original coordinates of a dataset
        Vector2 point = new Vector2(0, 0); 

        // The mapping treats the grid as rectilinear: x positions come only from the current row,
        // and y positions only from column x.
        m_progress.startProgress(yDim);

        for (int i = 0; i < yDim; i++)
        {


          //initialize variables used to identify the valid subcell
          point.y = y - (newY - currY) * divY;
          //middle point of a cell
          int x = 0;
          float oldX = m_geometry[y, x++].x;
          float newX = m_geometry[y, x].x;
          float divX = 1.0f / (newX - oldX);
          float currX = oldX;

          for (int j = 0; j < xDim; j++)
          {
            //valid x- coordinate
            point.x = x - (newX - currX) * divX;
            //interpolate a vector
            Vector2 currVelocity = getVelocityBilinear(point);

            float velocityLength = currVelocity.normLength();
            if (velocityLength > m_maxVelocity)
            {
              m_maxVelocity = velocityLength;
            }
            velocityLen[i, j] = velocityLength;

            velocity[i, j] = currVelocity;

            //interpolate additional data
            for (int k = 0; k < m_nF; k++)
            {
              float cAddData = getAdditionalDataBilinear(point, k);
              tmpAddData[i, j, k] = cAddData;
              if (cAddData > m_maxAddData[k])
              {
                m_maxAddData[k] = cAddData;
              }
              if (cAddData < m_minAddData[k])
              {
                m_minAddData[k] = cAddData;
              }
            }

            //move to the next cell
            currX += dx;
            //skip all invalid cells
            while (currX > newX)
            {
              oldX = newX;
              newX = m_geometry[y, ++x].x;
              divX = 1.0f / (newX - oldX);
            }
          }
          //move to the next cell
          currY += dy;
          //skip all invalid cells
          while (currY > newY)
          {
            oldY = newY;
            newY = m_geometry[++y, x].y;
            divY = 1.0f / (newY - oldY);
          }

          m_progress.increaseProgress();
        }
      }
      else
      {
        //the case of switched X and Y;
        int x = 0;
        // Here grid index x runs along the world y-axis, so the fraction derived from y positions
        // becomes point.x, and the fraction from x positions becomes point.y.
        float oldY = m_geometry[0, x++].y;
        float newY = m_geometry[0, x].y;
        float divY = 1.0f / (newY - oldY);
        float currY = oldY;

        //position projected to the original coordinates of a dataset
        Vector2 point = new Vector2(0, 0);
        //an analog of progress bar
        m_progress.startProgress(yDim);

        for (int i = 0; i < yDim; i++)
        {
          //initialize variables used to identify the valid subcell
          point.x = x - (newY - currY) * divY;
          int y = 0;
          float oldX = m_geometry[y++, x].x;
          float newX = m_geometry[y, x].x;
          float divX = 1.0f / (newX - oldX);
          float currX = oldX;

          for (int j = 0; j < xDim; j++)
          {
            point.y = y - (newX - currX) * divX;
            
            Vector2 currVelocity = getVelocityBilinear(point);
            float velocityLength = currVelocity.normLength();
            if (velocityLength > m_maxVelocity)
            {
              m_maxVelocity = velocityLength;
            }
            velocityLen[i, j] = velocityLength;

            velocity[i, j] = currVelocity;
            for (int k = 0; k < m_nF; k++)
            {
              float cAddData = getAdditionalDataBilinear(point, k);
              tmpAddData[i, j, k] = cAddData;
              if (cAddData > m_maxAddData[k])
              {
                m_maxAddData[k] = cAddData;
              }
              if (cAddData < m_minAddData[k])
              {
                m_minAddData[k] = cAddData;
              }
            }

            currX += dx;
            while (currX > newX)
            {
              oldX = newX;
              newX = m_geometry[++y, x].x;
              divX = 1.0f / (newX - oldX);
            }
          }

          currY += dy;
          while (currY > newY)
          {
            oldY = newY;
            newY = m_geometry[y, ++x].y;
            divY = 1.0f / (newY - oldY);
          }

          m_progress.increaseProgress();
        }
      }
      m_progress.reset();

      // From here on, every lookup works in raster cell coordinates. The original geometry is
      // released.
      m_xDim = xDim;
      m_yDim = yDim;
      m_addData = tmpAddData;
      m_velocity = velocity;
      m_velocityLength = velocityLen;
      m_geometry = null;
    }
    /// <summary>
    /// Parse the header of a flow file
    /// </summary>
    /// <param name="header"></param>
    /// <returns></returns>
    private bool processHeader(string header)
    {
      // A token matches only when a space precedes it, so the first word of the header is skipped.
      // The leading space in each match is accepted by int.Parse.
      Regex commands = new Regex(@" \S+");
      MatchCollection commandsMatched = commands.Matches(header);
      // Only too few tokens gives false. A non-numeric token makes the Parse calls throw.
      if (commandsMatched.Count < 6) //check if there is a correct number of commands
        return false;

      m_xDim = int.Parse(commandsMatched[0].Value);
      m_yDim = int.Parse(commandsMatched[1].Value);
      m_zDim = int.Parse(commandsMatched[2].Value);
      m_nF = int.Parse(commandsMatched[3].Value);
      m_nT = int.Parse(commandsMatched[4].Value);
      // The invariant culture makes '.' the decimal separator whatever the system locale.
      m_dt = float.Parse(commandsMatched[5].Value, CultureInfo.InvariantCulture);

      return true;
    }
  }
}

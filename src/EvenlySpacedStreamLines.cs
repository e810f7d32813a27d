using System;
using System.Collections;
using System.Collections.Generic;
using OpenGL;


namespace Flow_Visualization
{
  /// <summary>
  /// Primary class for drawing evenly spaced streamlines.
  /// It uses specified integration object to render streamlines as they
  /// are being computed.
  /// </summary>
  public class EvenlySpacedStreamlines
  {
    //Numerical intergration object
    Integration m_integration;
    //data object, contains necessary information about a given dataset
    FlowData m_flowData;
    float m_dSep;//distance in-between streamlines
    float m_divDSep;//1/m_dSep
    float m_dSepSquare;
    float m_dTest;//distance from the middle streamline(first) to the test streamline(second)
    float m_dTestSquare;
    //Grid. 
    //A streamline is pushed into a specific cell of this "spatial" partitioning grid
    //according to the cooridinates of the vertices that define the streamline.
    //Grid is used to quickly check the distances between a given streamline and all the previously rendered ones.
    Stack[,] m_grid;
    int m_gridXDim;
    int m_gridYDim;
    Rectangle m_viewRect;//a given "view window"
    //if set "true" renders streamlines as textured lines
    public bool textured = false;
    public bool smoothTextured = false;
    //if set "true" render streamline's directions as arrows
    public bool glyphsEnabled = false;
    public Integration integration { set { m_integration = value; } }
    public FlowData flowData { set { m_flowData = value; } }
    public Rectangle viewRect { set { m_viewRect = value; } get { return m_viewRect; } }
    public float lineThickness = 10.0f;
    public float dSep 
    { 
      set 
      { 
        m_dSep = value * m_viewRect.minDim; 
        m_dSepSquare = m_dSep * m_dSep - 0.1f;
        m_divDSep = 1.0f / m_dSep;
      } 
      get { return m_dSep; }
    }
    public float dTest 
    { 
      set 
      { 
        m_dTest = m_dSep * value;
        m_dTestSquare = m_dTest * m_dTest;
      }
      get 
      { 
        return m_dTest; 
      }
    }
    public float dTestSquare { get { return m_dTestSquare; } }
    /// <summary>
    /// Reduces the number of points in a streamline.
    /// 1 -- no reduction, 2 -- "pixel" reduction of points, n -- n-"pixel" reduction
    /// </summary>
    private int m_decrStep = 1;

    public EvenlySpacedStreamlines(FlowData flowData, Rectangle viewRectangle)
    {
      m_flowData = flowData;
      m_viewRect = viewRectangle;
    }
    /// <summary>
    /// Initializes the spatial partitioning grid
    /// </summary>
    public void initGrid()
    {
      m_gridXDim = (int)Math.Ceiling(m_viewRect.width * m_divDSep);
      m_gridYDim = (int)Math.Ceiling(m_viewRect.height * m_divDSep);

      m_grid = new Stack[m_gridYDim, m_gridXDim];

      for (int y = 0; y < m_gridYDim; y++)
      {
        for (int x = 0; x < m_gridXDim; x++)
        {
          m_grid[y, x] = new Stack(2);
        }
      }
    }
    /// <summary>
    /// Renders evenly spaced streamlines
    /// </summary>
    public void renderEvenlySpaced()
    {
      initGrid();

      float startY = m_viewRect.y0;
      while (startY < m_viewRect.y1)
      {
        float startX = m_viewRect.x0;
        while (startX < m_viewRect.x1)
        {
          Vector2 p = new Vector2(startX, startY);
          if (isPointValid(p, m_dSepSquare))
          {
            startEvenlySpacedStreamline(p);
          }
          startX += m_dSep;
        }
        startY += m_dSep;
      }
    }
    /// <summary>
    /// Initiate the streamline computation from a given seed point
    /// </summary>
    /// <param name="seedPoint">Starting point for the integration</param>
    private void startEvenlySpacedStreamline(Vector2 seedPoint)
    {
      Queue streamLines = new Queue();
      
      Vector2[] streamLine = m_integration.integrate(seedPoint, m_dTestSquare);

      if (streamLine.Length > 2)
      {
        addToGrid(streamLine);
        streamLines.Enqueue(streamLine);
      }

      m_decrStep = (int)Math.Max(1.0f, m_dTest * 0.5f/ m_integration.stepSize);


      m_flowData.progress.startProgress(10000);

      while (streamLines.Count > 0)
      {
        streamLine = (Vector2[])streamLines.Dequeue();
        if (textured)
        {
          if (smoothTextured)
          {
            m_integration.renderLic1(streamLine);
          }
          else
          {
            m_integration.renderLic(streamLine);
          }
        }
        else
        {
          m_integration.renderGL(streamLine);
        }
        if (glyphsEnabled)
        {
          m_integration.renderGlyph(streamLine);
        }
        //subdivide on the fly
        //check orthogonal directions for streamlines
        for (int i = streamLine.Length - 1; i >= 0; i -= m_decrStep)
        {
          Vector2 curPoint = streamLine[i];
          Vector2 tmpVector = m_flowData.getVelocityBilinear(curPoint);
          Vector2 plusPoint = new Vector2(curPoint.x + tmpVector.y * m_dSep,
              curPoint.y - tmpVector.x * m_dSep);
          Vector2 minusPoint = new Vector2(curPoint.x - tmpVector.y * m_dSep,
              curPoint.y + tmpVector.x * m_dSep);
          if (m_viewRect.isPositonValid(plusPoint) && isPointValid(plusPoint, m_dSepSquare))
          {
            Vector2[] newStreamline = m_integration.integrate(plusPoint, m_dTestSquare);
            if (newStreamline.Length > 2)
            {
              addToGrid(newStreamline);
              streamLines.Enqueue(newStreamline);
            }
          }
          if (m_viewRect.isPositonValid(minusPoint) && isPointValid(minusPoint, m_dSepSquare))
          {
            Vector2[] newStreamline = m_integration.integrate(minusPoint, m_dTestSquare);
            if (newStreamline.Length > 2)
            {
              addToGrid(newStreamline);
              streamLines.Enqueue(newStreamline);
            }
          }

          m_flowData.progress.increaseProgress();
        }
      }
      m_flowData.progress.reset();
    }

    /// <summary>
    /// Renders evenly spaced streamlines which widths change according to local divergencies
    /// </summary>
    public void renderTapering()
    {
      initGrid();

      float startY = m_viewRect.y0;
      while (startY < m_viewRect.y1)
      {
        float startX = m_viewRect.x0;
        while (startX < m_viewRect.x1)
        {
          Vector2 p = new Vector2(startX, startY);
          if (isPointValid(p, m_dSepSquare))
          {
            startTapering(p);
          }
          startX += m_dSep;
        }
        startY += m_dSep;
      }
    }
    /// <summary>
    /// Initiate the streamline computation from a given seed point
    /// </summary>
    /// <param name="seedPoint">Starting point for the integration</param>
    private void startTapering(Vector2 seedPoint)
    {
      Queue streamLines = new Queue();
      Queue divergcies = new Queue();
      float[] divergency ;

      Vector2[] streamLine = m_integration.integrate(seedPoint, out divergency);

      if (streamLine.Length > 2)
      {
        addToGrid(streamLine);
        streamLines.Enqueue(streamLine);
        divergcies.Enqueue(divergency);
      }

      m_decrStep = (int)Math.Max(1.0f, m_dTest * 0.5f / m_integration.stepSize);

      m_flowData.progress.startProgress(10000);

      while (streamLines.Count > 0)
      {
        streamLine = (Vector2[])streamLines.Dequeue();
        divergency = (float[])divergcies.Dequeue();
        if (glyphsEnabled)
        {
          m_integration.renderGlyph(streamLine);
        }
        m_integration.renderGL(streamLine, divergency);
        //subdivide on the fly
        //check orthogonal directions for streamlines
        for (int i = streamLine.Length - 1; i >= 0; i -= m_decrStep)
        {
          Vector2 curPoint = streamLine[i];
          Vector2 tmpVector = m_flowData.getVelocityBilinear(curPoint);
          Vector2 plusPoint = new Vector2(curPoint.x + tmpVector.y * m_dSep,
              curPoint.y - tmpVector.x * m_dSep);
          Vector2 minusPoint = new Vector2(curPoint.x - tmpVector.y * m_dSep,
              curPoint.y + tmpVector.x * m_dSep);
          if (m_viewRect.isPositonValid(plusPoint) && isPointValid(plusPoint, m_dSepSquare))
          {
            Vector2[] newStreamline = m_integration.integrate(plusPoint, out divergency);
            if (newStreamline.Length > 2)
            {
              addToGrid(newStreamline);
              streamLines.Enqueue(newStreamline);
              divergcies.Enqueue(divergency);
            }
          }
          if (m_viewRect.isPositonValid(minusPoint) && isPointValid(minusPoint, m_dSepSquare))
          {
            Vector2[] newStreamline = m_integration.integrate(minusPoint, out divergency);
            if (newStreamline.Length > 2)
            {
              addToGrid(newStreamline);
              streamLines.Enqueue(newStreamline);
              divergcies.Enqueue(divergency);
            }
          }

          m_flowData.progress.increaseProgress();
        }
      }
      m_flowData.progress.reset();
    }

    /// <summary>
    /// Adds a point to the spatial partitiong grid.
    /// </summary>
    /// <param name="point"></param>
    public void addPointToGrid(Vector2 point)
    {  
      int xIndex = (int)((point.x - m_viewRect.x0) * m_divDSep);
      int yIndex = (int)((point.y - m_viewRect.y0) * m_divDSep);
      m_grid[yIndex, xIndex].Push(point);
    }
    /// <summary>
    /// Adds a streamline to the spatial partitioning grid. Each point is pushed
    /// into the cell that contains it.
    /// </summary>
    /// <param name="streamLine"></param>
    public void addToGrid(Vector2[] streamLine)
    {
      for (int i = streamLine.Length - 1; i > 0; i -= m_decrStep)
      {
        Vector2 currentPoint = streamLine[i];
        int xIndex = (int)((currentPoint.x - m_viewRect.x0) * m_divDSep);
        int yIndex = (int)((currentPoint.y - m_viewRect.y0) * m_divDSep);
        m_grid[yIndex, xIndex].Push(currentPoint);
      }
      addPointToGrid(streamLine[0]);
    }

    public void renderGridPoints()
    {
      GL.glColor3f(1.0f, 0.0f, 0.0f);
      GL.glBegin(GL.GL_POINTS);
      for (int y = 0; y < m_gridYDim; y++)
      {
        for (int x = 0; x < m_gridXDim; x++)
        {
          IEnumerator iter = m_grid[y, x].GetEnumerator();
          while (iter.MoveNext())
          {
            Vector2 p = (Vector2)iter.Current;
            GL.glVertex2f(p.x, p.y);
          }
        }
      }
      GL.glEnd();
    }

    private bool checkCell(Vector2 currPoint, float minDist, int cellX, int cellY)
    {
      //reference to stack with data
      Stack cont = m_grid[cellY, cellX];
      IEnumerator iter = cont.GetEnumerator();
      while (iter.MoveNext())
      {
        float dist = ((Vector2)iter.Current).SquareDistance(currPoint);
        if (dist < minDist)
        {
          return false;
        }
      }
      return true;
    }

    private bool checkCell(Vector2 currPoint, float squareDist,ref float dist, int cellX, int cellY)
    {
      //reference to stack with data
      Stack cont = m_grid[cellY, cellX];
      IEnumerator iter = cont.GetEnumerator();
      while (iter.MoveNext())
      {
        float tmpDist = ((Vector2)iter.Current).SquareDistance(currPoint);
        if (tmpDist < squareDist)
        {
          return false;
        }
        if (tmpDist < dist)
        {
          dist = tmpDist;
        }
      }
      return true;
    }

    public bool isPointValid(Vector2 point, float squareDist, ref float dist)
    {
      int xCell = (int)((point.x - m_viewRect.x0) * m_divDSep);
      int yCell = (int)((point.y - m_viewRect.y0) * m_divDSep);

      // Now go around in 8 neighbors. Ensure never to get through bounds of the array:
      int yBegin = Math.Max(yCell - 1, 0);
      int yEnd = Math.Min(m_gridYDim, yCell + 2);
      int xBegin = Math.Max(xCell - 1, 0);
      int xEnd = Math.Min(m_gridXDim, xCell + 2);

      for (int yi = yBegin; yi < yEnd; yi++)
      {
        for (int xi = xBegin; xi < xEnd; xi++)
        {
          if (!checkCell(point, squareDist, ref dist, xi, yi))
          {
            return false;
          }
        }
      }
      if (dist > m_dSepSquare)
      {
        dist = lineThickness;
      }
      else
      {
        dist = lineThickness * ((float)Math.Sqrt(dist) - m_dTest) / (m_dSep - m_dTest);
      }
      
      return true;
    }

    public bool isPointValid(Vector2 point, float squareDist)
    {
      int xCell = (int)((point.x - m_viewRect.x0) * m_divDSep);
      int yCell = (int)((point.y - m_viewRect.y0) * m_divDSep);

      // Now go around in 8 neighbors. Ensure never to get through bounds of the array:
      int yBegin = Math.Max(yCell - 1, 0);
      int yEnd = Math.Min(m_gridYDim, yCell + 2);
      int xBegin = Math.Max(xCell - 1, 0);
      int xEnd = Math.Min(m_gridXDim, xCell + 2);

      for (int yi = yBegin; yi < yEnd; yi++)
      {
        for (int xi = xBegin;xi < xEnd; xi++)
        {
          if (!checkCell(point, squareDist, xi, yi))
          {
            return false;
          }
        }
      }

      return true;
    }
  }
}

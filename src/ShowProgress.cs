using System.Windows.Forms;

namespace Flow_Visualization
{
  /// <summary>
  /// Shows the progress of a long computation in a progress bar, in percent
  /// </summary>
  public class ShowProgress
  {
    ProgressBar m_progressBar;
    int m_steps;
    int m_step;

    public ShowProgress(ProgressBar progressBar)
    {
      m_progressBar = progressBar;
      m_progressBar.Minimum = 0;
      m_progressBar.Maximum = 100;
    }

    public void startProgress(int steps)
    {
      m_steps = steps;
      m_step = 0;
      show(0);
    }
    /// <summary>
    /// Advances by one step; the bar stays full once all steps are done
    /// </summary>
    public void increaseProgress()
    {
      m_step++;
      show(System.Math.Min(100, m_step * 100 / m_steps));
    }

    public void reset()
    {
      show(0);
    }
    //the bar is redrawn at once, as the computation keeps the window from painting
    private void show(int percent)
    {
      if (m_progressBar.Value != percent)
      {
        m_progressBar.Value = percent;
        m_progressBar.Update();
      }
    }
  }
}

using OpenGL;

namespace Flow_Visualization
{
  /// <summary>
  /// Streamline integration by Euler's method: one velocity sample a step
  /// </summary>
  public class EulerIntegration : Integration
  {
    public EulerIntegration(FlowData flowData, float stepSize, int period)
      : base(flowData, stepSize, period)
    {
    }

    protected override Vector2 step(Vector2 point, float h)
    {
      return point + getVelocity(point) * h;
    }
  }
}

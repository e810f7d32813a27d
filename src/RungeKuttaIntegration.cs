/*
 * Moves a point one fourth-order Runge-Kutta step, sampling velocity once at the start, twice at
 * mid-step and once at the full step.
 */
using OpenGL;

namespace Flow_Visualization
{
  /// <summary>
  /// Streamline integration by the classical fourth-order Runge-Kutta method
  /// </summary>
  public class RungeKuttaIntegration : Integration
  {
    public RungeKuttaIntegration(FlowData flowData, float stepSize, int period)
      : base(flowData, stepSize, period)
    {
    }

    protected override Vector2 step(Vector2 point, float h)
    {
      Vector2 k1 = getVelocity(point);
      Vector2 k2 = getVelocity(point + k1 * (0.5f * h));
      Vector2 k3 = getVelocity(point + k2 * (0.5f * h));
      Vector2 k4 = getVelocity(point + k3 * h);
      // Weights 1, 2, 2, 1 sum to 6, so a uniform velocity v moves the point by exactly v*h.
      return point + (k1 + k2 * 2 + k3 * 2 + k4) * (h / 6);
    }
  }
}

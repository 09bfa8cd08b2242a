using UnityEngine;

/// <summary>
/// The velocity that keeps a ball on the ellipse at the angle under the magnet's pull, which is
/// 5 * orbitSpeed * gravityConstant / distance² as in MagnetMinusBlock.Orbit (vis-viva:
/// speed² = pull * (2 / distance - 1 / semiMajor)).
/// </summary>
public class OrbitState {

	public Vector3 velocity;

	public OrbitState(float angle, MagnetMinusBlock magnet, OrbitalEllipse ellipse)
	{
		float pull = 5f * magnet.orbitSpeed * magnet.gravityConstant;
		float distance = ellipse.GetPosition(angle, Vector3.zero).magnitude;
		float speed = Mathf.Sqrt(pull * (2f / distance - 1f / ellipse.semiMajor));
		velocity = ellipse.GetTangent(angle) * (magnet.counterclockwise ? speed : -speed);
	}
}

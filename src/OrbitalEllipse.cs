using UnityEngine;

/// <summary>
/// An orbit round a magnet at one focus. The ball's distance is the starting apsis, on angle 0;
/// the ending apsis, on angle 180, is apsisDistance, or the same distance for a circle. Angles are
/// in degrees and grow counterclockwise.
/// </summary>
public class OrbitalEllipse {

	public float startingApsis;
	public float endingApsis;
	public float semiMajor;
	public float semiMinor;
	private Vector3 axis;
	private Vector3 side;

	public OrbitalEllipse(Vector3 centre, Vector3 body, float apsisDistance, bool circular)
	{
		Update(centre, body, apsisDistance, circular);
	}

	public void Update(Vector3 centre, Vector3 body, float apsisDistance, bool circular)
	{
		startingApsis = (body - centre).magnitude;
		endingApsis = circular ? startingApsis : apsisDistance;
		semiMajor = (startingApsis + endingApsis) / 2f;
		semiMinor = Mathf.Sqrt(startingApsis * endingApsis);
		axis = (body - centre) / startingApsis;
		side = new Vector3(-axis.y, axis.x, 0).normalized;
	}

	// The ellipse's own centre lies (startingApsis - semiMajor) from the focus along the axis.
	public Vector3 GetPosition(float angle, Vector3 centre)
	{
		float a = angle * Mathf.Deg2Rad;
		return centre + axis * (startingApsis - semiMajor + semiMajor * Mathf.Cos(a)) + side * (semiMinor * Mathf.Sin(a));
	}

	// The unit direction of travel at the angle, counterclockwise.
	public Vector3 GetTangent(float angle)
	{
		float a = angle * Mathf.Deg2Rad;
		return (axis * (-semiMajor * Mathf.Sin(a)) + side * (semiMinor * Mathf.Cos(a))).normalized;
	}
}

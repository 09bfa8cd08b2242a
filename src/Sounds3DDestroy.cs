/*
 * Remove destroys this object two seconds after it is called.
 */
using UnityEngine;

public class Sounds3DDestroy : MonoBehaviour {


	public void Remove()
	{
		Destroy(this.gameObject, 2.0f);
	}
}

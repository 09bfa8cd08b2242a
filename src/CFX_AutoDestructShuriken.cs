using UnityEngine;
using System.Collections;

public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public void ParicleStart()
	{
		StartCoroutine("CheckIfAlive");
	}

	// Looks every half second; the object goes once no particle of it or its children is left.
	IEnumerator CheckIfAlive()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.5f);
			if(!particleSystem.IsAlive(true))
			{
				Destroy(gameObject);
				break;
			}
		}
	}
}

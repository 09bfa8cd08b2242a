using UnityEngine;

public class GiftBlock : BlockInfo {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Hit(){
		gameObject.SetActive(false);
		int randNum = Random.Range(1,6);//6 is max range which is exclusive so you can only go up to 5
		// Loads one of BarrelObject1 to BarrelObject5 from Resources, so all five prefabs must
		// exist.
		GameObject barrel = Instantiate(Resources.Load("BarrelObject" + randNum)) as GameObject;
		barrel.name = "BarrelObject" + randNum;
		// Parented to the grandparent because this tile was just deactivated, and a child of it
		// would be inactive too.
		barrel.transform.parent = transform.parent.parent;
		barrel.transform.position = transform.position;
	}
}

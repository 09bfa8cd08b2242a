/*
 * Fills Tips in Start with the eighteen strings below and shows one of them, chosen at random, on
 * the UILabel of the same GameObject. Tips is a public serialized list, so any entries set in the
 * Inspector stay at the front and can also be picked. The label must exist on this object, or
 * GetComponent returns null and the text assignment fails.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class TipsManager : MonoBehaviour {

	/// <summary>
	/// Only filled in Start; it is the pool that the random pick draws from.
	/// </summary>
	public List<string> Tips = new List<string>();
	private string tip1 = "Don't swipe! Tap the screen left and right!";
	private string tip2 = "Press longer to jump further";
	private string tip3 = "Stay away from all things Red. They will kill you!";
	private string tip4 = "Fear not! Blue items are your friends!";
	
	private string tip5 = "Visit the store to customize Devi with a funky look!";
	private string tip6 = "Make sure to collect all the mushrooms for maximum points!";
	private string tip7 = "Make sure to collect all the potions for maximum points!";
	private string tip8 = "Don't forget to collect all the gifts along the way...";
	
	private string tip9 = "The lesser the time spent the more the points collected!!";
	private string tip10= "Visit the store to check out the cool Devi skins";
	private string tip11= "Tap on the loading screen to see Devi's expressions!";
	private string tip12= "Stay out of the laser's way or else its good bye Devi!";
	private string tip13= "Devi: \" Can I get a high-five? Nope...I have no hands\"";
	
	private string tip14= "You can disable the sound from the pause menu";
	private string tip15= "Visit the credit page to meet the Brightforge Studio team";
	private string tip16= "Share your score with your friends on Facebook";
	private string tip17= "Visit the Game's Facebook page for more tips!";
	private string tip18= "Check out the Videos from the settings page";
	
	// Use this for initialization
	void Start () {
		Tips.Add(tip1);
		Tips.Add(tip2);
		Tips.Add(tip3);
		Tips.Add(tip4);
		
		Tips.Add(tip5);
		Tips.Add(tip6);
		Tips.Add(tip7);
		Tips.Add(tip8);
		
		Tips.Add(tip9);
		Tips.Add(tip10);
		Tips.Add(tip11);
		Tips.Add(tip12);
		Tips.Add(tip13);
		
		Tips.Add(tip14);
		Tips.Add(tip15);
		Tips.Add(tip16);
		Tips.Add(tip17);
		Tips.Add(tip18);
		
		// The integer Random.Range excludes its upper bound, so with 18 entries the index runs
		// from 0 to 17.
		GetComponent<UILabel>().text = Tips[UnityEngine.Random.Range(0, Tips.Count)];
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

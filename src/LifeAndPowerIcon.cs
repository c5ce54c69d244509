/*
 * Turns one assigned child object on or off through two public methods.
 */
using UnityEngine;
using PriviNex.Utils;

public class LifeAndPowerIcon : MonoBehaviour {

	public GameObject child ; 

	public void ActiveChild(){

		child.SetActive (true);
	}
	public void DeactiveChild(){
		child.SetActive (false);
	}
}

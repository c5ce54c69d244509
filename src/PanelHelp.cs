/*
 * Shows a help message by moving the panel up into view and hides it by moving it back down below;
 * a flag makes repeated Show or Hide calls do nothing.
 */
using UnityEngine;
using PriviNex.Utils;
using Torronor;

public class PanelHelp : SingletonGame<PanelHelp> {


	public tk2dTextMesh txtHelp;
	Transform trans;
	bool isShow = false ; 


	void Awake(){
		trans = transform;
	}

	public void Show(string message){
		if(!isShow){
			txtHelp.text = message;
			trans.localPosition = new Vector3(0 , -2.76f , 10);
			isShow = true ; 
		}
	}

	public void Hide(){
		if(isShow) {
			isShow = false ; 
			trans.localPosition = new Vector3(0 , -10 , 10);
		}
	}


}

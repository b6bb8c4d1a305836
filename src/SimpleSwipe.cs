/*
 * Turns mouse drags into per-frame x and y swipe deltas scaled by frame time, scaled or unscaled.
 * A press starts sampling, and a release switches the component off until SetOn(true) is called.
 */
using UnityEngine;

public class SimpleSwipe : MonoBehaviour {
	public float dx;
	public float dy;
	public bool isUnscaledDeltaTime=false;
	public bool isOn=true;
	public float firstX;
	public float firstY;
	public float mouseCurrX;
	float mousePrevX;
	public float mouseCurrY;
	float mousePrevY;
	bool b;
	float dt;
	public void SetOn(bool f){
		isOn=f;
		if(f==false){
		dx=0;
		dy=0;
		}else{
		firstX=Input.mousePosition.x;
		firstY=Input.mousePosition.y;
		}
	}
	void Update () {
		if(isOn){
		if(Input.GetMouseButtonDown(0)){
		// Arms a 1000-second window for sampling mouse motion each frame, and sampling stops once
		// it runs out.
		dt=1000.0f;
		b=true;
		dy=0;
		mouseCurrX=Input.mousePosition.x;
		mousePrevX=mouseCurrX;
		mouseCurrY=Input.mousePosition.y;
		mousePrevY=mouseCurrY;
		}
		if(Input.GetMouseButtonUp(0)){
		isOn=false;
		dy=0;
		dx=0;
		}
		if(dt<0){
		dt=0;
		b=false;
		}else{
		if(isUnscaledDeltaTime){
		dt-=Time.unscaledDeltaTime;
		}else{
		dt-=Time.deltaTime;
		}
		if(b){
		mousePrevX=mouseCurrX;
		mouseCurrX=Input.mousePosition.x;
		dx=mouseCurrX-mousePrevX;
		mousePrevY=mouseCurrY;
		mouseCurrY=Input.mousePosition.y;
		dy=mouseCurrY-mousePrevY;
		}
		}
		if(isUnscaledDeltaTime){
		// The delta is the position change times frame time, so 20 pixels at 0.02 s gives 0.4.
		dx*=Time.unscaledDeltaTime;
		dy*=Time.unscaledDeltaTime;
		}else{
		dx*=Time.deltaTime;
		dy*=Time.deltaTime;
		}
		}else{dx=0;dy=0;}
	}
}

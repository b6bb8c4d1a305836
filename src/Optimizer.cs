/*
 * Shows tagged objects within a horizontal radius of this object and hides the rest. Each frame
 * checks the next steps objects round-robin, from a list found once in Start.
 */
using UnityEngine;

public class Optimizer : MonoBehaviour {
	public string tagOfObjects="Tree";
	public float dist=100.0f;
	public int steps=50;
	private GameObject[] gos;
	private int x;
	private float d;
	private float dx;
	private float dz;
	// Use this for initialization
	void Start () {
		// Squared so distances compare without square roots: 100 becomes 10000.
		dist*=dist;
		gos=GameObject.FindGameObjectsWithTag(tagOfObjects);
		Debug.Log(tagOfObjects+" = "+gos.Length);
	}
	
	// Update is called once per frame
	void Update () {
		if(gos==null||gos.Length==0){return;}
		for(int i=0;i<steps;i++){
		x++;
		if(x>=gos.Length){x=0;}
		dx=transform.position.x-gos[x].transform.position.x;
		dz=transform.position.z-gos[x].transform.position.z;
		d=dx*dx+dz*dz;
		if(d<dist){
			if(!gos[x].activeSelf){
			gos[x].SetActive(true);
			}
		}else{
			if(gos[x].activeSelf){
			gos[x].SetActive(false);
			}
		}
		}
	}
}

using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	public Transform target;
	[SerializeField] float distance = 10f;
	[SerializeField] float height = 5f;
	[SerializeField] float rotationDamping;
	[SerializeField] float heightDamping;
	public float dt=0;
	public float r=1.0f;
	public float dh=1.0f;
	private float baseHeight;
	private int kt=0;
	public float tdt;
	/// <summary>
	/// While dt counts down in unscaled seconds, CameraUpdate jitters the position by up to r per
	/// axis.
	/// </summary>
	public void StartNoise(float t){
	dt=t;
	}
	private void CameraUpdate(){
	  if(dt>0){
	     dt-=Time.unscaledDeltaTime;
		transform.position +=  new Vector3(Random.Range (-r,r), Random.Range (-r,r), Random.Range (-r,r));
	  }
	}
void Start(){
}
public void SetSth(float x){
baseHeight=x;
}
public void SetTarget(){
int ind=0;
for(int i=0;i<Main.Instance.goPlayers.Length;i++){
			if(Main.Instance.goPlayers[i]!=null){
					 if(Main.Instance.goPlayers[i].GetComponent<PlayerController>().isMain){
							// Setting i to 100 ends the scan at the first main player; if none is
							// found, ind stays 0.
							ind=i;i=100;
					}
			}
}
    Debug.Log("IND="+ind);
   // The target is set on the object named "Main Camera", which need not be this instance.
   GameObject.Find("Main Camera").GetComponent<SmoothFollow>().target=Main.Instance.goPlayers[ind].GetComponent<PlayerController>().trBody;
   // The base height is fixed and used instead of the target's live y, so the target's vertical
   // motion doesn't move the camera.
   baseHeight=Main.Instance.goPlayers[ind].transform.position.y;
}
public void SetSmoothFollowTarget(Transform trmech,Transform trbody,float trh){
            target=trbody;
            baseHeight=trbody.position.y;
}

void LateUpdate () {
		// tdt delays SetTarget by that many scaled seconds and fires it once.
		if(tdt>0){
		tdt-=Time.deltaTime;
		if(tdt<=0){
		SetTarget();
		}
		}
    if (!target)
        return;
 
    // Calculate the current rotation angles
    var wantedRotationAngle = target.eulerAngles.y;
    var wantedHeight = baseHeight+height;
    var currentRotationAngle = transform.eulerAngles.y;
    var currentHeight = transform.position.y;
 
    // Damp the rotation around the y-axis
    currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
 
    // Damp the height
    currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
 
    // Convert the angle into a rotation
    var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
 
    // Set the position of the camera on the x-z plane to:
    // distance meters behind the target
    transform.position = target.position;
    // With distance 10 and yaw 90 degrees, the camera sits 10 units along -x from the target.
    transform.position -= currentRotation * Vector3.forward * distance;
 
    // Set the height of the camera
    transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
    // Always look at the target
    transform.LookAt (target.position-target.position.y*Vector3.up+baseHeight*Vector3.up+new Vector3(0,dh,0));
    // The shake is added after the follow position is set, so it never accumulates.
    CameraUpdate();
}
}

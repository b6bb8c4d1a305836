/*
 * Moves a projectile along its local forward axis until its range is covered or it enters a
 * collider not tagged Player or Bullet. On destruction it spawns an impact effect and plays its
 * shared shot sound.
 */
using UnityEngine;

public class Bullet : MonoBehaviour 
{
	public int damage = 1;
	public float range = 10, speed = 1;
	public GameObject prefFx;
	public int soundNumber;
	float t;
	Transform tr;
	Vector3 dir;
	public GameObject flamefx;
	public int numMechOwner;

	void Awake()
	{
		tr = transform;
		dir = new Vector3(0,0,1);
		// Lifetime is distance over speed: range 10 at speed 1 gives 10 seconds.
		t = range / speed;
		if (flamefx != null) {Instantiate(flamefx, transform.position, transform.rotation);}
	}

	void Update()
	{
		t -= Time.deltaTime;
		if (t < 0)
		{
			Destroy(gameObject);
		}
		tr.Translate(dir * speed * Time.deltaTime);
	}
	void OnTriggerEnter(Collider col)
	{
		if (!col.CompareTag("Player") && !col.CompareTag("Bullet")) 
		{
			Destroy(gameObject);
		}
	}
	void OnDestroy()
	{
		if (prefFx != null)
		{
			Instantiate(prefFx, tr.position, Quaternion.identity);
		}

		if (Main.Instance.soundsBullet[soundNumber] != null) 
		{
			if (Main.Instance.isSingleMode)
			{
				// In single mode the sound plays only within 20 units of the first player.
				if (Vector3.Distance(transform.position, Main.Instance.trPlayers[0].position) < 20) 
				{
					Main.Instance.soundsBullet[soundNumber].Play();
				}
			}
			else {Main.Instance.soundsBullet[soundNumber].Play();}
		}
	}
}

// The host's scenes, built in code in build order: each makes the plainest objects that let that scene's
// scripts run.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// This order fixes the build indexes: Loading is 0, which Engine.Start loads, then Menu 1,
	/// Game 2, and Level 3, whose builder makes just a NavMesh object.
	/// </summary>
	public static void Register()
	{
		Engine.AddScene("Loading", Loading);
		Engine.AddScene("Menu", Menu);
		Engine.AddScene("Game", Game);
		Engine.AddScene("Level", () => new GameObject("NavMesh"));
	}

	// Every empty field of these kinds gets an object of its own, named after the field.
	public static void Fill(object target, GameObject parent)
	{
		foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// Set fields are left alone, so callers assign theirs first. Only public instance
			// fields of the kinds below are made, never arrays or numbers.
			if (f.GetValue(target) != null) continue;
			Type t = f.FieldType;
			if (t == typeof(Sprite)) f.SetValue(target, new Sprite(f.Name));
			else if (t == typeof(GameObject)) f.SetValue(target, Make<Transform>(f.Name, parent).gameObject);
			else if (t == typeof(Transform) || t == typeof(Text) || t == typeof(Image) || t == typeof(Button) || t == typeof(InputField) || t == typeof(AudioSource))
				f.SetValue(target, t == typeof(Transform) ? Make<Transform>(f.Name, parent) : Make<Transform>(f.Name, parent).gameObject.AddComponent(t));
		}
	}

	// Three of each part, each better and dearer than the one before, as prefabs.
	public static void Parts(out GameObject[] legs, out GameObject[] bodies, out GameObject[] weapons)
	{
		legs = new GameObject[3];
		bodies = new GameObject[3];
		weapons = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// For i = 2 the leg has speed 7, turn speeds 0.05 and 0.07 and cost 1000. The body has
			// 200 health and armour at 1200, and the gun 30 damage, range 20 and a 3-round clip at
			// 1400. Part 0 is free.
			MechLeg leg = Make<MechLeg>("Leg" + i);
			leg.speed = 5 + i; leg.turnSpeedTop = 0.03f + 0.01f * i; leg.turnSpeedLegs = 0.05f + 0.01f * i;
			leg.nameLeg = "Leg " + i; leg.cost = 500 * i; leg.sprite = new Sprite("leg" + i);
			leg.gameObject.AddComponent<TransformBody>().trBody = Make<Transform>("BodyPlace", leg.gameObject);
			leg.GetComponent<TransformBody>().trBody.localPosition = new Vector3(0, 1, 0);
			legs[i] = Engine.Prefab(leg.gameObject);

			MechBody body = Make<MechBody>("Body" + i);
			body.healthMax = body.armorMax = 100 + 50 * i; body.bodyName = "Body " + i; body.cost = 600 * i; body.sprite = new Sprite("body" + i);
			body.gameObject.AddComponent<TransformWeapons>().trWeaponR = Make<Transform>("WeaponPlace", body.gameObject);
			bodies[i] = Engine.Prefab(body.gameObject);

			MechWeapon weapon = Make<MechWeapon>("Weapon" + i);
			weapon.weaponName = "Gun " + i; weapon.damage = 10 + 10 * i; weapon.range = 10 + 5 * i; weapon.ammoClipMax = 5 - i;
			weapon.fireTimer = 0.3f + 0.2f * i; weapon.fireRechargingTimer = 2 + i; weapon.cost = 700 * i; weapon.soundNumber = i;
			weapon.sprite = new Sprite("weapon" + i);
			weapon.bulletPlace = Make<Transform>("BulletPlace", weapon.gameObject);
			weapon.bulletPlace.localPosition = new Vector3(0, 0, 1.5f);
			Bullet bullet = Make<Bullet>("Bullet" + i);
			bullet.tag = "Bullet";
			// Range and sound number copy the weapon's, so bullet and gun reach equally far and
			// use the same sound index.
			bullet.speed = 20; bullet.range = weapon.range; bullet.soundNumber = i;
			bullet.gameObject.AddComponent<Collider>().isTrigger = true;
			bullet.prefFx = Engine.Prefab(Make<Destroyer>("HitFx").gameObject);
			bullet.prefFx.GetComponent<Destroyer>().Life = 0.5f;
			weapon.bullet = Engine.Prefab(bullet.gameObject);
			// Bullet, hit effect and weapon are separate root prefabs, and the weapon only refers
			// to its bullet.
			weapons[i] = Engine.Prefab(weapon.gameObject);
		}
	}

	// A child of parent (or a root object) with the given component.
	public static T Make<T>(string name, GameObject parent = null) where T : Component
	{
		// Every object gets a RectTransform. GetComponent is tried first, so asking for Transform
		// or RectTransform returns it instead of adding a second one.
		GameObject go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.parent = parent.transform;
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static void Loading()
	{
		GameObject canvas = Make<Canvas>("Canvas").gameObject;
		FakeLoading loading = Make<FakeLoading>("FakeLoading", canvas);
		loading.ProgressBar = Make<Image>("ProgressBar", canvas);
		loading.ProgressBar.type = Image.Type.Filled;
		loading.ProgressBar.fillAmount = 0;
		loading.Progress = Make<Text>("Progress", canvas);
	}
}

// Stand-ins for the outside code the game calls that no registry serves: the ad service
// (AdsManager), the store's billing (InAppMenu), a path-mover asset (hoMove) and a weapon asset
// (WeaponLauncher), and the two namespaces whose using lines the scripts keep.
using UnityEngine;

/// <summary>Ad service stand-in: says which ad was asked for and shows none.</summary>
public static class AdsManager
{
	public static void ShowBanner() => Debug.Log("ads: banner requested");
	public static void ShowAdmobInterstitial() => Debug.Log("ads: interstitial requested");
	public static void Showunity() => Debug.Log("ads: unity video requested");
}

/// <summary>Store billing stand-in: the store always answers unpaid, so nothing is granted.</summary>
public class InAppMenu : MonoBehaviour
{
	public void InappFtn(string productName) => Debug.Log($"store: '{productName}' not purchased (unpaid), nothing granted");
}

/// <summary>Path-mover stand-in: moves its object forward at the set speed each frame.</summary>
public class hoMove : MonoBehaviour
{
	public float speed;
	public void ChangeSpeed(float value) => speed = value;
	void Update() => transform.Translate(Vector3.forward * speed * Time.deltaTime);
}

/// <summary>Weapon stand-in: each shot is a "Bullet"-tagged box flying along the launcher's forward.</summary>
public class WeaponLauncher : MonoBehaviour
{
	public float bulletSpeed = 60, lifeTime = 2;
	public void Shoot()
	{
		var bullet = new GameObject("Bullet") { tag = "Bullet" };
		bullet.transform.position = transform.position;
		bullet.AddComponent<Collider>();
		bullet.AddComponent<Rigidbody>().velocity = transform.forward * bulletSpeed;
		bullet.AddComponent<BulletLife>().lifeTime = lifeTime;
	}
}

/// <summary>Removes a launched bullet once its life is over.</summary>
public class BulletLife : MonoBehaviour
{
	public float lifeTime;
	void Start() => Invoke("expire", lifeTime);
	void expire() => Destroy(gameObject);
}

// Only the scripts' using lines name these; a namespace exists for them only through a type in it.
namespace Holoville.HOTween { class Placeholder { } }
namespace useful { class Placeholder { } }

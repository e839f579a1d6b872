/*
 * Weapon holds one weapon's data and its three meshes; WeaponMaster switches the current weapon
 * and performs attacks. ChangeWeapon finds a weapon by item type, hides the old mesh and shows the
 * mesh that matches the player's view and skin. AttackButton starts an attack only after a 0.25 s
 * cooldown. An attack plays its animation, waits 0.1 s, then casts a 2-unit ray and damages the
 * object hit if it has a DamagableObject.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Game3
{
	public class Weapon : MonoBehaviour
	{
		public int damage;
		public ItemType type;

		public GameObject fpsMesh;
		public GameObject kidMesh;
		public GameObject girlMesh;

		public Animation anim;
		public Sprite sprite;
		
	}

	public class WeaponMaster : MonoBehaviour
	{

		public Weapon[] weapons;
		public Weapon currentWeapon;
		public GameObject currentMesh;
		public Image weaponImage;

		//cd
		float cd = 0.25f;
		float timer;

		//cast
		float castDelay = 0.1f;

		Player player;

		private void Start()
		{
			player = GameMaster.Instance.player;
		}

		private void Update()
		{
			// Starting at 0, the timer goes negative on the first frame. After an attack it stops
			// just below 0 and stays there until the next attack resets it to cd.
			if (timer >= 0)
			{
				timer -= Time.deltaTime;
			}
		}

		public bool ChangeWeapon(ItemType type)
        {
			for (int i = 0; i < weapons.Length; i++)
			{
				if (type == weapons[i].type)
				{
					currentMesh.SetActive(false);
					currentWeapon = weapons[i];
					weaponImage.sprite = currentWeapon.sprite;

					if (player.IsFps())
                    {
						currentMesh = currentWeapon.fpsMesh;
                    }
					else
                    {
						if (player.skin == Skins.girl)
						{
							currentMesh = currentWeapon.girlMesh;
						}
						else
						{
							currentMesh = currentWeapon.kidMesh;
						}
                    }			
					
					currentMesh.SetActive(true);

					return true;
				}
			}

			// No weapon has that type, so the current weapon and mesh stay unchanged.
			return false;
		}

		public void AttackAnimation()
		{
			if (player.IsFps())
			{
				currentWeapon.anim.Play();
			}
			else
			{
				player.AttackAnimation();
			}
		}

		public void AttackButton()
		{
			if (timer < 0)
			{
				Attack();
			}
		}

		void Attack()
		{
			// cd is set before the cast delay, so presses during the 0.1 s wait are ignored.
			timer = cd;
			StartCoroutine(Attacking());
		}

		IEnumerator Attacking()
		{
			AttackAnimation();

			yield return new WaitForSeconds(castDelay);

			// Bit mask of layers 10, 14 and 15; the ray ignores every other layer.
			LayerMask layer = (1 << 10) | (1 << 14) | (1 << 15);

			//Raycast
			var source = transform.position;
			Vector3 dir;
			if (UnityStandardAssets.Characters.FirstPerson.MouseLook.isFps)
				dir = Camera.main.transform.forward;
			else
				dir = transform.forward;

			RaycastHit hit;
			

			// Only the first collider within 2 units on those layers counts; if it lacks a
			// DamagableObject, nothing is damaged.
			if (Physics.Raycast(source, dir, out hit, 2, layer))
			{
				DamagableObject script = hit.collider.gameObject.GetComponent<DamagableObject>();
				if (script != null)
				{
					script.GetDamage(currentWeapon.damage);
				}
			}

			
		}
	}
}

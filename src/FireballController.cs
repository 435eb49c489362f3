/*
 * Drives a projectile that flies along the player's facing direction each time it is enabled and
 * reacts only to its first qualifying trigger contact. On that hit it plays the hit animation and
 * stops physics motion. It may then damage an enemy, the boss or the dummy, depending on the
 * loaded scene. Finally it shakes the camera opposite to its flight direction. The player,
 * rigidbody, animator and camera shaker are looked up in Awake, so OnEnable relies on them already
 * being set.
 */
using UnityEngine;
using UnityEngine.UI;

public class FireballController : MonoBehaviour 
{
	public float speed;
	public float deltaTimeFactor = 1;

	public float cameraShaking;

	Rigidbody2D _rigidbody2D;
	Animator _animator;
	PlayerController _playerController;
	MainCameraShaking _mainCameraShaking;

	bool _firstHit = true;

	void Awake ()
	{
		_playerController = FindObjectOfType ( typeof(PlayerController) ) as PlayerController;
		_rigidbody2D = GetComponent < Rigidbody2D > ();
		_animator = GetComponent < Animator > ();
		_mainCameraShaking = Camera.main.GetComponent < MainCameraShaking > ();
	}

	void OnEnable ()
	{
		Vector3	dir = _playerController.animatorVelocityDirection;
		// Atan2 turns the facing vector into degrees, and subtracting 90 aligns local up with it:
		// facing (1,0) gives angle 0 and rotation −90, which turns local up toward +x.
		float angle = Mathf.Atan2 (dir.y, dir.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Euler ( 0, 0, angle - 90f );
		
		_rigidbody2D.velocity = transform.TransformDirection ( Vector3.up ) * speed * deltaTimeFactor;
		// Re-arming here lets the object hit again each time it is enabled, since the flag is
		// cleared after the first hit.
		_firstHit = true;
	}

	void OnTriggerEnter2D ( Collider2D col2D )
	{
		// Contacts with the player and with the two ignore tags do nothing; after the first other
		// contact, later ones are skipped.
		if ( _firstHit && col2D.tag != "Player" && col2D.tag != "IgnoreFireball" && col2D.tag != "Player Shell Collision" )
		{
			_animator.SetTrigger ( "Hit" );

			_rigidbody2D.isKinematic = true;

			// Damage applies only to Enemy-tagged colliders while the boss is alive; outside the
			// Main Room scene the dummy takes the hit instead of the touched collider.
			if (col2D.tag == "Enemy" && ! _playerController.gameManager.bossDead)
			{
				if ( Application.loadedLevelName == "Main Room" )
				{
					if (col2D.name == "Boss")
					{
						_playerController.gameManager.DamageBoss ( _playerController.magicDamage, 1 );
					}
					else 
					{
						col2D.GetComponent < Enemy > ().DamageDeal ( 1 );
					}
				}
				else
				{
					_playerController.gameManager.dummy.DamageDeal ( _playerController.magicDamage, 1 );
				}
				GetComponent < ChangingSortLayerObject > ().FixSortingLayer ();
			}
			_mainCameraShaking.AddImpulse (-transform.TransformDirection ( Vector3.up ), 3f);

			_firstHit = false;
		}
	}
}

/*
 * Shows the player's attack pointer in green while an enemy is in reach, and in white otherwise.
 * Each physics step it reads the attack type from the InputManager and casts rays. Magic mode
 * casts one unlimited ray straight ahead. Sword mode sweeps a fan of short rays and also checks
 * the arc test. The child sprite is moved toward the target, or back to a default distance.
 * TargetInSwordAttackArea is public so other scripts can use the same arc test.
 */
using UnityEngine;

public class PlayerAttackDirectionPointer : MonoBehaviour {

	bool isOn;
	SpriteRenderer sprite;
	InputManager inputManager;

	public float defaultMagicAttacksDistanceToSprite = 1.7f;
	public float defaultSwordAttacksDistanceToSprite = 1.1f;
	public float swordAttackDistance = 2.5f;
	public int swordWidthAngle = 90;



	void Start(){
		inputManager = FindObjectOfType<InputManager>();
		sprite = transform.FindChild("Sprite").gameObject.GetComponent<SpriteRenderer>();
	}

	void FixedUpdate () {
		// The single Raycast only gates the loop. RaycastAll supplies the hits that are checked
		// for the "Enemy" tag, so an enemy behind another collider still counts.
		if (inputManager.playerTypeAttack == InputManager.TypeAttack.Magic){
			RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.rotation * Vector2.up);
			RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, transform.rotation * Vector2.up);
			if (hit.transform != null){
				foreach(var h in hits)
					if (h.collider.tag == "Enemy"){
						float dist = (h.point - new Vector2(this.transform.position.x, this.transform.position.y)).magnitude;
						// The pointer sits halfway to the hit, clamped to 0.5 up to the default
						// distance: an enemy 2 units away gives 1.0, and one 5 units away gives
						// 1.7.
						sprite.transform.localPosition = new Vector3(0, Mathf.Clamp(dist/2, 0.5f, defaultMagicAttacksDistanceToSprite), 0);
						TurnOn();
						return;
					}
			}
			sprite.transform.localPosition = new Vector3(0, defaultMagicAttacksDistanceToSprite, 0);
			TurnOff();
		}
			else
			{
			// The fan uses integer division. With a width of 90 there are 9 rays at -45, -35 and
			// so on up to +35 degrees from the facing, each limited to swordAttackDistance.
			for (int i = 0; i<swordWidthAngle/10; i++){
				Vector3 curRot = transform.rotation.eulerAngles;
				Quaternion PointerRot = Quaternion.Euler (curRot.x, curRot.y, curRot.z + (i * 10f) - (swordWidthAngle / 2f));
				RaycastHit2D hit = Physics2D.Raycast(transform.position, 
				                                     PointerRot * Vector2.up
				                                     , this.swordAttackDistance);
				RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, 
				                                           PointerRot * Vector2.up
				                                           , this.swordAttackDistance);
				if (hit.transform != null){
					foreach(var h in hits)
					if (h.collider.tag == "Enemy" && this.TargetInSwordAttackArea(h.transform.position)) {
						float dist = Vector3.Distance(h.transform.position, transform.position);
						sprite.transform.localPosition = new Vector3(0, Mathf.Clamp(dist/2, 0.5f, defaultSwordAttacksDistanceToSprite), 0);
						TurnOn();
						return;
					}
				}
			}
			sprite.transform.localPosition = new Vector3(0, defaultSwordAttacksDistanceToSprite, 0);
			TurnOff();
		}
	}


	/// <summary>
	/// Color is written only when the state changes, so repeated calls cost nothing.
	/// </summary>
	void TurnOn (){
		if (!isOn){
			this.sprite.color = Color.green;
			isOn = true;
		}
	}

	void TurnOff (){
		if (isOn){
			this.sprite.color = Color.white;
			isOn = false;
		}
	}

	public bool TargetInSwordAttackArea(Vector3 targetPos){
		// Лучше не меняйте этот код, чтобы не выйти за область атаки меча, пользуйтесь этой функцией из скрипта 'PlayerController'
		Vector3 direction = this.transform.rotation * Vector3.up;
		Vector3 posDif = targetPos - this.transform.position;
		// A target counts only if it is within swordAttackDistance and strictly less than half the
		// width from the facing: under 45 degrees for a width of 90.
		if (Vector3.Distance(this.transform.position, targetPos) <= this.swordAttackDistance)
			if (Vector3.Angle(direction, posDif) < this.swordWidthAngle / 2f) return true;
		return false;
	}
}

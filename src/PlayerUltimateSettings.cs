/*
 * Runs the player's selected ultimate ability. Start reads the choice from PlayerPrefs and binds
 * one method and its cost. AddUltimatePoints fills a five-step skill button. UseUltimate clears
 * the points and fires the bound method. Timed ultimates show a countdown in Update, and
 * coroutines change time scale or player state. Accumulation is blocked while an ultimate runs,
 * and the ending path of each ultimate re-enables it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PlayerUltimateSettings : MonoBehaviour {

	public int ultimatePointsCount;
	public int numOfChoosedUltimate;
	public int curUltimateCost;

	public bool canUltPointsAccumulation = true;
	public bool isPassiveUltimate;

	public Button skillUIButton;
	public Text ultimateUITimer;
	public GameObject skillsDestroingWave;
	UltimateMethod ultimateMethod;
	GameManager gameManager;
	ObjectPoolerSimple poolManager;

	int oneSkillButtonStateCost;
	int lastIdxOfSkillButtonState;
	bool usingUltTimer;
	float ultTimerTime;

	/// <summary>
	/// Holds the ability chosen in Start; UseUltimate calls it through this delegate.
	/// </summary>
	private delegate void UltimateMethod ();

	void Awake (){
		gameManager = FindObjectOfType<GameManager>();
		poolManager = FindObjectOfType<ObjectPoolerSimple>();
	}

	void Start () {
		numOfChoosedUltimate = PlayerPrefs.GetInt ("Choosed Ultimate", 1);
		// A missing key falls back to 1. An unknown number only logs an error, which leaves
		// ultimateMethod unset and the cost at 0.
		switch (numOfChoosedUltimate){
		case 1:
			isPassiveUltimate = false;
			ultimateMethod = CreateStunRay;
			curUltimateCost = 35000;
			break;
		case 2:
			isPassiveUltimate = false;
			ultimateMethod = ReduceTimeSpeed;
			curUltimateCost = 75000;
			break;
		case 3:
			isPassiveUltimate = false;
			ultimateMethod = CreateSkillsDestroingWave;
			curUltimateCost = 55000;
			break;
		case 4:
			isPassiveUltimate = true;
			ultimateMethod = IncreasePlayerDamage;
			curUltimateCost = 0;
			break;
		case 5:
			isPassiveUltimate = false;
			ultimateMethod = Heal;
			curUltimateCost = 75000;
			break;
		case 6:
			isPassiveUltimate = false;
			ultimateMethod = Godlike;
			curUltimateCost = 120000;
			break;
		default:
			Debug.LogError ("Попытка обработать несуществующий ультимейт!");
			break;
		}
		// One button step is a fifth of the cost: 35000 gives 7000 points per step.
		oneSkillButtonStateCost = curUltimateCost / 5;
	}


	public void Update(){
		// Shows the remaining seconds rounded to one decimal at this object's position, and hides
		// the label once the time reaches zero.
		if (usingUltTimer){
			ultimateUITimer.rectTransform.position = this.transform.position;
			ultimateUITimer.text = System.Math.Round (ultTimerTime, 1).ToString();
			ultTimerTime -= Time.deltaTime;
			if (ultTimerTime <= 0){
				usingUltTimer = false;
				ultimateUITimer.gameObject.SetActive(false);
			}
		}
	}


	public void UseUltimate (){
		// Points are not gathered again until an ultimate's ending path sets this flag back to
		// true.
		canUltPointsAccumulation = false;
		ultimatePointsCount = 0;
		gameManager.inputManager.SetSkillButtonState (0, false);
		gameManager.inputManager.UIElements.skillReadyEffect.SetActive(false);
		ultimateMethod();
	}


	public void AddUltimatePoints (int ultPoints){
		// Passive ultimates never gather points, so the division by a step cost of 0 is not
		// reached for them.
		if (!isPassiveUltimate && canUltPointsAccumulation) {
			ultimatePointsCount += ultPoints;
			if (ultimatePointsCount >= curUltimateCost){
				gameManager.inputManager.UIElements.skillReadyEffect.SetActive(true);
			}
			// For example, 21000 points at 7000 per step gives state 3. The button call is clamped
			// to 5, but the unclamped value is stored, so overshooting points still refresh only
			// when the quotient changes.
			int stateOfSkillButtonCounter = (ultimatePointsCount / oneSkillButtonStateCost);
			if (stateOfSkillButtonCounter != lastIdxOfSkillButtonState){
				gameManager.inputManager.SetSkillButtonState (Mathf.Clamp (stateOfSkillButtonCounter, 0, 5), isPassiveUltimate);
				lastIdxOfSkillButtonState = stateOfSkillButtonCounter;
			}
		}
	}

	void CreateUniversalUltEffect (){
		GameObject universalUltPartSys = poolManager.GetPooledObject(17);
		universalUltPartSys.transform.position = this.transform.position;
		universalUltPartSys.SetActive(true);
	}

	void CreateStunRay (){
		GameObject stunRay = poolManager.GetPooledObject(16);
		stunRay.SetActive(true);
		gameManager.playerController.CreateReliveWave ();
	}


	void ReduceTimeSpeed (){
		CreateUniversalUltEffect ();
		// Started by name, so it could be stopped with StopCoroutine("TimeSlowing").
		StartCoroutine ("TimeSlowing");
		ultimateUITimer.gameObject.SetActive (true);
		usingUltTimer = true;
		ultTimerTime = 10f;
	}
	


	/// <summary>
	/// Re-enables accumulation right away because this ultimate has no duration.
	/// </summary>
	void CreateSkillsDestroingWave (){
		gameManager.boss.GetComponent<BossIntroduction>().DestroyAllSkillEffects();
		gameManager.boss.Stun(0.5f);
		canUltPointsAccumulation = true;
	}



	void IncreasePlayerDamage (){
		CreateUniversalUltEffect ();
		// Has to be paired with EndIncreasingPlayerDamage, which divides both values by the same
		// factor of 4.
		gameManager.playerController.swordDamage *= 4;
		gameManager.playerController.magicDamage *= 4;
	}
	/// <summary>
	/// Public and not called here; it tints the player red-orange and starts the shared ultimate
	/// particle child.
	/// </summary>
	public void ChangePlayerColorForDamageIncreasingUlt (){
		gameManager.player.GetComponent<SpriteRenderer>().color = new Color32(200, 50, 0, 255);
		GameObject ultEffectPS = gameManager.player.transform.FindChild("Ultimate Effect Particles").gameObject;
		ultEffectPS.GetComponent<ParticleSystem>().startColor = new Color(0.9f, 0, 0);
		ultEffectPS.SetActive(true);
	}

	public void EndIncreasingPlayerDamage (){
		gameManager.playerController.swordDamage /= 4;
		gameManager.playerController.magicDamage /= 4;
		gameManager.player.GetComponent<SpriteRenderer>().color = new Color32(128, 128, 128, 255);
		canUltPointsAccumulation = true;
		gameManager.inputManager.SetSkillButtonState(0, true);
	}


	void Heal (){
		CreateUniversalUltEffect ();
		GameObject healEffect = poolManager.GetPooledObject(18);
		healEffect.SetActive(true);
		canUltPointsAccumulation = true;
	}
	

	void Godlike (){
		CreateUniversalUltEffect();
		StartCoroutine ("GodlikeMode");
		ultimateUITimer.gameObject.SetActive (true);
		usingUltTimer = true;
		ultTimerTime = 10f;
	}



	/// <summary>
	/// Steps i from 0 to 4 set the time scale to 1.0, 0.9, 0.8, 0.7 and 0.6. Step 5 holds for 5
	/// seconds. Steps 6 to 10 set 0.5, 0.6, 0.7, 0.8 and 0.9. Step 11 restores 1. The player's
	/// deltaTimeFactor and animator speed get the inverse (for example 1/0.6 ≈ 1.67), so the player
	/// keeps normal pace. WaitForSeconds counts scaled time, so the real pauses are longer.
	/// </summary>
	IEnumerator TimeSlowing (){
		PlayerController player = gameManager.playerController;
		for (int i = 0; i <= 11; i ++){
			if (i < 5){
				float curTimeFactor = 0.5f + (5 - i) * 0.1f;
				Time.timeScale = curTimeFactor;
				player.deltaTimeFactor = 1 / curTimeFactor;
				player.animator.speed = 1 / curTimeFactor;
				yield return new WaitForSeconds (0.1f);
			}
			else
			if (i == 5){
				yield return new WaitForSeconds (5f);
			}
			else
			if (i < 11){
				float curTimeFactor = 1f - (11 - i) * 0.1f;
				Time.timeScale = curTimeFactor;
				player.deltaTimeFactor = 1 / curTimeFactor;
				player.animator.speed = 1 / curTimeFactor;
				yield return new WaitForSeconds (0.1f);
			}
			else
			if (i == 11){
				Time.timeScale = 1f;
				player.deltaTimeFactor = 1f;
				player.animator.speed = 1f;
				canUltPointsAccumulation = true;
				yield return new WaitForFixedUpdate ();
			}
		}
	}

	/// <summary>
	/// State 0 makes the player invulnerable and stops GameManager's damage-material coroutine so
	/// the blue tint is not overwritten. It then enlarges the player and waits 10 scaled seconds,
	/// matching the 10 s UI timer. State 1 undoes all of this, spawns pooled effect 17 and briefly
	/// stuns the boss.
	/// </summary>
	IEnumerator GodlikeMode (){
		GameObject ultEffectPS = gameManager.player.transform.FindChild("Ultimate Effect Particles").gameObject;
		for (int state = 0; state < 2; state++){
			if (state == 0){
				gameManager.playerIsInvulnerable = true;
				gameManager.StopCoroutine("ChangePlayerDamageMaterial");
				gameManager.player.GetComponent<SpriteRenderer>().color = new Color32(100, 180, 255, 255);
				gameManager.player.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
				ultEffectPS.GetComponent<ParticleSystem>().startColor = new Color(0.16f, 0.59f, 1);
				ultEffectPS.SetActive(true);
				yield return new WaitForSeconds (10f);
			}
			else{
				gameManager.playerIsInvulnerable = false;
				canUltPointsAccumulation = true;
				gameManager.player.GetComponent<SpriteRenderer>().color = new Color32(128, 128, 128, 255);
				gameManager.player.transform.localScale = new Vector3(1, 1, 1f);
				GameObject healEffect = poolManager.GetPooledObject(17);
				healEffect.transform.position = this.transform.position;
				healEffect.SetActive(true);
				gameManager.boss.Stun(0.5f);
				ultEffectPS.SetActive(false);
				yield return new WaitForFixedUpdate ();
			}
		}
	}

}

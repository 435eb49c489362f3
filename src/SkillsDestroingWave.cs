/*
 * Exposes a method that asks the object pooler to destroy every boss skill element, for callers
 * such as animation events.
 */
using UnityEngine;

public class SkillsDestroingWave : MonoBehaviour {

	ObjectPoolerSimple poolManager;
	
	void Awake (){
		poolManager = FindObjectOfType<ObjectPoolerSimple>();
	}

	public void DestroyPoolingSkillEffects (){
		poolManager.DestroyAllBossSkillElements();
	}
}

/*
 * Each frame, switches this sprite between a back and a front sorting layer and order. The choice
 * depends on whether the object's y plus yCenterOffset lies above the player's y, so the player
 * appears in front of objects higher on screen.
 */
using UnityEngine;

public class SettingSortingLayer : MonoBehaviour {
	private Transform _player;
	private SpriteRenderer _spriteRenderer;
	public string 
	backSortingLayer = "Items Back",
	frontSortingLayer = "Items Front";
	public float yCenterOffset;
	public int backOrderInLayer, frontOrderInLayer;
	
	
	void Awake () {
		_player = FindObjectOfType<PlayerController> ().transform;
		
		try {
			_spriteRenderer = GetComponent <SpriteRenderer> ();
		} catch {
			Debug.LogError ("[My Exeption] У объекта должен быть компонент 'SpriteRenderer'!");
		}
	}
	
	void Update (){
		// The player lookup in Awake assumes a PlayerController exists in the scene.
		if(transform.position.y + yCenterOffset > _player.position.y)
		{
			_spriteRenderer.sortingLayerName = backSortingLayer;
			_spriteRenderer.sortingOrder = backOrderInLayer;
		}
		else
		{
			_spriteRenderer.sortingLayerName = frontSortingLayer;
			_spriteRenderer.sortingOrder = frontOrderInLayer;
		}
	}
}

/*
 * Builds a separate shadow object that copies this object's sprite as a black silhouette with
 * alpha set to darkness, on the "Floor" layer. The shadow is parented under a "Parent Shadow"
 * whose scale flips it and stretches it vertically. Update keeps its position, rotation and sprite
 * in sync. OnDestroy removes both objects, because neither is a child of this one.
 */
using UnityEngine;

/*
 * Если хотите сделать изменения в тени, например, сделать её побольше и потемнее, то советую делать это в ОБОИХ тенях - "Shadow" и "Parent Shadow"
 */

public class Shadow : MonoBehaviour {

	private GameObject _shadow;
	private GameObject _parentShadow;
	private SpriteRenderer _spriteRenderer;
	private SpriteRenderer _shadowSpriteRenderer;
	public bool reversedShadow = true;
	[Range(0, 1)] public float darkness;
	[Range(0, 1)] public float verticleScale = 1;
	public float verticleOffset;
	public float horizontalOffset;

	void Awake(){
		_shadow = new GameObject ("Shadow");
		// Awake omits horizontalOffset; the first Update applies it.
		_shadow.transform.position = new Vector3(transform.position.x, transform.position.y + verticleOffset, 0);
		_shadow.AddComponent<SpriteRenderer>();
		_spriteRenderer = GetComponent<SpriteRenderer>();
		_shadowSpriteRenderer = _shadow.GetComponent<SpriteRenderer>();
		_shadowSpriteRenderer.sprite = _spriteRenderer.sprite;
		_shadowSpriteRenderer.color = new Color(0, 0, 0, darkness);
		_shadowSpriteRenderer.sortingLayerName = "Floor";
		_shadowSpriteRenderer.sortingOrder = 1;

		// Переворачивает тень, пропорционально увеличивая или уменьшая её
		SetGlobalScale(this._shadow, new Vector3(1f, verticleScale * (reversedShadow ? -1 : 1), 1f));
	}

	void Update (){
		this._shadow.transform.position = new Vector3(transform.position.x + horizontalOffset, transform.position.y + verticleOffset, 0);
		this._shadow.transform.rotation = transform.rotation;
		// Copying the sprite each frame keeps the shadow matched to animated sprites.
		_shadowSpriteRenderer.sprite = _spriteRenderer.sprite;
	}

	void OnDestroy(){
		Destroy(this._shadow);
		Destroy(_parentShadow);
	}

	/// <summary>
	/// The scale is set on a new parent rather than on the shadow, so it applies in world space; a
	/// verticleScale of 0.5 with reversedShadow gives a y-scale of -0.5.
	/// </summary>
	private void SetGlobalScale(GameObject ob, Vector3 globalScale){
		_parentShadow = new GameObject ("Parent Shadow");
		_parentShadow.transform.rotation = ob.transform.rotation;
		ob.transform.parent = _parentShadow.transform;
		_parentShadow.transform.localScale = globalScale;
	}
}

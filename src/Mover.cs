using UnityEngine;

public class Mover : MonoBehaviour {

	/// Пользуйтесь компонентом 'Mover'! Он делает всё за вас!
	/// Вам нужно лишь задать направление 'direction' - и всё, можно запускать (чтобы он запустился, вам необходимо лишь активировать GameObject, например, с помощью GameObject.SetActive(true))
	/// Если вам нужно, чтобы он остановился и перестал двигаться - поставьте параметр 'isBlocked' в true, чтобы вернуть движение - в false

	public Vector3 direction;
	public float speed;
	public bool isBlocked;

	Rigidbody2D rig2D;

	void Awake () {
		direction.Normalize();
		rig2D = GetComponent<Rigidbody2D>();
	}

	void OnEnable () {
		isBlocked = false;
	}

	void FixedUpdate () {
		if (!isBlocked)
				rig2D.MovePosition(transform.position + direction * speed * Time.deltaTime);
	}

}

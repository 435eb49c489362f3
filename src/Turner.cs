using UnityEngine;

public class Turner : MonoBehaviour {

	/// Пользуйтесь компонентом 'Turner'! Он делает всё за вас!
	/// Вам нужно лишь задать угол 'rotation' - и всё, можно запускать (чтобы он запустился, вам необходимо лишь активировать GameObject, например, с помощью GameObject.SetActive(true))
	/// Если вам нужно, чтобы он остановился и перестал двигаться - поставьте параметр 'isBlocked' в true, чтобы вернуть движение - в false
	/// Угол задаётся в градусах в секунду и прибавляется к текущему повороту: положительный поворачивает в сторону увеличения угла, отрицательный - в сторону уменьшения.

	public float rotation;
	public bool isBlocked;

	Rigidbody2D rig2D;

	void Awake () {
		rig2D = GetComponent<Rigidbody2D>();
	}
	
	void OnEnable () {
		isBlocked = false;
	}

	void FixedUpdate () {
		if (!isBlocked)
			rig2D.MoveRotation(rig2D.rotation + rotation * Time.deltaTime);
	}

}

using UnityEngine;

public class Turner : MonoBehaviour {

	/// Пользуйтесь компонентом 'Turner'! Он делает всё за вас!
	/// Вам нужно лишь задать угол 'rotation' - и всё, можно запускать (чтобы он запустился, вам необходимо лишь активировать GameObject, например, с помощью GameObject.SetActive(true))
	/// Если вам нужно, чтобы он остановился и перестал двигаться - поставьте параметр 'isBlocked' в true, чтобы вернуть движение - в false
	/// Угол задаётся в градусах. Будьте внимательны при задании отрицательного угла поворота - поворачивается он не в сторону уменьшения угла или что-то типа того... 
	/// угол, который отрицательный, всё равно поворачивает в сторону увеличения угола. 
	/// Например, если я в 'rotation' напишу '+90', то он развернётся на 90 градусов, а если напишу '-90', то он зделает то же самое - развернётся на 90 градусов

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
			rig2D.MoveRotation(rotation * Time.deltaTime);
	}

}

/*
 * With useSetting on, Awake fits the orthographic camera to the height-to-width ratio and can
 * refit it every updatePeriod seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SetCameraSize : MonoBehaviour 
{
	private const float sizePerAspect = 7f;
	private const float yOffsetPerAspect = 1.6f;

	public bool useSetting;
	public bool continuousAutoCorrectCameraSize;

	public float updatePeriod = 1f;

	float r = 0;

	Camera cam;

	void Awake (){

		if ( useSetting )
		{
			cam = GetComponent<Camera> ();

			Set (( (float) Screen.height / (float)Screen.width));

			if ( continuousAutoCorrectCameraSize )
			{
				StartCoroutine( CorrectCameraSize());
			}
		}

		
	}
	
	IEnumerator CorrectCameraSize(){
		while(true){
			Set(( (float) Screen.height / (float)Screen.width));
			yield return new WaitForSeconds( updatePeriod);
		}
	}
	
	void Set(float aspect)
	{
		
		// Size is ratio×7 with a floor of 10.8, and y is −(ratio×1.6) capped at −2.37. A portrait
		// screen 1080 wide and 1920 high (ratio 1.78) gives size 12.44 and y −2.84, while a
		// landscape ratio of 0.56 hits both limits.
		cam.orthographicSize = aspect * sizePerAspect >= 10.8f ? aspect * sizePerAspect : 10.8f;
		cam.transform.position = new Vector3(cam.transform.position.x, 
		            -(aspect * yOffsetPerAspect > 2.37f ? aspect * yOffsetPerAspect : 2.37f), cam.transform.position.z);
	}
}

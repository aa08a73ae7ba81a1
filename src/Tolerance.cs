/*
 * Adjusts EasyTouch gesture thresholds on the same GameObject. On iPhone, Start sets a stationary
 * tolerance of 35 and a swipe tolerance of 0.5. ChangeTolerance raises the stationary tolerance to
 * 50 on any platform.
 */
using UnityEngine;

public class Tolerance : MonoBehaviour
{
	private EasyTouch easyTouch;

	void Start ()
	{
		easyTouch = transform.GetComponent<EasyTouch>();

		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			easyTouch.StationnaryTolerance = 35f;
			easyTouch.swipeTolerance = 0.5f;
		}
	}

	public void ChangeTolerance()
	{
		easyTouch.StationnaryTolerance = 50f;
	}
}

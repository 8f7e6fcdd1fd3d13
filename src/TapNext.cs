/*
 * Blinks its Image by toggling alpha between 0 and 1 whenever i falls below 0.1. i is multiplied
 * each frame by 0.8 plus deltaTime, so at 60 fps a toggle comes about every 12 frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class TapNext : MonoBehaviour
{

	[SerializeField] private float _time;

	private bool _flag;

	[SerializeField] private float i = 1f;

	void Start()
	{

	}

	void Update()
	{
		_time = 0.8f;

		i *= _time + Time.deltaTime;

		if (i < 0.1f && !_flag)
		{
			GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
			_flag = true;
			i = 1f;
		}

		if (i < 0.1f && _flag)
		{
			GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			_flag = false;
			i = 1f;
		}

	}
}

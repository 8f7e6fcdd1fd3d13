/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingEffectController : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{
	}
}

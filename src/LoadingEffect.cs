/*
 * Represents one loading piece that turns 5 degrees around the Y axis on each physics step after
 * LoadingColliderMove sets hitCollider. It never stops once started. time accumulates but nothing
 * reads it here.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingEffect : MonoBehaviour
{
	[SerializeField]
	private float velocity;
	[SerializeField]
	private float time;

	[SerializeField]
	private float gravity;

	[SerializeField]
	private Vector3 rootPosition;

	[SerializeField]
	public bool hitCollider;

	void Start()
	{

		hitCollider=false;
		time =0;
	}

	void FixedUpdate()
	{
		time+=Time.deltaTime;
		if(hitCollider)
		{
			RotatingEffect();
		}

	}

	public void RotatingEffect()
	{
		transform.Rotate(new Vector3(0,1,0),5);
	}
}

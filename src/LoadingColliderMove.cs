/*
 * Moves a loading bar collider to the right. Loading pieces it touches start spinning and spawn a
 * particle. When it reaches the object named FinishCollider, it destroys the whole loading
 * hierarchy and tells the registered callbacks that loading has finished.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingColliderMove : MonoBehaviour
{

	[SerializeField]
	private float velocity;

	[SerializeField]
	private GameObject loadingStringEffect;

	[SerializeField]
	private SceneLoadCallback loadCallback;
	void Start()
	{

		loadingStringEffect=(GameObject)Resources.Load("Particle/LoadingStringEffect");
	}

	void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the collider moves 2
		// units per second of game time.
		transform.position +=new Vector3(Time.deltaTime*2,0 ,0);
	}

	public void OnTriggerEnter2D(Collider2D col)
	{
		if(col.name!="FinishCollider")
		{
			// Every collider other than FinishCollider must carry a LoadingEffect.
			col.GetComponent<LoadingEffect>().hitCollider=true;
			Instantiate(loadingStringEffect,transform.position,transform.rotation);
		}else if(col.name=="FinishCollider"&&loadCallback!=null) 
		{
			Destroy(transform.root.gameObject,0.2f);
			loadCallback(true);
		}
	}

	public void addCallback(SceneLoadCallback callback)
	{
		loadCallback +=callback;
	}

	[SerializeField]
	public delegate void SceneLoadCallback(bool isSceneLoadFinished);
}

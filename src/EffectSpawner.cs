/*
 * Spawns one of four preloaded effect prefabs at this object's position and rotation, chosen by a
 * karma amount. Start appends the prefabs from Resources, and SummonKarmaReleaseEffect maps the
 * amounts 5, 15, 30 and 50 to list positions 0 to 3.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EffectSpawner : MonoBehaviour {
    [SerializeField]
    private GameObject eventSystem;
    [SerializeField]
    private Talk_Controller_Designation talkController;
    [SerializeField]
    private List<GameObject> karmaReleaseEffect = new List<GameObject>();

	void Start () {
        // The switch below uses indexes 0 to 3, so the list must be empty before these four loads;
        // otherwise those indexes would point at entries assigned in the inspector.
        karmaReleaseEffect.Add((GameObject)Resources.Load("Prefabs/KarmaReleaseEffect_5"));
        karmaReleaseEffect.Add((GameObject)Resources.Load("Prefabs/KarmaReleaseEffect_15"));
        karmaReleaseEffect.Add((GameObject)Resources.Load("Prefabs/KarmaReleaseEffect_30"));
        karmaReleaseEffect.Add((GameObject)Resources.Load("Prefabs/KarmaReleaseEffect_50"));
	}
	
	// Update is called once per frame
	void Update () {

    }

    public void SummonKarmaReleaseEffect(int karma) {
        switch (karma) {
            case 05:
                Instantiate(karmaReleaseEffect[0], transform.position, transform.rotation);
                break;
            case 15:
                Instantiate(karmaReleaseEffect[1], transform.position, transform.rotation);
                break;
            case 30:
                Instantiate(karmaReleaseEffect[2], transform.position, transform.rotation);
                break;
            case 50:
                Instantiate(karmaReleaseEffect[3], transform.position, transform.rotation);
                break;
            default:
                break;
        }
    }
}

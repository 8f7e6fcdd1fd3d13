using UnityEngine;

/// <summary>
/// The fever ticket button spends a ticket and starts a fever of feverTime seconds, during which the
/// spawner fills all its room and the buttons stay hidden.
/// </summary>
public class FeverController : MonoBehaviour {
	public bool isFever;
	[SerializeField] private float feverTime = 10f;
	[SerializeField] private Idol idol;
	[SerializeField] private GameManager gameManager;

	public void OnClickFeverTicketButton () {
		if (!isFever && idol.feverTicket > 0) {
			idol.UpdateFeverTicket (-1);
			isFever = true;
			gameManager.ButtonHide ();
			Invoke ("FeverEnd", feverTime);
		}
	}

	private void FeverEnd () {
		isFever = false;
		gameManager.ButtonActive ();
	}
}

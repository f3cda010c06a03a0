using UnityEngine;
using System.Collections.Generic;

public class POLReactionPuzzle : MonoBehaviour {
	public List<POLCommandReceiver.POLCommand> sequence = new List<POLCommandReceiver.POLCommand>();
	public int inputIndex = 0;
	public bool isEntered = false;
	public bool isSolved = false;

	public void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.tag == "Player" && !isEntered && !isSolved) {
			isEntered = true;
			inputIndex = 0;
			POLGameController.Instance.EnterReactMode(this);
		}
	}

	public void EnterInput(POLCommandReceiver.POLCommand command)
	{
		if (command != POLCommandReceiver.POLCommand.BUTTON_MOON && command != POLCommandReceiver.POLCommand.BUTTON_STAR) {
			return;
		}
		if (inputIndex < sequence.Count && sequence[inputIndex] == command) {
			inputIndex++;
		} else {
			inputIndex = 0;
			POLGameController.Instance.ErrorInput();
		}
		if (inputIndex >= sequence.Count) {
			isSolved = true;
			POLGameController.Instance.ExitReactMode(this);
		}
	}
}

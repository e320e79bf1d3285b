/*
 * Sends a click to the Controller on the object tagged GameController, chosen by button name:
 * RestartButton starts a new round, StartButton starts the game.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour {

	private Controller _controllerScript;

    void Awake() {
        GameObject controller = GameObject.FindGameObjectWithTag("GameController");
        _controllerScript = controller.gameObject.GetComponent<Controller>();
    }

	void OnClick() {
		switch(gameObject.name) {
		case "RestartButton":
            _controllerScript.startNewRound();
			break;
			
		case "StartButton":
            _controllerScript.startGame();
			break;
		}

	}

}

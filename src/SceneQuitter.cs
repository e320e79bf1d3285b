/*
 * Loads QuitToSceneName when QuitButton is clicked or Escape is pressed, after sending
 * OnZALDEFENAppWillExit to this GameObject's components; the transitioning flag lets only the
 * first trigger count.
 */
using UnityEngine;

public class SceneQuitter : MonoBehaviour
{
    public DI_GUI.AlignmentTextureCombo QuitButton;
	private bool transitioning = false;

	public string QuitToSceneName = "Main";

	static int TestingSceneNumber = 0;
	
	void OnGUI()
    {
		//Give Android users a click function via back button
        if (QuitButton.Button() || Input.GetKeyDown(KeyCode.Escape))
		{
		    if(!this.transitioning)
		    {
		        this.transitioning = true;
		        OnQuitFinished();
		    }
		}
	}
	
	void OnQuitFinished()
	{
        // DontRequireReceiver keeps the call from raising an error when no component handles the
        // message.
        SendMessage("OnZALDEFENAppWillExit", SendMessageOptions.DontRequireReceiver);
        Application.LoadLevel ( QuitToSceneName );
	}
}

/*
 * Spawns the navigation menu prefab on Awake and titles its tab 1 with SceneName. It then loads
 * QuitToSceneName when Escape is pressed or the menu's home action fires. The menu's back action
 * does nothing here.
 */
using UnityEngine;
using Interface;
using Interface.Core;

public class InterfaceSceneQuitter : MonoBehaviour, IMenuActionReceiver
{
    public DI_GUI.AlignmentTextureCombo QuitButton;
	private bool transitioning = false;

	public string QuitToSceneName = "Main";
	public string SceneName = "App";
    private void Awake()
	{        
		GameObject menuObject = Instantiate( ResourceManager.Resources.Prefabs.NavigationMenu.Load() ) as GameObject;
		NavigationMenuBehaviour nmb = menuObject.GetComponent<NavigationMenuBehaviour>();
        nmb.SetTabTitle(1, SceneName, true);
	}

	private void Update()
    {
		//Give Android users a click function via back button
        if (Input.GetKeyDown(KeyCode.Escape))
		{
		    // On Android the back button is read as Escape.
		    OnQuitFinished();
		}
	}
	
	void OnQuitFinished()
	{
		Application.LoadLevel ( QuitToSceneName );
	}

    public void MenuGoBack(int tabNumber)
    {
        return;
    }

    public void MenuGoToHome()
    {
        OnQuitFinished();
    }
}

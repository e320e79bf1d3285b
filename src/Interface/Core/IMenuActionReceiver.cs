namespace Interface.Core
{
	/// <summary>
	/// Receives the navigation menu's actions: a tab pressed to go back, or the logo pressed to go home.
	/// </summary>
	public interface IMenuActionReceiver
	{
		void MenuGoBack(int tabNumber);
		void MenuGoToHome();
	}
}

/*
 * The four topic buttons of the Valmevex presenter, as ValmevexButtonManager's entries name them.
 */
public enum AccButton
{
	Button1,
	Button2,
	Button3,
	Button4
}

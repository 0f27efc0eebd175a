/*
 * Picks this option by index in the shared message box unless paused.
 */
using UnityEngine;

public class OptionSelectOnClick : MonoBehaviour
{
	public TextBox	textBox;
	public int		index	=	-1;
	
	public void Select()
	{
		if( !GlobalState.isPaused )
			MessageFunctions.textBox.Select( index );
	}
}

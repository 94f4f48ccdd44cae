namespace DelveDeeper.Utilities 
{
	/// <summary>
	/// A second command set, with INTERACT and END_PHASE where Command has SELECT and ENDTURN,
	/// and no TOGGLEGRID. Nothing in the game uses it.
	/// </summary>
	public enum Command2
	{	
		RIGHT,
		LEFT,
		
		UP,
		DOWN,
		
		INTERACT,
		CANCEL,
		
		ZOOMIN,
		ZOOMOUT,
		
		END_PHASE,
		
		PAUSE
	}
}

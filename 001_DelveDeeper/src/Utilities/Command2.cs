namespace DelveDeeper.Utilities 
{
	/// <summary>
	/// Declared as Command2 though this file is Command.cs; members are used by value order.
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

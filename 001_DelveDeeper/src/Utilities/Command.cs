namespace DelveDeeper.Utilities 
{
	/// <summary>
	/// Declared as Command though this file is Command2.cs; values follow declaration order.
	/// </summary>
	public enum Command
	{	
		RIGHT,
		LEFT,
		
		UP,
		DOWN,
		
		SELECT,
		CANCEL,
		
		ENDTURN,
		
		ZOOMIN,
		ZOOMOUT,
		
		PAUSE,
		
		TOGGLEGRID
	}
}

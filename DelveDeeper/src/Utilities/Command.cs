namespace DelveDeeper.Utilities 
{
	/// <summary>
	/// The input commands that InputHandler.IsCommandActive tests for; values follow declaration order.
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

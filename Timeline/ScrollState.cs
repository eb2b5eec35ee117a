namespace Timeline
{
	/// <summary>
	/// Represents the different states that are used to send event indicating if a scrolling/zooming operation
	/// is under way. Using these states one can avoid updating/recreating expensive content (for example bitmaps) during the
	/// intermediate steps. What is meant by States is the following
	/// <para></para>
	/// <para>- If States is ScrollingStart or ZoomingStart then a scrolling/zooming operation has started , and any handler of the TimeScrolledEvent or TimeZoomedEvent 
	/// should dispose/clear all its resources</para>
	/// <para>- If States is Scrolling or Zooming then a scrolling/zooming operation is under going , and any handler of the TimeScrolledEvent or TimeZoomedEvent 
	/// should draw/useonly it's blank/notresource that do not requier heavy resources</para>
	/// <para>- If States is ScrollingEnd or ZoomingEnd then a scrolling/zooming operation has ended , and any handler of the TimeScrolledEvent or TimeZoomedEvent 
	/// should recreate/redraw/update whatever resource is neccessarry to represent the new confinguration</para>
	/// <para></para>
	/// </summary>
	public enum ScrollState
	{
		/// <summary>
		/// No scrolling operation is under way , the event that hase that State is independent as to the kind of the event
		/// It is usually fired when a property effecting scrolling or zooming are changeds
		/// </summary>
		None=0,

		/// <summary>
		/// An scrolling operation has started , any subscriber event handler should dispose any heavy resources
		/// </summary>
		ScrollingStart = 1,
		
		/// <summary>
		/// An scrolling operation is under way , any subscriber event handler should use/draw only it's blank , i.e not heavy resources
		/// </summary>
		Scrolling = 2,

		/// <summary>
		/// An scrolling operation has ended , any subscriber event handler should recreate/update whatever resource is neccessarry to represent the new confinguration
		/// </summary>
		ScrollingEnd = 3,
				
		/// <summary>
		/// An zooming operation has started , any subscriber event handler should dispose any heavy resources
		/// </summary>		
		ZoomingStart = 4,
		
		/// <summary>
		/// An zooming operation is under way , any subscriber event handler should use/draw only it's blank , i.e not heavy resources
		/// </summary>
		Zooming = 5,

		/// <summary>
		/// An zooming operation has ended , any subscriber event handler should recreate/update whatever resource is neccessarry to represent the new confinguration
		/// </summary>		
		ZoomingEnd = 6
	}
}

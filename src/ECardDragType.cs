/// <summary>
/// When a card (or worker) may be dragged. Serialized on WaterdeepAnimationLocator, so the values stay fixed.
/// </summary>
public enum ECardDragType
{
	Never = 0,		// not draggable
	Always = 1,		// draggable while face-up
	Selectable = 2,	// draggable while face-up and selectable
}

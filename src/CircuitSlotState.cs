/// <summary>
/// Slot states that the slot buttons mark with their own badge; the values are those of
/// TracksManager.CStates that a slot is saved with.
/// </summary>
public enum CircuitSlotState
{
	UNDER_CONSTRUCTION = 2,
	ONLINE_LOCKED = 3,
	QR_SCANNED = 4
}

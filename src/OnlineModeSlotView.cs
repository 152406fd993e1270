/// <summary>
/// What the online league is showing or doing with a circuit slot (OnlineSlotManager.viewMode).
/// </summary>
public enum OnlineModeSlotView {
	matchCircuit = 0,		// a rival's circuit, played against its ghost
	uploadingMyCircuit = 1,	// choosing and uploading one of my editor circuits
	full = 2,
	myCircuit = 3,			// my circuit uploaded to the league
	joinCircuit = 4,
	noEditMyCircuit = 5
}

/// <summary>
/// Animation locator id a temporary worker leaves from when it is dropped (WD_LOC_TEMPORARY_WORKER_DRAG in
/// WaterdeepLib.h).
/// </summary>
public enum EA
{
	TemporaryWorkerDrag = 31,
}

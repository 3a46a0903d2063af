using System.Runtime.InteropServices;

/// <summary>
/// One scripted tutorial choice handed to StartTutorial. The instance is named, since ids exist only once the
/// game has started.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct TutorialAIStep
{
	public ushort selectionHint;
	public ushort selectionID;
	public uint optionalData;
	public int instanceType;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string instanceName;
}

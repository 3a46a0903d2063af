/// <summary>
/// A menu that opens child popups and is told when they open, close or hand back data.
/// </summary>
public interface INotifyParentMenu
{
	void Notified(PopupNotificationType type, string childPopupName, object data = null);
}

/// <summary>
/// What a child popup tells its parent menu through INotifyParentMenu.Notified.
/// </summary>
public enum PopupNotificationType
{
	PopupOpened,
	PopupClosedConfirm,
	PopupClosedCancel,
	PopupData,
}

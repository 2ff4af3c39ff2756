/// <summary>
/// A flag with a remembered default; RestoreStatus sets the current value back to it.
/// </summary>
public class RoleStatusItem
{
	public bool defaultStatus;
	public bool curStatus { get; set; }

	public RoleStatusItem(bool value = true)
	{
		defaultStatus = value;
		curStatus = value;
	}

	public void RestoreStatus()
	{
		curStatus = defaultStatus;
	}
}

using UnityEngine;

/// <summary>
/// The project's Resources: blank placeholders registered for the paths the code loads.
/// </summary>
public static class Assets
{
	public const string k_AmbienceHarbor = "Sounds/Ambience/Harbor";
	public const string k_AmbienceMarket = "Sounds/Ambience/Market";
	public const string k_AmbienceTemple = "Sounds/Ambience/Temple";

	public static void Register()
	{
		foreach (string path in new[] { k_AmbienceHarbor, k_AmbienceMarket, k_AmbienceTemple })
			Resources.Register(path, new AudioClip { name = path });
	}
}

using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The project's Resources: blank placeholders registered for the paths the code loads.
/// </summary>
public static class Assets
{
	public const string k_AmbienceHarbor = "Sounds/Ambience/Harbor";
	public const string k_AmbienceMarket = "Sounds/Ambience/Market";
	public const string k_AmbienceTemple = "Sounds/Ambience/Temple";

	/// <summary>The gallery's card whose art is missing: the gallery passes over it with a warning.</summary>
	public const string k_MissingCard = "Quest_Lost";

	public static void Register()
	{
		foreach (string path in new[] { k_AmbienceHarbor, k_AmbienceMarket, k_AmbienceTemple })
			Resources.Register(path, new AudioClip { name = path });

		// The card gallery's art: blank cards (carrying the click trigger and sound that the gallery strips).
		foreach (UI_CardGallery.CardGalleryCard card in GalleryCards())
			if (card.cardFileName != k_MissingCard)
				Resources.Register(GalleryFolder(card.cardType) + card.cardFileName,
					new GameObject(card.cardFileName, typeof(RectTransform), typeof(EventTrigger), typeof(AudioSource)));
	}

	/// <summary>The cards the gallery lists: type, set, art file name (faction codes KS, CG, SS, HP, RS, GH) and text.</summary>
	public static UI_CardGallery.CardGalleryCard[] GalleryCards()
	{
		var faction = UI_CardGallery.CardGalleryType.Faction;
		var lord = UI_CardGallery.CardGalleryType.Lord;
		var quest = UI_CardGallery.CardGalleryType.Quest;
		var building = UI_CardGallery.CardGalleryType.Building;
		var intrigue = UI_CardGallery.CardGalleryType.Intrigue;
		var any = UI_CardGallery.CardGallerySet.Any;
		var basic = UI_CardGallery.CardGallerySet.Base;
		var um = UI_CardGallery.CardGallerySet.Undermountian;
		var sp = UI_CardGallery.CardGallerySet.Skullport;
		return new[] {
			Card(faction, any, "Faction_KS"), Card(faction, any, "Faction_CG"), Card(faction, any, "Faction_SS"),
			Card(faction, any, "Faction_HP"), Card(faction, any, "Faction_RS"), Card(faction, sp, "Faction_GH"),
			Card(lord, basic, "Lord_1"), Card(lord, basic, "Lord_2"), Card(lord, sp, "Lord_3"),
			Card(intrigue, basic, "Intrigue_1"), Card(intrigue, um, "Intrigue_2"),
			Card(quest, basic, "Quest_1"), Card(quest, basic, k_MissingCard), Card(quest, basic, "Quest_2"), Card(quest, sp, "Quest_3"),
			Card(building, basic, "Building_1"), Card(building, um, "Building_2") };
	}

	static UI_CardGallery.CardGalleryCard Card(UI_CardGallery.CardGalleryType type, UI_CardGallery.CardGallerySet set, string fileName)
	{
		return new UI_CardGallery.CardGalleryCard { cardType = type, cardSet = set, cardFileName = fileName, desc = "About " + fileName };
	}

	static string GalleryFolder(UI_CardGallery.CardGalleryType type)
	{
		switch (type)
		{
			case UI_CardGallery.CardGalleryType.Faction: return "Cards/Factions/";
			case UI_CardGallery.CardGalleryType.Lord: return "Cards/Lords/";
			case UI_CardGallery.CardGalleryType.Intrigue: return "Cards/Intrigue/";
			case UI_CardGallery.CardGalleryType.Quest: return "Cards/Quest/";
			default: return "Cards/Buildings/";
		}
	}
}

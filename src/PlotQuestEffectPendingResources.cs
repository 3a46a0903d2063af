/*
 * Plain data holder pairing an AnimateObject with card and owner instance ids and a resource type,
 * count and flags, all zero by default.
 */
using UnityEngine;
using GameData;

///////////////////////////////////////////////////////
public class PlotQuestEffectPendingResources
///////////////////////////////////////////////////////
{
	public AnimateObject plot_quest;
	
    public int card_instance_id = 0;
    public int owner_instance_id = 0;
    public uint resource_type = 0;
    public int resource_count = 0;
    public uint resource_flags = 0;
}

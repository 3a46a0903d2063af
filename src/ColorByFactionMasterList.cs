/*
 * Applies one faction index to each non-null colorizer in the list, and does nothing when the list
 * is null.
 */
using UnityEngine;

public class ColorByFactionMasterList : MonoBehaviour {

	public ColorByFaction[] m_localPlayerColorizers = null;

	public void ColorizeLocalPlayer( uint factionIndex )
	{
		if( null != m_localPlayerColorizers )
		{
			foreach( ColorByFaction cbf in m_localPlayerColorizers )
			{
				if( null != cbf )
				{
					cbf.Colorize( factionIndex );
				}
			}
		}
	}
}

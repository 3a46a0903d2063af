/*
 * Creates and caches worker GameObjects from native game data. For each worker ID,
 * WaterdeepLib.GetInstanceData fills a pinned byte buffer, which is marshalled to WorkerData. A
 * prefab instance is then wired to the animation and drag managers, given its owner and faction
 * colour, and stored in m_MasterWorkerList by ID. GetWorkerFromInstanceID is the cached lookup
 * with optional creation that GetUnassignedWorker and RebuildWorkerList use. RebuildWorkerList
 * walks each local opponent's workers, then player index 0's, and places each worker on its
 * assigned building or in limbo. Temporary workers live outside the cache and are destroyed on
 * return.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.Collections;

using GameData;

public class WaterdeepWorkerManager : MonoBehaviour
{
	/// <summary>
	/// Size of the byte buffer that native calls write worker data into; WorkerData must fit inside
	/// it.
	/// </summary>
	private const int k_maxDataSize   = 1024;
	/// <summary>
	/// Length of m_WorkerListBuffer, also passed to GetInstanceList as the maximum count.
	/// </summary>
	private const int k_maxWorkerCount = 64;

	[SerializeField]
	protected AnimationManager				m_AnimationManager = null;

	[SerializeField]
	protected DragManager					m_DragManager = null;

	[SerializeField]
	protected WaterdeepBuildingManager		m_BuildingManager = null;

	[SerializeField]
	private WaterdeepAnimationLocator		m_WorkerLimbo = null;

	[SerializeField] 
	private GameObject						m_WorkerPrefab = null;

	[SerializeField] 
	private Color[]							m_FactionColors = null;

	/// <summary>
	/// Shared ID buffer that the native list call writes into through its pinned address.
	/// GetUnassignedWorker and RebuildWorkerList reuse it, each reading only up to the count
	/// returned by the call.
	/// </summary>
	private int[]							m_WorkerListBuffer;
	private GCHandle						m_WorkerListBufferHandle;

	[SerializeField]
	private float							m_DragWorkerTargetScale = 1.0f;

	/// <summary>
	/// Maps int instance IDs to GameObjects. The Hashtable indexer returns null for a missing key,
	/// and GetWorkerFromInstanceID relies on that.
	/// </summary>
	private	Hashtable						m_MasterWorkerList = new Hashtable();

	public float GetDragWorkerTargetScale()
	{
		return m_DragWorkerTargetScale;
	}

	/// <summary>
	/// The buffer stays pinned for the component's lifetime so its address stays fixed across
	/// native calls; OnDestroy releases the pin.
	/// </summary>
	void Awake()
	{
		m_WorkerListBuffer			= new int[k_maxWorkerCount];
		m_WorkerListBufferHandle	= GCHandle.Alloc(m_WorkerListBuffer, GCHandleType.Pinned);
	}

	void OnDestroy()
	{
		m_WorkerListBufferHandle.Free();
	}

	/// <summary>
	/// Returns null when the prefab is missing or when the returned data's ID does not match the
	/// requested ID. New workers start inactive and are cached. Hashtable.Add throws on a duplicate
	/// key, so repeat requests should go through GetWorkerFromInstanceID.
	/// </summary>
	public GameObject CreateWorkerFromInstanceID( int workerInstanceID )
	{
		GameObject worker = null;

		byte[]	workerData = new byte[k_maxDataSize];
		GCHandle workerDataPin = GCHandle.Alloc(workerData, GCHandleType.Pinned);
		IntPtr pointerData = workerDataPin.AddrOfPinnedObject();
		WaterdeepLib.GetInstanceData( (uint)GameData.eInstanceType.Worker, workerInstanceID, pointerData, k_maxDataSize );
		GameData.WorkerData worker_data = (GameData.WorkerData)Marshal.PtrToStructure(pointerData, typeof(GameData.WorkerData));

		if( worker_data.worker_instance_id == workerInstanceID )
		{
			if( m_WorkerPrefab != null )
			{
				worker = (GameObject)Instantiate (m_WorkerPrefab);
				if (worker != null) 
				{			
					// An owner ID of -1 marks an ambassador, which gets its own name and flag.
					if (worker_data.owner_instance_id == -1) 
					{
						worker.name = "Ambassador";
					} 
					else 
					{
						worker.name = "Worker: " + worker_data.owner_name;
					}

					if( m_AnimationManager != null )
					{
						AnimateObject animateObject = worker.GetComponent<AnimateObject>();
						if( animateObject != null )
						{
							animateObject.SetAnimationManager(m_AnimationManager);
						}
					}

					if( m_DragManager != null )
					{
						DragObject dragObject = worker.GetComponent<DragObject>();
						if( dragObject != null )
						{
							dragObject.SetDragManager(m_DragManager);
						}
					}

					WaterdeepWorker worker_script = worker.GetComponent<WaterdeepWorker>();
					if (worker_script != null) 
					{
						worker_script.SetWorkerManager(this);
						worker_script.SetWorkerInstanceID(workerInstanceID);

						if( worker_data.owner_instance_id == -1 )
						{
							worker_script.SetAmbassdor(true);
						}

						Color workerColor;
						// A faction index outside the colour array falls back to opaque white, so
						// -1 or 7 with five colours gives white.
						if (worker_data.owner_faction_index >= 0 && worker_data.owner_faction_index < m_FactionColors.Length) 
						{
							workerColor = m_FactionColors [worker_data.owner_faction_index];
						} 
						else 
						{
							workerColor = new Color32 (255, 255, 255, 255);
						}
						worker_script.SetOwner (worker_data.owner_instance_id, worker_data.owner_faction_index, workerColor);
					}

					// The worker stays hidden until RebuildWorkerList activates it on a building.
					worker.SetActive(false);
					m_MasterWorkerList.Add( workerInstanceID, worker );
				}
			}
		}

		// The pin is released on every path, because no branch above returns early.
		workerDataPin.Free();

		return worker;
	}

	/// <summary>
	/// Uses instance ID 0, so UpdateSelectionState never highlights it. It is not cached, so the
	/// manager's bulk selection update and limbo placement skip it. Returns null without a prefab
	/// or a WaterdeepWorker component.
	/// </summary>
	public WaterdeepWorker CreateTemporaryWorker( int ownerInstanceID, int factionIndex )
	{
		WaterdeepWorker worker = null;

		if( m_WorkerPrefab != null )
		{
			GameObject worker_game_object = (GameObject)Instantiate (m_WorkerPrefab);
			if (worker_game_object != null) 
			{			
				worker_game_object.name = "Temporary Worker: ";

				if( m_AnimationManager != null )
				{
					AnimateObject animateObject = worker_game_object.GetComponent<AnimateObject>();
					if( animateObject != null )
					{
						animateObject.SetAnimationManager(m_AnimationManager);
					}
				}

				if( m_DragManager != null )
				{
					DragObject dragObject = worker_game_object.GetComponent<DragObject>();
					if( dragObject != null )
					{
						dragObject.SetDragManager(m_DragManager);
					}
				}

				worker = worker_game_object.GetComponent<WaterdeepWorker>();
				if (worker != null) 
				{
					worker.SetWorkerManager(this);
					worker.SetWorkerInstanceID(0);
					worker.SetTemporaryWorker(true);

					Color workerColor;
					if ( factionIndex >= 0 && factionIndex < m_FactionColors.Length) 
					{
						workerColor = m_FactionColors [factionIndex];
					} 
					else 
					{
						workerColor = new Color32 (255, 255, 255, 255);
					}
					worker.SetOwner( ownerInstanceID, factionIndex, workerColor);
				}

				worker_game_object.SetActive(false);
			}
		}

		return worker;
	}

	public void ReturnTemporaryWorker( WaterdeepWorker return_worker )
	{
		if( return_worker == null )
		{
			return;
		}

		// Temporary workers are destroyed rather than reused.
		Destroy( return_worker.gameObject );
	}

	/// <summary>
	/// With bCreateIfNecessary, a missing ID is built from native data; this can still return null
	/// if that data is invalid.
	/// </summary>
	public GameObject GetWorkerFromInstanceID( int instanceID, bool bCreateIfNecessary = false )
	{
		GameObject go = (GameObject)m_MasterWorkerList[instanceID];
		if( go == null && bCreateIfNecessary == true )
		{
			go = CreateWorkerFromInstanceID( instanceID );
		}

		return go;
	}

	public void UpdateSelectionState( bool bHighlight )
	{
		foreach (GameObject current_worker in m_MasterWorkerList.Values)
		{
			WaterdeepWorker worker_script = current_worker.GetComponent<WaterdeepWorker>();
			if( worker_script != null )
			{
				worker_script.UpdateSelectionState(bHighlight);
			}
		}
	}

	/// <summary>
	/// Returns the first of the player's workers, in native list order, whose data is valid and
	/// whose assigned location is 0, creating its object if needed. Returns null when there is no
	/// such worker.
	/// </summary>
	public WaterdeepWorker GetUnassignedWorker(int playerIndex)
	{
		WaterdeepWorker unassigned_worker = null;

		IntPtr pointerData = m_WorkerListBufferHandle.AddrOfPinnedObject();
		int worker_count = WaterdeepLib.GetInstanceList( (uint)eInstanceType.Worker, playerIndex, pointerData, k_maxWorkerCount);

		byte[]	workerData = new byte[k_maxDataSize];
		GCHandle workerDataPin  = GCHandle.Alloc( workerData, GCHandleType.Pinned );
		IntPtr pointerWorkerData = workerDataPin.AddrOfPinnedObject();
		
		for( int i = 0; i < worker_count; i++)
		{
			int worker_instance_id = m_WorkerListBuffer[i];

			WaterdeepLib.GetInstanceData( (uint)eInstanceType.Worker, worker_instance_id, pointerWorkerData, k_maxDataSize);
			WorkerData worker_data = (WorkerData)Marshal.PtrToStructure( pointerWorkerData, typeof(WorkerData));

			if (worker_data.worker_instance_id == worker_instance_id && worker_data.assigned_location_instance_id == 0) 
			{
				GameObject worker_object = GetWorkerFromInstanceID( worker_data.worker_instance_id, true );
				if( worker_object != null )
				{
					unassigned_worker = worker_object.GetComponent<WaterdeepWorker>();
					break;
				}
			}
		}

		workerDataPin.Free();

		return unassigned_worker;
	}

	/// <summary>
	/// Fails when there is no limbo, no worker, or no AnimateObject on the worker.
	/// </summary>
	public bool PlacWorkerInWorkerLimbo(WaterdeepWorker card)
	{
		if( m_WorkerLimbo == null || card == null )
		{
			return false;
		}

		AnimateObject animate_object = card.GetComponent<AnimateObject>();
		if( animate_object == null )
		{
			return false;
		}

		m_WorkerLimbo.PlaceAnimateObject( animate_object, true, true, false );
		return true;
	}

	public void	PlaceAllWorkersInLimbo()
	{
		if( m_WorkerLimbo == null )
		{
			return;
		}

		foreach (GameObject current_worker in m_MasterWorkerList.Values)
		{
			AnimateObject animate_object = current_worker.GetComponent<AnimateObject>();
			if( animate_object != null )
			{
				m_WorkerLimbo.PlaceAnimateObject( animate_object, true, true, false );
			}
		}
	}

	/// <summary>
	/// First asks for local opponents by increasing position until the library returns player index
	/// 0. For example, if the replies are 2, 3 and then 0, players 2 and 3 are processed. Player
	/// index 0 is handled afterwards. The ID buffer is overwritten on each pass.
	/// </summary>
	public void RebuildWorkerList()
	{
		byte[]	workerData = new byte[k_maxDataSize];
		GCHandle workerDataPin  = GCHandle.Alloc( workerData, GCHandleType.Pinned );
		IntPtr pointerWorkerData = workerDataPin.AddrOfPinnedObject();

		IntPtr pointerData = m_WorkerListBufferHandle.AddrOfPinnedObject();

		int	opponentPlayerIndex = -1;
		int localOpponentPlayerIndex = 0;
		int worker_count;

		while(true)
		{
			opponentPlayerIndex = WaterdeepLib.GetLocalOpponentPlayerIndex(localOpponentPlayerIndex++);
			if(opponentPlayerIndex == 0)
			{
				break;
			}

			worker_count = WaterdeepLib.GetInstanceList( (uint)eInstanceType.Worker, opponentPlayerIndex, pointerData, k_maxWorkerCount);

			for( int i = 0; i < worker_count; i++)
			{
				int worker_instance_id = m_WorkerListBuffer[i];

				WaterdeepLib.GetInstanceData( (uint)eInstanceType.Worker, worker_instance_id, pointerWorkerData, k_maxDataSize);
				WorkerData worker_data = (WorkerData)Marshal.PtrToStructure( pointerWorkerData, typeof(WorkerData));

				if (worker_data.worker_instance_id == worker_instance_id) 
				{
					GameObject worker_object = GetWorkerFromInstanceID( worker_data.worker_instance_id, true );
					if( worker_object != null )
					{
						// An assigned worker whose building is found is attached and activated. If
						// the building is missing, the worker is left untouched. The limbo branch
						// runs only for unassigned workers or when there is no building manager.
						if( worker_data.assigned_location_instance_id != 0 && m_BuildingManager != null )
						{
							WaterdeepBuilding building = m_BuildingManager.GetBuildingByInstanceID( worker_data.assigned_location_instance_id, false );
							if( building != null )
							{
								WaterdeepWorker worker = worker_object.GetComponent<WaterdeepWorker>();
								if( worker != null )
								{
									building.AssignWorker(worker);
									worker_object.SetActive(true);
								}
							}
						}
						else if( m_WorkerLimbo != null )
						{
							//Place Worker
							AnimateObject animate_object = worker_object.GetComponent<AnimateObject>();
							if( animate_object != null )
							{
								m_WorkerLimbo.PlaceAnimateObject( animate_object, true, true, false );
							}
						}
					}
				}
			}
		}

		// Same placement rules as the opponent loop, applied to player index 0's workers.
		worker_count = WaterdeepLib.GetInstanceList( (uint)eInstanceType.Worker, 0, pointerData, k_maxWorkerCount);
		
		for( int i = 0; i < worker_count; i++)
		{
			int worker_instance_id = m_WorkerListBuffer[i];
			
			WaterdeepLib.GetInstanceData( (uint)eInstanceType.Worker, worker_instance_id, pointerWorkerData, k_maxDataSize);
			WorkerData worker_data = (WorkerData)Marshal.PtrToStructure( pointerWorkerData, typeof(WorkerData));
			
			if (worker_data.worker_instance_id == worker_instance_id) 
			{
				GameObject worker_object = GetWorkerFromInstanceID( worker_data.worker_instance_id, true );
				if( worker_object != null )
				{
					if( worker_data.assigned_location_instance_id != 0 && m_BuildingManager != null )
					{
						WaterdeepBuilding building = m_BuildingManager.GetBuildingByInstanceID( worker_data.assigned_location_instance_id, false );
						if( building != null )
						{
							WaterdeepWorker worker = worker_object.GetComponent<WaterdeepWorker>();
							if( worker != null )
							{
								building.AssignWorker(worker);
								worker_object.SetActive(true);
							}
						}
					}
					else if( m_WorkerLimbo != null )
					{
						//Place Worker
						AnimateObject animate_object = worker_object.GetComponent<AnimateObject>();
						if( animate_object != null )
						{
							m_WorkerLimbo.PlaceAnimateObject( animate_object, true, true, false );
						}
					}
				}
			}
		}

		// The data buffer is released here; the ID buffer stays pinned for later rebuilds.
		workerDataPin.Free();
	}
}

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine.Events;

/// <summary>
/// Fetches game events from the native library in batches and hands each one, in order, to the handlers
/// registered for its id. A batch is drained before the library is asked for the next one.
/// </summary>
public class GameEventBuffer
{
	public delegate int UpdateGameDelegate(IntPtr pGameEvents, int maxEvents);

	// Each event is a fixed slot: an int id, an int payload size, then the payload that handlers read (WDEventSlot).
	const int k_SlotSize = 256;
	const int k_PayloadOffset = 8;
	const int k_MaxEvents = 64;

	private byte[] m_Buffer = null;
	private GCHandle m_hBuffer;
	private IntPtr m_BufferPtr;
	private UpdateGameDelegate m_UpdateDelegate = null;
	private Dictionary<uint, List<UnityAction<IntPtr, GameEventFeedback>>> m_Handlers = new Dictionary<uint, List<UnityAction<IntPtr, GameEventFeedback>>>();
	private GameEventFeedback m_Feedback = new GameEventFeedback();
	private int m_EventCount = 0;
	private int m_NextEvent = 0;

	~GameEventBuffer()
	{
		if (m_hBuffer.IsAllocated) {
			m_hBuffer.Free();
		}
	}

	public void Init()
	{
		// The slots stay pinned, since the library writes them and handlers read them through pointers.
		if (m_Buffer == null) {
			m_Buffer = new byte[k_SlotSize * k_MaxEvents];
			m_hBuffer = GCHandle.Alloc(m_Buffer, GCHandleType.Pinned);
			m_BufferPtr = m_hBuffer.AddrOfPinnedObject();
		}
		Reset();
	}

	public void SetUpdateDelegate(UpdateGameDelegate updateDelegate)
	{
		m_UpdateDelegate = updateDelegate;
	}

	/// <summary>
	/// Several handlers may share an id; they run in the order they were registered.
	/// </summary>
	public void RegisterEventHandler(uint eventID, UnityAction<IntPtr, GameEventFeedback> handler)
	{
		List<UnityAction<IntPtr, GameEventFeedback>> handlers;
		if (!m_Handlers.TryGetValue(eventID, out handlers)) {
			handlers = new List<UnityAction<IntPtr, GameEventFeedback>>();
			m_Handlers.Add(eventID, handlers);
		}
		handlers.Add(handler);
	}

	/// <summary>
	/// Drops the events of the current batch that have not been handled yet.
	/// </summary>
	public void Reset()
	{
		m_EventCount = 0;
		m_NextEvent = 0;
	}

	public int GetEventsRemainingToProcess()
	{
		return m_EventCount - m_NextEvent;
	}

	public void Update()
	{
		if (m_Buffer == null || m_UpdateDelegate == null) {
			return;
		}
		if (m_NextEvent >= m_EventCount) {
			Reset();
			m_EventCount = m_UpdateDelegate(m_BufferPtr, k_MaxEvents);
		}
		while (m_NextEvent < m_EventCount) {
			int offset = m_NextEvent * k_SlotSize;
			uint eventID = BitConverter.ToUInt32(m_Buffer, offset);
			++m_NextEvent;

			m_Feedback.bBreakFromUpdateLoop = false;
			List<UnityAction<IntPtr, GameEventFeedback>> handlers;
			if (m_Handlers.TryGetValue(eventID, out handlers)) {
				IntPtr payload = IntPtr.Add(m_BufferPtr, offset + k_PayloadOffset);
				for (int i = 0; i < handlers.Count; ++i) {
					handlers[i](payload, m_Feedback);
				}
			}
			if (m_Feedback.bBreakFromUpdateLoop) {
				break;
			}
		}
	}
}

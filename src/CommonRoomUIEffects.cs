/*
 * Plays a level-up effect for a room at a world position. Start binds the pool's children to rooms
 * by index, so child i gets room id i, and the pool needs at least RoomData.ROOM_COUNT children.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommonRoomUIEffects : MonoBehaviour
{
	public ObjectPool roomLevelUpEffectPool;

	public List<RoomLevelUpUIEffect> roomLevelUpUIEffects;

	public void Start()
	{
		InitRoomLevelUpUIEffects();
	}

	void InitRoomLevelUpUIEffects()
	{
		for(int i = 0; i < RoomData.ROOM_COUNT; ++i)
		{
			var effect = roomLevelUpEffectPool.transform.GetChild(i).GetComponent<RoomLevelUpUIEffect>();
			effect.roomId = i;
			roomLevelUpUIEffects.Add(effect);
		}
	}


	public void OnRoomLevelUp(int roomId, Vector3 worldPosition)
	{
		RoomLevelUpUIEffect effect = roomLevelUpUIEffects.Find(e => e.roomId == roomId);
		effect.transform.position = worldPosition;
		effect.OnLevelUp();
	}
}

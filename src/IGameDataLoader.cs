using System.Collections.Generic;

/// <summary>
/// A source of the designer's game data; GameData.LoadWithLoader reads every table through it.
/// </summary>
public interface IGameDataLoader
{
	GeneralData LoadGeneralData();
	List<RoomData> LoadRoomDatas();
	List<TemporaryBoostData> LoadTemporaryBoostDatas();
	List<ProjectData> LoadProjectDatas();
	List<GamblingTierData>[] LoadGamblingTierDatas();
	List<PrestigeRoomData> LoadPrestigeRoomDatas();
	List<TokenDeliveryData> LoadTokenDeliveryDatas();
	List<CharacterData> LoadCharacterDatas();
	List<AchievementData> LoadAchievementDatas();
}

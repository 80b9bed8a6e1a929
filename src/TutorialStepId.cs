/// <summary>
/// Tutorial steps, valued by the number in their names so that value order is play order; saves
/// store the value.
/// </summary>
public enum TutorialStepId {
	T00000_Start = 0,
	T00050_Welcome = 50,
	T00100_BasicRoomMechanics = 100,
	T00200_RoomOvercharge = 200,
	T00300_PrestigeLevelUp = 300,
	T00400_RoomUpgrade = 400,
	T00500_Project = 500,
	T00600_TokenDelivery = 600,
	T00700_Gambling = 700,
	T00800_Booster = 800,
	T00900_CharacterUpgrade = 900,
	T01000_RoomZoom = 1000,
	T02000_AfterTutorial = 2000,
	T99999_Finished = 99999
}

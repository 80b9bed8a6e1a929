/*
 * Serializable definition of one prestige room level: its cost, active graphics and characters,
 * and coin boost percent.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PrestigeRoomData
{
    public int level;
    public BigInteger upgradeCost;
    public List<string> activeGFX;
    public List<string> activeCharacters;
    public int allCoinBoostPercent;
}

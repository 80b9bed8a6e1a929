/*
 * Abstract, serializable base for boost definitions: an id, a name, the parameter the boost
 * targets and a percentage, with the display name resolved through BoostDataExtension.
 */
using System;

[Serializable]
public abstract class BoostData 
{
	/// <summary>
	/// The numbers are explicit and grouped, and serialized copies store these numbers, so
	/// renumbering changes what stored values mean.
	/// </summary>
	public enum TargetParameter
    {
		FIXCOIN = 0,
		COINPERSECOND = 1,
		PRODUCTIVITY_REWARD = 10,
		PRODUCTIVITY_REWARDCOUNT = 11,
		PRODUCTIVITY_TARGETAMOUNT = 12,
		PRODUCTIVITY_DEPLETIONTIME = 13,
		POSITIVE_FIXCOINMODIFIER = 21,
		NEGATIVE_FIXCOINMODIFIER = 22,
		POSITIVE_PRODUCTIVITYMODIFIER = 23,
		NEGATIVE_PRODUCTIVITYMODIFIER = 24
    }

    public int id;
    public string name;
    public TargetParameter targetParameter;
    public int percentage;

    protected BoostData () { }

    public string GetDisplayName ()
    {
        return BoostDataExtension.ToFriendlyString (targetParameter);
    }
}

/*
 * Saves the tutorial's current step as the integer value of TutorialStepId and derives step
 * information from that enum.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

[Serializable]
public class TutorialState : ISerializable
{
    public int currentStep;

    #region Serialization
    public TutorialState() { }

    public TutorialState(SerializationInfo info, StreamingContext context)
    {
        currentStep = (int)info.GetValue("currentStep", typeof(int));
    }

    public int TutorialLength
    {
        get
        {
            // Counts every name in the enum, T99999_Finished included.
            return Enum.GetNames(typeof(TutorialStepId)).Length;
        }
    }

    public bool IsTutorialCompleted
    {
        get
        {
            return currentStep == (int)TutorialStepId.T99999_Finished;
        }
    }

    public TutorialStepId CurrentTutorialStepId
    {
        get
        {
            return (TutorialStepId)currentStep;
        }
    }

    public TutorialStepId NextTutorialStepId
    {
        get
        {
            // Enum.GetValues returns the values sorted by value, so the loop finds the entry after
            // currentStep. The last entry and any unknown step both yield T99999_Finished.
            TutorialStepId[] values = Enum.GetValues(typeof(TutorialStepId)).Cast<TutorialStepId>().ToArray();
            TutorialStepId result = TutorialStepId.T99999_Finished;
            for (int i = 0; i < values.Length - 1; i++)
            {
                if ((int)values[i] == currentStep)
                {
                    result = values[i+1]; 
                }
            }
            return result;
        }
    }

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
        info.AddValue("currentStep", currentStep);
	}
    #endregion
}

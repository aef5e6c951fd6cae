// Stand-in for the iOSHapticFeedback plugin: the phone's Taptic device is not here, so a trigger prints `haptic: TYPE`.
using UnityEngine;

public class iOSHapticFeedback
{
    public enum iOSFeedbackType { SelectionChange, ImpactLight, ImpactMedium, ImpactHeavy }

    public static iOSHapticFeedback Instance { get; } = new iOSHapticFeedback();

    public void Trigger(iOSFeedbackType type) => Engine.Print("haptic: " + type);
}

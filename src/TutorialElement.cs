using UnityEngine;

/// <summary>
/// Marks the object that step Step of tutorial sequence SequenceID points at.
/// </summary>
public class TutorialElement : MonoBehaviour
{
    public int Step;
    public int SequenceID;
}

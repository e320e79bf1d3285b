using UnityEngine;


/// <summary>
/// This is a pre built BuildingBehaviour that supports or initiates the User Defined Targetind/Smart Targets at runtime
/// </summary>
public class UserDefinedTargetBuildingBehaviour : UserDefinedTargetBuildingAbstractBehaviour
{
}

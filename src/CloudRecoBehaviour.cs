using UnityEngine;


/// <summary>
/// This Behaviour allows a developer to reconfigure the CloudReco feature
/// at runtime with its own set of access keys or filters.
/// </summary>
public class CloudRecoBehaviour : CloudRecoAbstractBehaviour
{
}

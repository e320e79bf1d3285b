// Stand-in for Vuforia's abstract behaviours and its behaviour component factory (the AR device and
// its SDK are not rebuilt): the bases of the project's concrete behaviours, with the fields those
// subclasses touch. QCARAbstractBehaviour starts the AR camera (QCARManager) in Awake.
using UnityEngine;

public interface IBehaviourComponentFactory
{
	MaskOutAbstractBehaviour AddMaskOutBehaviour(GameObject gameObject);
	VirtualButtonAbstractBehaviour AddVirtualButtonBehaviour(GameObject gameObject);
	TurnOffAbstractBehaviour AddTurnOffBehaviour(GameObject gameObject);
	ImageTargetAbstractBehaviour AddImageTargetBehaviour(GameObject gameObject);
	MarkerAbstractBehaviour AddMarkerBehaviour(GameObject gameObject);
	MultiTargetAbstractBehaviour AddMultiTargetBehaviour(GameObject gameObject);
	CylinderTargetAbstractBehaviour AddCylinderTargetBehaviour(GameObject gameObject);
	WordAbstractBehaviour AddWordBehaviour(GameObject gameObject);
}

/// <summary>The factory through which the SDK adds behaviours; none until the app sets one, and then no behaviour is made.</summary>
public static class BehaviourComponentFactory
{
	public static IBehaviourComponentFactory Instance;
}

public abstract partial class QCARAbstractBehaviour : MonoBehaviour
{
	protected AndroidUnityPlayer mAndroidUnityPlayer;

	void Awake() { QCARManager.Instance.Started(GetComponent<Camera>()); }
	void OnDestroy() { QCARManager.Instance.Stopped(GetComponent<Camera>()); }
}

/// <summary>The SDK's bridge to the Android player; nothing to do off the device.</summary>
public class AndroidUnityPlayer { }

public abstract partial class MaskOutAbstractBehaviour : MonoBehaviour
{
	public Material maskMaterial;
}

public abstract partial class TurnOffAbstractBehaviour : MonoBehaviour { }
public abstract partial class VirtualButtonAbstractBehaviour : MonoBehaviour { }
public abstract partial class MarkerAbstractBehaviour : TrackableBehaviour { }
public abstract partial class MultiTargetAbstractBehaviour : DataSetTrackableBehaviour { }
public abstract partial class CylinderTargetAbstractBehaviour : DataSetTrackableBehaviour { }
public abstract partial class WordAbstractBehaviour : TrackableBehaviour { }
public abstract partial class KeepAliveAbstractBehaviour : MonoBehaviour { }
public abstract partial class WebCamAbstractBehaviour : MonoBehaviour { }
public abstract partial class BGRenderingAbstractBehaviour : MonoBehaviour { }
public abstract partial class SetBGCameraLayerAbstractBehaviour : MonoBehaviour { }
public abstract partial class DataSetLoadAbstractBehaviour : MonoBehaviour { }
public abstract partial class CloudRecoAbstractBehaviour : MonoBehaviour { }
public abstract partial class TextRecoAbstractBehaviour : MonoBehaviour { }
public abstract partial class UserDefinedTargetBuildingAbstractBehaviour : MonoBehaviour { }

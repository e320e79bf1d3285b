/*
 * Concrete marker component created by AddMarkerBehaviour; all of its behaviour is inherited.
 */
using UnityEngine;


public class MarkerBehaviour : MarkerAbstractBehaviour
{
}

/*
 * Concrete data set loading component; all of its logic comes from DataSetLoadAbstractBehaviour.
 */
using UnityEngine;


public class DataSetLoadBehaviour : DataSetLoadAbstractBehaviour
{
}

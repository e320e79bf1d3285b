/*
 * Concrete text recognition component; all of its behaviour is inherited from
 * TextRecoAbstractBehaviour.
 */
using UnityEngine;


public class TextRecoBehaviour : TextRecoAbstractBehaviour
{
}

/*
 * Concrete word component created by AddWordBehaviour; all of its behaviour is inherited.
 */
using UnityEngine;


public class WordBehaviour : WordAbstractBehaviour
{
}

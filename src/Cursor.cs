/*
 * Declares an empty MonoBehaviour named Cursor with no fields or methods.
 */
using UnityEngine;
 
public class Cursor : MonoBehaviour
{    

}

/*
 * Empty MonoBehaviour; attaching it to an object adds no behavior.
 */
using UnityEngine;


public class Test : MonoBehaviour
{
}

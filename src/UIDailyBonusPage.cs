/*
 * An empty MonoBehaviour: it adds no behaviour to the object it sits on.
 */
using UnityEngine;

public class UIDailyBonusPage : MonoBehaviour
{
}

/*
 * An empty component that the flight scene adds to the plane.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour {
}

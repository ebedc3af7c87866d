/*
 * Plain data the plane carries: hit points, their maximum and a fire effect.
 */
using UnityEngine;

public class DamageManager : MonoBehaviour {
	public int HP;
	public int HPmax;
	public ParticleSystem OnFireParticle;
}

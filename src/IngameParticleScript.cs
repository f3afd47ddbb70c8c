/*
 * Advances the particle system by real elapsed time each frame, so it keeps animating whatever
 * Time.timeScale is, even at zero.
 */
using UnityEngine;

public class IngameParticleScript : MonoBehaviour {

	ParticleSystem particle;
    double lastTime;
	// Use this for initialization
	void Awake(){
		 particle = GetComponent<ParticleSystem>();
    }
    void Start(){
        lastTime = Time.realtimeSinceStartup;
    }
    void Update(){
        float deltaTime = Time.realtimeSinceStartup - (float)lastTime;  
        particle.Simulate(deltaTime, true ,false);
        lastTime = Time.realtimeSinceStartup;
    }
	
}

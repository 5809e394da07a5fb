using UnityEngine;

[System.Serializable]
public class ImpactReceiver : MonoBehaviour {

	public float mass = 3.0F; // defines the character mass
	public Vector3 impact = Vector3.zero;
	private CharacterController character;
	 
	void Start() {
	    character = GetComponent<CharacterController>();
	}
	 
	// call this function to add an impact force:
	public void AddImpact(Vector3 dir, float force){
	    // The direction is normalized, so only force and mass set the push strength: force 5 with
	    // mass 3 adds about 1.67.
	    dir.Normalize();
	    if (dir.y < 0) dir.y = -dir.y; // reflect down force on the ground
	    impact += dir.normalized * force / mass;
	}
	 
	void Update() {
	    // impact has to be applied after all other movement, so do it later
	    if (impact.magnitude > 0.2F) character.Move(impact * Time.deltaTime);
	    // consumes the impact energy each cycle:
	    impact = Vector3.Lerp(impact, Vector3.zero, 5*Time.deltaTime);
	}
}

using UnityEngine;

[RequireComponent(typeof(Animator))]
public class IconPlayerControl : MonoBehaviour {
	protected Animator _anim;

	void AWake () {
	}
	
	// Use this for initialization
	void Start () {
		_anim = GetComponent<Animator> ();
		// Starts Idle on layer 0 at 83% of its length (normalized time 0.83).
		_anim.Play ("Idle", 0, 0.83f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
} 

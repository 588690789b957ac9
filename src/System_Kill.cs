using UnityEngine;

public class System_Kill : MonoBehaviour {


	// Use this for initialization
	void Awake(){
	    // Destroys its own object, so adding this component removes the object and its children.
	    Destroy(gameObject);
    }

}

/*
 * Gives the image its own copy of its material and tints that copy red.
 */
using UnityEngine.UI;
using UnityEngine;

public class Test : MonoBehaviour {

    public Image test;
    
    // Use this for initialization
    void Start () {

        Material mat = new Material(test.material);
        test.material = mat;

        mat.color = Color.red;
	}
	
}

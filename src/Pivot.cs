using UnityEngine;

public class Pivot : MonoBehaviour {

    public FormationHandler formationHandler;
    /// <summary>
    /// Used instead of setting transform.position so the move goes through the physics step.
    /// </summary>
    private Rigidbody2D rigidbody;
    // Use this for initialization
    void Awake () {
        rigidbody = transform.GetComponent<Rigidbody2D>();

        //FormationHandler script is on the "PlayerFleet" gameObject on the hierarchy which is parent object of pivot gameObject
        formationHandler = transform.parent.GetChild(2).GetComponent<FormationHandler>();
    }

    private void FixedUpdate()
    {
        //In every physics iteration, we move Pivot object toward FormationPivot position in order to drive it based on Unity's physics solver
        //This creates a braking, and slow rotation effect which makes the movement of player fleet more graspable
        rigidbody.MovePosition(this.formationHandler.transform.position);
    }
}

using UnityEngine;

public class DogeEnemy : MonoBehaviour
{
    public Transform tranny;
    public float speed = 1f;

    private void Start()
    {
        this.tranny = base.transform;
    }

    private void Update()
    {
        // Outside Playing it neither moves nor despawns.
        if (ActionGameUI.currentState == ActionGameUI.ActionGameState.Playing)
        {
            this.tranny.localPosition = new Vector3(this.tranny.localPosition.x, this.tranny.localPosition.y + (this.speed * Time.deltaTime), this.tranny.localPosition.z);
            // Checks world height though movement is local, so a moved parent shifts the despawn
            // point.
            if (this.tranny.position.y > 6f)
            {
                Object.Destroy(base.gameObject);
            }
        }
    }
}

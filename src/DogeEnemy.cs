/*
 * Moves the object steadily upward only while the action game is playing, and destroys it once it
 * climbs above a fixed world height.
 */
using UnityEngine;

public class DogeEnemy : MonoBehaviour
{
    public Transform tranny;
    public float speed = 1f;

    private void Start()
    {
        tranny = transform;
    }

    private void Update()
    {
        if (ActionGameUI.currentState == ActionGameUI.ActionGameState.Playing)
        {
            tranny.localPosition = new Vector3(tranny.localPosition.x, tranny.localPosition.y + speed * Time.deltaTime, tranny.localPosition.z);
            // Movement is applied in local space, but this limit checks the world position.
            if (tranny.position.y > 6f)
            {
                Destroy(gameObject);
            }
        }
    }
}

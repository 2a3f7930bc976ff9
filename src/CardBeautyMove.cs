using UnityEngine;

/// <summary>
/// Moves a card to a position at a steady speed.
/// </summary>
public class CardBeautyMove : MonoBehaviour
{
    /// <summary>
    /// True while the card stands still
    /// </summary>
    public bool MovedEnd = true;
    private Vector3 end;
    private float speed;

    /// <summary>
    /// Moves the card to position at speed units a second.
    /// </summary>
    public void Move(Vector3 position, float speed)
    {
        end = position;
        this.speed = speed;
        MovedEnd = false;
    }

    void Update()
    {
        if (!MovedEnd)
        {
            transform.position = Vector3.MoveTowards(transform.position, end, speed * Time.deltaTime);
            MovedEnd = transform.position.Equals(end);
        }
    }
}

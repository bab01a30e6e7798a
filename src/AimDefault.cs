/*
 * Implements IAim by moving, rotating, scaling, tinting and toggling the SpriteRenderer on its own
 * object. The renderer is cached in Awake, so Awake must run before any other method.
 */
using UnityEngine;

public class AimDefault : MonoBehaviour, IAim
{
    SpriteRenderer sprite;

    void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    public void SetColor(Color color)
    {
        sprite.color = color;
    }

    public void Show()
    {
        sprite.enabled = true;
    }

    public void Hide()
    {
        sprite.enabled = false;
    }

    public void SetPosition(Vector3 pos)
    {
        transform.localPosition = pos;
    }

    public void SetRotation(float angle_grad)
    {
        transform.localRotation = Quaternion.Euler(0, 0, angle_grad);
    }

    public void SetPower(float power)
    {
        // Power sets the x scale directly, so 0.5 halves the length, while the y scale stays at
        // 1.2.
        transform.localScale = new Vector2(power, 1.2f);
    }

    public void SetData(Vector2 start_pos, Vector2 speed)
    {
    }
}

using UnityEngine;

/// <summary>
/// Aiming guide driven by PlayState while the player drags; positions are in the hangmen layer.
/// </summary>
public interface IAim
{
    void SetColor(Color color);
    void Show();
    void Hide();
    void SetPosition(Vector3 pos);
    void SetRotation(float angle_grad);
    void SetPower(float power);
    void SetData(Vector2 start_pos, Vector2 speed);
}

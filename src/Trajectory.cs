using UnityEngine;

/// <summary>
/// Dotted flight path of the next arrow. Each child is a dot; dot i sits where the arrow will be
/// after (i + 1) * DOT_TIME seconds. The aim upgrade lengthens the path.
/// </summary>
public class Trajectory : MonoBehaviour, IAim
{
    const float DOT_TIME = 0.03f;

    SpriteRenderer[] dots;
    bool visible;
    Vector2 startPos;
    Vector2 speed;

    void Awake()
    {
        dots = new SpriteRenderer[transform.childCount];
        for (int i = 0; i < dots.Length; i++)
        {
            dots[i] = transform.GetChild(i).GetComponent<SpriteRenderer>();
        }
    }

    public void SetColor(Color color)
    {
        foreach (var dot in dots)
        {
            dot.color = color;
        }
    }

    public void Show()
    {
        visible = true;
        UpdateDots();
    }

    public void Hide()
    {
        visible = false;
        UpdateDots();
    }

    public void SetPosition(Vector3 pos)
    {
        transform.localPosition = pos;
        UpdateDots();
    }

    public void SetRotation(float angle_grad)
    {
        // The path follows from the speed given to SetData.
    }

    public void SetPower(float power)
    {
    }

    public void SetData(Vector2 start_pos, Vector2 speed)
    {
        startPos = start_pos;
        this.speed = speed;
        UpdateDots();
    }

    void UpdateDots()
    {
        // Upgrade level 0 shows a fifth of the dots, level 4 all of them.
        int shown = dots.Length * (GameData.GetInstance().GetAimUpgradeLevel() + 1) / 5;
        Vector2 offset = transform.localPosition;
        for (int i = 0; i < dots.Length; i++)
        {
            float t = (i + 1) * DOT_TIME;
            // p(t) = start + v t + g t^2 / 2, in the parent's space; the dots are placed relative
            // to this object, which is never rotated.
            Vector2 p = startPos + speed * t + Physics2D.gravity * (t * t * 0.5f);
            dots[i].transform.localPosition = new Vector3(p.x - offset.x, p.y - offset.y, 0f);
            dots[i].enabled = visible && i < shown;
        }
    }
}
